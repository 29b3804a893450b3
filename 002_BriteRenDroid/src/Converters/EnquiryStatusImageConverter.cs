/*
 * Picks the enquiry status icon id: a send flag of true gives the large send drawable, false the
 * stop drawable.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Droid.Converters
{
    public class EnquiryStatusImageConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isSend, Type targetType, object parameter, CultureInfo culture)
        {
            return isSend ? Resource.Drawable.send_large : Resource.Drawable.stop;
        }
    }
}
