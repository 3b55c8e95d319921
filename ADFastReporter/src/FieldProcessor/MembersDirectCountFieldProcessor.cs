/*
 * Returns the direct-member count from GroupMembersHelper.GetGroupMembersCount. No deleted-object
 * check is made.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class MembersDirectCountFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            return GroupMembersHelper.GetGroupMembersCount(value, record, fieldParams);
        }
    }
}
