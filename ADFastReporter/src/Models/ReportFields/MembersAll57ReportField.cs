/*
 * Returns all members of a group through GroupMembersHelper.GetGroupMembersAll, or an empty string
 * when ADHelper.IsDeleted flags the object under the includeDeletedObjects setting.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MembersAll57ReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value) ? string.Empty : GroupMembersHelper.GetGroupMembersAll(value, fieldParams.record, fieldParams);
        }
    }
}
