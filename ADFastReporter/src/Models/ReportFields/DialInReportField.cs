/*
 * Maps the first attribute value to "Allow access" when it converts to true and to "Deny access"
 * otherwise.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class DialInReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            //if 1 -> allow, if 0 -> deny, cannot be blank
            if (Convert.ToBoolean(value.Properties[field.Name][0])) { return "Allow access"; }
            return "Deny access";
        }
    }
}
