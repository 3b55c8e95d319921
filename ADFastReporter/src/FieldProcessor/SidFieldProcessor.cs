/*
 * Renders the first value of a binary SID attribute as its text form.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class SidFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        byte[] bytes = (byte[])value.Properties[field.Name][0];
        // Byte 1 gives the sub-authority count, and each sub-authority is a 4-byte unsigned value
        // starting at offset 8; a count of 2 reads offsets 8 and 12. A truncated array makes
        // BitConverter throw, and the catch turns that into an empty string.
        try
        {
            // S-revision-authority-subauthorities, as SecurityIdentifier (Windows only) writes it.
            return $"S-{bytes[0]}-{bytes[7]}" + string.Concat(Enumerable.Range(0, bytes[1]).Select(i => "-" + BitConverter.ToUInt32(bytes, 8 + 4 * i)));
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
