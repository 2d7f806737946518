/*
 * Binding converter that negates a bool when the target is bool; only the forward direction is
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace zalrator.AppLoader.Views.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other target type throws, and a value that is not a bool fails the cast.
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");

            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
