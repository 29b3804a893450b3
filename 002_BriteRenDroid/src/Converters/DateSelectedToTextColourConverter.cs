/*
 * Gives the text colour of a date cell as a resolved Color: white when selected and tuna
 * otherwise, with a boxed true parameter turning both cases white.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class DateSelectedToTextColourConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool selected, Type targetType, object parameter, CultureInfo culture)
        {
            var selectedTextColor = new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.white));
            var notSelectedTextColor = new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.tuna));
            
            // For today the unselected colour becomes white too, so the selected flag no longer
            // changes the result.
            if (parameter is bool isToday && isToday)
            {
                notSelectedTextColor = selectedTextColor;
            }
            
            return selected ? selectedTextColor : notSelectedTextColor;
        }
    }
}
