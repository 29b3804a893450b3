/*
 * Inverts a bound boolean, turning true into false and false into true, and ignores the parameter
 * and culture.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace BriteRen.Common.Converters
{
    public class NotConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }
    }
}
