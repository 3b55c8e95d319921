/*
 * Returns the count of all group members from GroupMembersHelper.GetGroupMembersCountAll, with no
 * deleted-object check.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MembersAllCountReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return GroupMembersHelper.GetGroupMembersCountAll(value, fieldParams.record, fieldParams);
        }
    }
}
