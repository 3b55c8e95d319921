/*
 * Converts the first value of the field's attribute to an int and returns whatever
 * FieldUtils.GetSamAccType makes of it; the value must be present and convertible to int.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class SamAccFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        return FieldUtils.GetSamAccType(System.Convert.ToInt32(value.Properties[field.Name][0]));
    }
}
