/*
 * Resolves the filter text colour as an Android Color through the application context: white while
 * filtering and perano when not. The parameter is ignored.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class FilterToTextColourConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool filtering, Type targetType, object parameter, CultureInfo culture)
        {
            var textColor = filtering ?
                new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.white)) :
                new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.perano));

            return textColor;
        }
    }
}
