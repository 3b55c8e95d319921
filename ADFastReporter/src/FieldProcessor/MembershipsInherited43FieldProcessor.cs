/*
 * Lists the groups an object belongs to only through nesting, as formatted DNs joined by a
 * semicolon and line break. A deleted object gives an empty string.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace ADFastReporter.FieldProcessor
{
    public class MembershipsInherited43FieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return string.Empty;
            // The nested list is computed once per record and cached in record.InheritedMemberOf,
            // which other fields on the same record may also fill or read.
            if (record.InheritedMemberOf == null)
            {
                record.InheritedMemberOf = new List<string>();
                List<string> tmpList = new List<string>();
                List<string> directMemberOf = BelongsToGroupsHelper.GetDirectMemberOf(value, field, directoryEntry, record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);

                // Each direct group is expanded through the shared fieldParams.groupCache, and the
                // results are appended to tmpList.
                for (int i = 0; i < directMemberOf.Count; i++)
                    BelongsToGroupsHelper.GetInheritedMemberships(
                        fieldParams.domainControllerName, fieldParams.connection, fieldParams.groupCache, tmpList, directMemberOf[i]);

                // The list is sorted before caching, so the output is alphabetical when this field
                // fills the cache.
                tmpList.Sort();
                record.InheritedMemberOf.AddRange(tmpList);
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < record.InheritedMemberOf.Count; i++)
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(record.InheritedMemberOf[i], fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            return sb.ToString();
        }
    }
}
