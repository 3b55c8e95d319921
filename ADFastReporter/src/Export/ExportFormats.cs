/*
 * Lists the formats a report can be exported to, each with a Display label such as "CSV(append)"
 * for CSVAdd. Values are implicit from zero, so XLSX is 0 and JSON is 7.
 */
using ADFastReporter.Converters;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ADFastReporter.Export;

[TypeConverter(typeof(EnumDescriptionTypeConverter))]
public enum ExportFormats
{
    [Display(Name = "XLSX")]
    XLSX,
    [Display(Name = "CSV")]
    CSV,
    [Display(Name = "HTML")]
    HTML,
    [Display(Name = "PDF")]
    PDF,
    [Display(Name = "XML")]
    XML,
    [Display(Name = "CSV(append)")]
    CSVAdd,
    [Display(Name = "ODS")]
    ODS,
    [Display(Name = "JSON")]
    JSON
}
