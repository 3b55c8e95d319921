/*
 * Returns the high 16 bits of the field's integer value as a signed short; on a little-endian
 * machine, 0x00020001 gives 2, and 0x80000000 gives -32768 because the result is signed.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class VersionTypeUserFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, 
        DirectoryEntry directoryEntry, ReportRecord record)
    {
        var bytes = BitConverter.GetBytes(System.Convert.ToInt32(value.Properties[field.Name][0]));
        return BitConverter.ToInt16(bytes, 2);
    }
}
