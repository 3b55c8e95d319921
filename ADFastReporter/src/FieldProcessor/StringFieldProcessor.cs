/*
 * Joins every value of the field's attribute with a semicolon and a line break, then cuts the text
 * at the first "\nDEL" if one occurs.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class StringFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams,
        DirectoryEntry directoryEntry, ReportRecord record)
    {
        string strVal = "";
        foreach (var val in value.Properties[field.Name])
        {
            strVal += (strVal.Length > 0 ? ";" + Environment.NewLine : "") + System.Convert.ToString(val);
        }

        if (!string.IsNullOrEmpty(strVal))
        {
            // Everything from that marker onward is dropped, so "Alice\nDEL:x" becomes "Alice";
            // text without the marker is returned whole.
            if (strVal.Contains("\nDEL"))
                strVal = strVal.Remove(strVal.IndexOf("\nDEL"));
        }

        return strVal;
    }
}
