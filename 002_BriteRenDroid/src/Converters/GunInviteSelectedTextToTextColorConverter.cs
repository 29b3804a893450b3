/*
 * Gives a resolved text colour for an invite item, with two opposite mappings: by default true
 * gives perano and false white, and when the parameter is any boxed bool the mapping flips.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class GunInviteSelectedTextToTextColorConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the parameter's type is checked, so passing false inverts the colours just as
            // true does.
            if (parameter is bool)
            {
                return value
                    ? new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.white))
                    : new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.perano));
            }

            return value
                ? new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.perano))
                : new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.white));
        }
    }
}
