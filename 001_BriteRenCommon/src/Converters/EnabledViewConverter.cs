using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Common.Converters
{
    public class EnabledViewConverter: MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsed before the check, with the invariant culture in which a layout writes it; a
            // null parameter gives zero opacity.
            float opacity = System.Convert.ToSingle(parameter, CultureInfo.InvariantCulture);

            if (value)
            {
                return 1f;
            }
            return opacity;
        }
    }
}
