/*
 * Maps an accepted flag to a drawable resource id for binding: true gives the list tick icon,
 * false the declined icon.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class AcceptedDeclinedImageConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool accepted, Type targetType, object parameter, CultureInfo culture)
        {
            return accepted ? Resource.Drawable.tick_list : Resource.Drawable.declined_icon;
        }
    }
}
