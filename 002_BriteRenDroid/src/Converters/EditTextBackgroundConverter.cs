/*
 * Three converters pick an edit-text background drawable id from an error flag, for the
 * bottom-edged, full and top-edged rectangle shapes; in each, true selects the error variant of
 * the same shape.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    /// <summary>
    /// Bottom shape: an error gives the bottom error rectangle, otherwise the plain bottom one.
    /// </summary>
    public class BottomEditTextBackgroundConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool hasError, Type targetType, object parameter, CultureInfo culture)
        {
            return hasError ? Resource.Drawable.edit_text_rectangle_bottom_error : Resource.Drawable.edit_text_rectangle_bottom;
        }
    }

    public class EditTextBackgroundConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool hasError, Type targetType, object parameter, CultureInfo culture)
        {
            return hasError ? Resource.Drawable.edit_text_rectangle_error : Resource.Drawable.edit_text_rectangle;
        }
    }

    public class TopEditTextBackgroundConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool hasError, Type targetType, object parameter, CultureInfo culture)
        {
            return hasError ? Resource.Drawable.edit_text_rectangle_top_error : Resource.Drawable.edit_text_rectangle_top;
        }
    }
}
