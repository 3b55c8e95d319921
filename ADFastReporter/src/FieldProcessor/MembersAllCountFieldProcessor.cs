/*
 * Returns the all-members count from GroupMembersHelper.GetGroupMembersCountAll. No deleted-object
 * check is made.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class MembersAllCountFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            return GroupMembersHelper.GetGroupMembersCountAll(value, record, fieldParams);
        }
    }
}
