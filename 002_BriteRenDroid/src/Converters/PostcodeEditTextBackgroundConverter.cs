/*
 * Chooses the half-width edit-text background drawable id, switching to its error variant while
 * the bound error flag is true.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class PostcodeEditTextBackgroundConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool hasError, Type targetType, object parameter, CultureInfo culture)
        {
            return hasError ? Resource.Drawable.half_edit_text_error : Resource.Drawable.half_edit_text;
        }
    }
}
