/*
 * Swaps the upload button drawable id while loading: the disabled image is shown during a load and
 * the enabled one otherwise.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class UploadButtonStateConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isLoading, Type targetType, object parameter, CultureInfo culture)
        {
            return isLoading ? Resource.Drawable.upload_button_disabled : Resource.Drawable.upload_button_enabled;
        }
    }
}
