using System;
using System.Globalization;
using System.Windows.Data;

namespace ADFastReporter.Views.Converters
{
    /// <summary>
    /// Hands the bound values on as one object[] command parameter, e.g. the window and its
    /// PasswordBox for the dialogs' save commands.
    /// </summary>
    public class ObjectArrayMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // WPF reuses the values array, so a copy is handed on.
            return values.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
