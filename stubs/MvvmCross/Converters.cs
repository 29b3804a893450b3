// Stands in for MvvmCross 5 (value converters and the visibility plug-in), because the package registry here does not serve it.
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;

namespace MvvmCross.Platform.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        internal static T Cast<T>(object value)
        {
            return value == null ? default(T) : (T)value;
        }
    }

    public abstract class MvxValueConverter<TFrom, TTo> : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(Cast<TFrom>(value), targetType, parameter, culture);
        }

        protected abstract TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom> : MvxValueConverter<TFrom, object>
    {
    }
}

namespace MvvmCross.Platform.UI
{
    public enum MvxVisibility : byte
    {
        Visible,
        Collapsed
    }
}

namespace MvvmCross.Plugins.Visibility
{
    /// <summary>
    /// Off-device the converted value is the MvxVisibility itself; a device view maps it natively.
    /// </summary>
    public abstract class MvxBaseVisibilityValueConverter<T> : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(Cast<T>(value), parameter, culture);
        }

        protected abstract MvxVisibility Convert(T value, object parameter, CultureInfo culture);
    }
}
