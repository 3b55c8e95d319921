/*
 * Converts the attribute named by field.Name to an int and returns FieldUtils.GetSamAccType's
 * result for it; the attribute must be present.
 */
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class SamAccReportField {
        public static object GetValue(BaseReportField field, SearchResult value) {
            return ADFastReporter.Core.FieldUtils.GetSamAccType(Convert.ToInt32(value.Properties[field.Name][0]));
        }
    }
}
