/*
 * Extracts a terminal server setting from the string in the attribute named by field.Name. It uses
 * ADHelper.GetUserParamsValue with the key CtxWFProfilePath for the profile path and CtxWFHomeDir
 * for the home directory.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class TerminalServerReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            switch (field.DataType) {
                case FieldDataTypes.TERM_SERV_PROFILE_PATH:
                    // Only the first attribute value is parsed, and the attribute must be present;
                    // any other data type throws.
                    return ADFastReporter.Core.ADHelper.GetUserParamsValue(Convert.ToString(value.Properties[field.Name][0]), "CtxWFProfilePath");
                case FieldDataTypes.TERM_SERV_HOME_DIR:
                    return ADFastReporter.Core.ADHelper.GetUserParamsValue(Convert.ToString(value.Properties[field.Name][0]), "CtxWFHomeDir");
                default:
                    throw new ArgumentException("Unknown data type for TerminalServerReportField field. DataType = " + field.DataType.ToString());
            }
        }
    }
}
