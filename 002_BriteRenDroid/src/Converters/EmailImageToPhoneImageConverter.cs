/*
 * Picks a contact-method icon id from the bound flag: true gives the phone drawable, false the
 * email drawable.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class EmailImageToPhoneImageConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? Resource.Drawable.phone : Resource.Drawable.email;
        }
    }
}
