/*
 * Converts the first value of the field's attribute to a long and returns FieldUtils.GetSysFlag's
 * result for it; the attribute must be present.
 */
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class SysFlagFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        return FieldUtils.GetSysFlag(System.Convert.ToInt64(value.Properties[field.Name][0]));
    }
}
