/*
 * Converts the first value of the field's attribute to int and returns the type that
 * FieldUtils.GetGroupType derives from it.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class GroupTypeReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return FieldUtils.GetGroupType(Convert.ToInt32(value.Properties[field.Name][0]));
        }
    }
}
