/*
 * Returns the low 16 bits of the field's integer value; e.g. 0x00050002 gives 2 on little-endian
 * machines.
 */
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class VersionTypePcReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return BitConverter.ToInt16(BitConverter.GetBytes(Convert.ToInt32(value.Properties[field.Name][0])), 0);
        }
    }
}
