/*
 * Pulls one named value out of the string held in the field's attribute by calling
 * ADHelper.GetUserParamsValue. The key depends on the field type: CtxWFProfilePath for the profile
 * path and CtxWFHomeDir for the home directory.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Models;

namespace ADFastReporter.FieldProcessor;
public class TerminalServerFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams,
        DirectoryEntry directoryEntry, ReportRecord record)
    {
        switch (field.DataType)
        {
            case FieldDataTypes.TERM_SERV_PROFILE_PATH:
                return ADHelper.GetUserParamsValue(System.Convert.ToString(value.Properties[field.Name][0]), "CtxWFProfilePath");

            case FieldDataTypes.TERM_SERV_HOME_DIR:
                return ADHelper.GetUserParamsValue(System.Convert.ToString(value.Properties[field.Name][0]), "CtxWFHomeDir");

            // Other data types raise ArgumentException. Both supported cases read the first value
            // without a Contains check.
            default:
                throw new ArgumentException("Unknown data type for TerminalServerReportField field. DataType = " +
                                            field.DataType.ToString());
        }
    }
}
