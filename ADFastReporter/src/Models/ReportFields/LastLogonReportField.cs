/*
 * Returns the last logon value from ADHelper.GetLastLogon for the configured controller. It passes
 * the record, which GetLastLogon also fills with the per-controller entry that
 * LastLogonDCReportField reads.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class LastLogonReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return ADFastReporter.Core.ADHelper.GetLastLogon(value, fieldParams.record, fieldParams.domainControllerName);
        }
    }
}
