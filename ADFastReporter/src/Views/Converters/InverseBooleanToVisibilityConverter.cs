using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ADFastReporter.Views.Converters
{
    /// <summary>
    /// Collapsed for true, Visible for false: shows a part while a Hide* flag is off.
    /// </summary>
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
