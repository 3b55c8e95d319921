/*
 * Converts the first value of the field's attribute to int and returns the scope that
 * FieldUtils.GetGroupScope derives from it.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class GroupScopeReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return FieldUtils.GetGroupScope(Convert.ToInt32(value.Properties[field.Name][0]));
        }
    }
}
