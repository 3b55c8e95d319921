/*
 * Lists how a report can be sent by email, as plain body text or as a CSV, XLSX or HTML
 * attachment. Numbering starts at 1, so SEND_HTML is 4.
 */
using ADFastReporter.Converters;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ADFastReporter.Models;

[TypeConverter(typeof(EnumDescriptionTypeConverter))]
public enum EmailFormats
{
    [Display(Name = "Plain email body text")]
    SEND_TEXT = 1,

    [Display(Name = "CSV file attachment")]
    SEND_CSV,

    [Display(Name = "XLSX file attachment")]
    SEND_EXCEL,

    [Display(Name = "HTML file attachment")]
    SEND_HTML
}
