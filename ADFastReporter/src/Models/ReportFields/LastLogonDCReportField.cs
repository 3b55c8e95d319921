/*
 * Reports the domain controller that last recorded a logon for an account. It reads a
 * per-controller value from the record's extra items and fills that value on demand through
 * ADHelper.GetLastLogon. Any exception yields an empty string.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class LastLogonDCReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return GetLastDC(value, fieldParams.record, field.Id, fieldParams.domainControllerName);
        }

        private static string GetLastDC(SearchResult searchResult, ReportRecord record, int fieldId, string domainControllerName) {
            try {
                // Only objects carrying samaccounttype get a value; any other object returns empty
                // without touching the record.
                if (!searchResult.Properties.Contains("samaccounttype")) {
                    return string.Empty;
                }

                string lastLogonDC = null;

                // The key is the controller name plus "_lastlogonDC", so each controller has its
                // own cached entry. When the key is absent, GetLastLogon is called and the same
                // key is read back.
                if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogonDC")) {
                    lastLogonDC = (string)record.ExtraFieldItems[domainControllerName + "_lastlogonDC"];
                } else {
                    ADFastReporter.Core.ADHelper.GetLastLogon(searchResult, record, domainControllerName);
                    lastLogonDC = (string)record.ExtraFieldItems[domainControllerName + "_lastlogonDC"];
                }

                if (lastLogonDC != null) {
                    // An empty stored name falls back to whatever the record already holds under
                    // this field's id, or to "" when nothing is there.
                    if (lastLogonDC == string.Empty) {
                        if (record.FieldItems.ContainsKey(fieldId)) {
                            return (string)record.FieldItems[fieldId];
                        }
                        return "";
                    }
                    return lastLogonDC;
                }

                return string.Empty;
            } catch (Exception) {
                return string.Empty;
            }
        }
    }
}
