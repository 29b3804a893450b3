/*
 * Two converters style a transparent button from one enabled flag: one returns the enabled or
 * disabled background drawable id, the other a text colour, perano when enabled and old lavender
 * when not.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class TransparentButtonEnabledStateConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool enabled, Type targetType, object parameter, CultureInfo culture)
        {
            return enabled ? Resource.Drawable.transparent_button_enabled : Resource.Drawable.transparent_button_disabled;
        }
    }

    /// <summary>
    /// This one resolves the colour through the application context and returns an Android Color,
    /// not a resource id.
    /// </summary>
    public class TransparentButtonEnabledTextColorConverter : MvxValueConverter<bool>
    {
        protected override object Convert(
            bool enabled,
            Type targetType,
            object parameter,
            CultureInfo culture
        )
        {
            return enabled ? 
                new Color(ContextCompat.GetColor(Application.Context, Resource.Color.perano)) :
                new Color(ContextCompat.GetColor(Application.Context, Resource.Color.old_lavender));
        }
    }
}
