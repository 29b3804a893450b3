/*
 * Returns the square checkbox drawable id for a selection flag; a boxed true parameter picks the
 * transparent pair, anything else the large blue pair, and selected always takes the checked one.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class ItemSelectedToSquareLargeCheckboxDrawableIdConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool selected, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is bool whiteBackground && whiteBackground)
            {
                return !selected ? Resource.Drawable.transparent_square_checkbox : Resource.Drawable.transparent_square_checkbox_checked;
            }

            return !selected ? Resource.Drawable.square_large_blue : Resource.Drawable.square_large_checked;
        }
    }
}
