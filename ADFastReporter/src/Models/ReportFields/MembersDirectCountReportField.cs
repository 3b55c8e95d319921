/*
 * Returns the direct member count from GroupMembersHelper.GetGroupMembersCount; unlike the list
 * field, it makes no deleted-object check.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MembersDirectCountReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return GroupMembersHelper.GetGroupMembersCount(value, fieldParams.record, fieldParams);
        }
    }
}
