using ADFastReporter.Utils;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ADFastReporter.Views.Converters
{
    /// <summary>
    /// Shows an enum value by its [Display(Name)] text, or its member name without one.
    /// </summary>
    public class EnumDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Enum enumValue ? enumValue.GetDisplayName() : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
