/*
 * Converts the first value of the field's attribute to an Int32 and returns whatever
 * FieldUtils.GetGPOState makes of that number.
 */
using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Models;
using System;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor;

public class GpoStateFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        return FieldUtils.GetGPOState(Convert.ToInt32(value.Properties[field.Name][0]));
    }
}
