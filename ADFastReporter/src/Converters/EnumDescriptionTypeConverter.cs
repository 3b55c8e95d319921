using ADFastReporter.Utils;
using System;
using System.ComponentModel;
using System.Globalization;

namespace ADFastReporter.Converters
{
    /// <summary>
    /// Shows an enum value by its [Display(Name)] text, e.g. in combo boxes bound to the values.
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum enumValue)
                return enumValue.GetDisplayName();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
