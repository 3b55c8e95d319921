using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class BadPwdCountReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            return GetBadPWDCount(value, fieldParams.record, fieldParams.domainControllerName);
        }

        private static object GetBadPWDCount(SearchResult value, ReportRecord record, String domainControllerName)
        {
            // The count is cached per record in ExtraFieldItems and is shared with the bad
            // password time field. Only a domain controller already compared gives it at once.
            if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_badpasswordtime"))
            {
                return record.ExtraFieldItems["badpwdcount"];
            }

            // GetBadPwdTime may fill ExtraFieldItems, so the key is checked again after the call.
            ADHelper.GetBadPwdTime(value, record, domainControllerName);
            if (record.ExtraFieldItems.ContainsKey("badpwdcount"))
            {
                return record.ExtraFieldItems["badpwdcount"];
            }

            // An empty string is returned when the helper still left no count.
            return string.Empty;
        }
    }
}
