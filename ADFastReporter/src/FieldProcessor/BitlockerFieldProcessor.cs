/*
 * Reads one attribute from each recovery-information object below the searched object and joins
 * the values into a single sorted text. The field's data type chooses the attribute. Deleted
 * objects yield an empty string.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor
{
    /// <summary>
    /// BitLocker recovery data of a computer, read from its msFVE-RecoveryInformation child
    /// objects: the password ID (msFVE-RecoveryGuid), the recovery key (msFVE-RecoveryPassword)
    /// or the object name. Several recovery objects give several lines.
    /// </summary>
    public class BitlockerFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            // This check comes first, so no subtree search starts for an object that ADHelper
            // counts as deleted.
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return string.Empty;

            // Any other data type throws, so a field given to this processor with the wrong type
            // fails at once.
            string attribute = field.DataType switch
            {
                FieldDataTypes.BT_PASSWORD_ID => "msFVE-RecoveryGuid",
                FieldDataTypes.BT_RECOVERY_KEY => "msFVE-RecoveryPassword",
                FieldDataTypes.BT_NAME => "name",
                _ => throw new ArgumentException("Unknown data type for BitlockerFieldProcessor field. DataType = " + field.DataType.ToString())
            };

            var values = new List<string>();
            using (var entry = value.GetDirectoryEntry())
            using (var searcher = new DirectorySearcher(entry, "(objectClass=msFVE-RecoveryInformation)", new[] { attribute }, SearchScope.Subtree))
            using (SearchResultCollection results = searcher.FindAll())
            {
                foreach (SearchResult result in results)
                {
                    // Objects without the attribute are skipped, so they add no empty line.
                    if (!result.Properties.Contains(attribute))
                        continue;
                    object item = result.Properties[attribute][0];
                    // Binary values become GUID text in braces, upper case. Other values go
                    // through Convert.ToString.
                    values.Add(item is byte[] guid ? new Guid(guid).ToString("B").ToUpper() : Convert.ToString(item));
                }
            }
            // Sorting makes the output order independent of the order the search returns.
            values.Sort();
            // Values are split by a semicolon and a line break. No matches give an empty string.
            return string.Join(";" + Environment.NewLine, values);
        }
    }
}
