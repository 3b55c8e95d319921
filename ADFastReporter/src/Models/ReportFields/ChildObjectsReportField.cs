/*
 * Answers the four child-count field types from one count shared per report record. The first such
 * field enumerates the object's direct children and stores the totals on the record, and later
 * fields only read them. Deleted objects are not enumerated, so their record keeps whatever counts
 * it already held.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class ChildObjectsReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            switch (field.DataType)
            {
                case FieldDataTypes.CHILD_COUNT:
                    GetChildObjectCounts(value, fieldParams.record, fieldParams);
                    return fieldParams.record.ChildCount;
                case FieldDataTypes.CHILD_COUNT_GROUP:
                    GetChildObjectCounts(value, fieldParams.record, fieldParams);
                    return fieldParams.record.ChildGroupCount;
                case FieldDataTypes.CHILD_COUNT_PC:
                    GetChildObjectCounts(value, fieldParams.record, fieldParams);
                    return fieldParams.record.ChildPcCount;
                case FieldDataTypes.CHILD_COUNT_USER:
                    GetChildObjectCounts(value, fieldParams.record, fieldParams);
                    return fieldParams.record.ChildUserCount;
                default:
                    // Any other data type routed to this class is rejected with an
                    // ArgumentException.
                    throw new ArgumentException("Unknown data type for ChildObjectsReportField field. DataType = " + field.DataType.ToString());
            }
        }

        private static void GetChildObjectCounts(SearchResult value, ReportRecord record, FieldParams fieldParams)
        {
            // The counters reach the record only after the whole enumeration has finished, so a
            // failure part way through leaves the record uncounted.
            var childCount = 0;
            var childPcCount = 0;
            var childGroupCount = 0;
            var childUserCount = 0;

            //No need to count for deleted objects
            if (!ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
            {
                // ChildsCounted makes the directory enumeration happen once per record, however
                // many child-count columns the report has.
                if (!record.ChildsCounted)
                {
                    using (var entry = value.GetDirectoryEntry())
                    {
                        // Children lists only immediate children. Each child adds to the total and
                        // to at most one of the user, computer or group counters.
                        foreach (DirectoryEntry child in entry.Children)
                        {
                            childCount++;

                            if (string.Equals(child.SchemaClassName, "user", StringComparison.OrdinalIgnoreCase))
                            {
                                childUserCount++;
                            }
                            else if (string.Equals(child.SchemaClassName, "computer", StringComparison.OrdinalIgnoreCase))
                            {
                                childPcCount++;
                            }
                            else if (string.Equals(child.SchemaClassName, "group", StringComparison.OrdinalIgnoreCase))
                            {
                                childGroupCount++;
                            }
                        }
                    }

                    // Example: an OU holding two users, one computer and one nested OU stores
                    // ChildCount 4, ChildUserCount 2, ChildPcCount 1 and ChildGroupCount 0.
                    record.ChildCount = childCount;
                    record.ChildPcCount = childPcCount;
                    record.ChildGroupCount = childGroupCount;
                    record.ChildUserCount = childUserCount;
                    record.ChildsCounted = true;
                }
            }
        }
    }
}
