/*
 * Converts the attribute named by field.Name to a long and returns FieldUtils.GetSysFlag's result
 * for it; the attribute must be present.
 */
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class SysFlagReportField {
        public static object GetValue(BaseReportField field, SearchResult value) {
            return ADFastReporter.Core.FieldUtils.GetSysFlag(Convert.ToInt64(value.Properties[field.Name][0]));
        }
    }
}
