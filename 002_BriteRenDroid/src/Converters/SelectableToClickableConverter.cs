/*
 * Returns a square checkbox drawable id for a selected flag, honouring the flag only when the
 * parameter is a boxed false.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class SelectableToClickableConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool selected, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing, non-bool or true parameter always gives the blue square, whatever the
            // selection.
            if (!(parameter is bool blueBackground) || blueBackground)
            {
                return Resource.Drawable.square_large_blue;
            }

            return selected ? Resource.Drawable.square_large_checked : Resource.Drawable.square_large_unchecked;
        }
    }
}
