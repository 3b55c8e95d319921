/*
 * Returns the low 16 bits of the field's integer value as a signed short, read from the bytes
 * BitConverter produces in machine byte order; on a little-endian machine, 0x00020001 gives 1.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class VersionTypePcFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, 
        DirectoryEntry directoryEntry, ReportRecord record)
    {
        var bytes = BitConverter.GetBytes(System.Convert.ToInt32(value.Properties[field.Name][0]));
        return BitConverter.ToInt16(bytes, 0);
    }
}
