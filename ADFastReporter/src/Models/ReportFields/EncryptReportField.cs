/*
 * Casts the first value to an int and returns the name of the matching FieldUtils.EncryptionTypes
 * member.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class EncryptReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return ((FieldUtils.EncryptionTypes)Convert.ToInt32(value.Properties[field.Name][0])).ToString();
        }
    }
}
