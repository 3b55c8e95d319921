/*
 * Counts an object's direct group memberships as returned by
 * BelongsToGroupsHelper.GetDirectMemberOf. It returns 0 without querying when ADHelper.IsDeleted
 * flags the object.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MembershipsDirectCountReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value) ? 0 : BelongsToGroupsHelper.GetDirectMemberOf(value, field, fieldParams.directoryEntry, fieldParams.record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp).Count;
        }
    }
}
