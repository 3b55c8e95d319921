/*
 * Counts the object's direct group memberships as returned by
 * BelongsToGroupsHelper.GetDirectMemberOf. An object ADHelper.IsDeleted reports as deleted gives
 * 0.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class MembershipsDirectCountFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return 0;
            // The count is taken from the unformatted list, which the direct listing field joins
            // entry by entry.
            return BelongsToGroupsHelper.GetDirectMemberOf(value, field, directoryEntry, record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp).Count;            
        }
    }
}
