/*
 * Returns a colour resource id, not a resolved colour, for a date cell background; a boxed true
 * parameter marks today and wins over the enabled flag.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class DateSelectableBackgroundColourConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool enabled, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is bool isToday && isToday)
            {
                return Resource.Color.today_highlight_colour;
            }
            
            return (enabled) ? Resource.Color.athens_gray : Resource.Color.white; 
        }
    }
}
