/*
 * Returns true when the named attribute has one or more values in the search result; no directory
 * lookup is made.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class HaveGroupMembershipsReportField 
    {

        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            return value.Properties[field.Name].Count > 0;
        }
    }
}
