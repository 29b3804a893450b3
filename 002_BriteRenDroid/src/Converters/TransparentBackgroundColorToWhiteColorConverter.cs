/*
 * Returns a new ColorDrawable, transparent or white, on every call: by default true gives white
 * and false transparent, and any boxed bool parameter reverses that.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.Graphics.Drawables;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class TransparentBackgroundColorToWhiteColorConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the parameter's type matters, so false as well as true selects the reversed
            // mapping.
            if (parameter is bool)
            {
                if (value)
                {
                    return new ColorDrawable(Color.Transparent);
                }
                return new ColorDrawable(Color.White);
            }

            if (!value)
            {
                return new ColorDrawable(Color.Transparent);
            }
            return new ColorDrawable(Color.White); 
        }
    }
}
