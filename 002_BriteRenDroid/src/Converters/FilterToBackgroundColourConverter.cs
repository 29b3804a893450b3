/*
 * While filtering, returns the jazz colour resource id; otherwise the white background drawable
 * id, so the bound property receives a colour id in one case and a drawable id in the other.
 */
using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class FilterToBackgroundColourConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool filtering, Type targetType, object parameter, CultureInfo culture)
        {
            var backgroundColorResource = filtering ? Resource.Color.jazz : Resource.Drawable.white_background;
            return backgroundColorResource;
        }
    }
}
