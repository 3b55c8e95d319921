/*
 * Returns the name of the domain controller behind an account's last logon. It reuses a value
 * cached on the record per domain controller, or first lets ADHelper.GetLastLogon compute and
 * store it. Any failure gives an empty string.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class LastLogonDCFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            return GetLastDC(value, record, field.Id, fieldParams.domainControllerName);
        }

        private string GetLastDC(SearchResult searchResult, ReportRecord record, int fieldId, string domainControllerName)
        {
            try
            {
                // Objects without samaccounttype get an empty value and no lookup.
                if (!searchResult.Properties.Contains("samaccounttype"))
                    return string.Empty;
                string lastlogonDC = null;
                if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogonDC"))
                    lastlogonDC = (string)record.ExtraFieldItems[domainControllerName + "_lastlogonDC"];
                else
                {
                    // The key is read right after this call. If GetLastLogon did not store it, the
                    // read throws and the catch returns an empty string.
                    ADHelper.GetLastLogon(searchResult, record, domainControllerName, null);
                    lastlogonDC = (string)record.ExtraFieldItems[domainControllerName + "_lastlogonDC"];
                }
                if (lastlogonDC != null)
                {
                    // An empty stored name falls back to whatever this field already holds in
                    // record.FieldItems, or to an empty string.
                    if (lastlogonDC == string.Empty)
                        return record.FieldItems.ContainsKey(fieldId) ? (string)record.FieldItems[fieldId] : "";
                    else
                        return lastlogonDC;
                }
                else return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
