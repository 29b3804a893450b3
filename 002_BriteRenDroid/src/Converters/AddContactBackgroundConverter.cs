/*
 * Chooses the add-contact label background drawable id from a validity flag: valid gives the
 * checked blue label, otherwise the plain blue one.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class AddContactBackgroundConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isValid, Type targetType, object parameter, CultureInfo culture)
        {
            return isValid ? Resource.Drawable.label_blue_check : Resource.Drawable.label_blue;
        }
    }
}
