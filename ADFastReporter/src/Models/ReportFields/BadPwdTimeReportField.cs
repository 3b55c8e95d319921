/*
 * Returns the bad password time through ADHelper.GetBadPwdTime, the same helper the bad password
 * count field runs before reading its cached count.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class BadPwdTimeReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            return ADHelper.GetBadPwdTime(value, fieldParams.record, fieldParams.domainControllerName);
        }
    }
}
