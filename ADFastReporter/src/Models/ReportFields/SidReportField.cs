/*
 * Converts the binary SID in the attribute named by field.Name to its string form, such as
 * S-1-5-21-..., and returns an empty string when the bytes are not a valid SID.
 */
using System;
using System.DirectoryServices;
using System.Security.Principal;

namespace ADFastReporter.Models.ReportFields {
    public static class SidReportField {
        public static object GetValue(BaseReportField field, SearchResult value) {
            byte[] objSid = (byte[])value.Properties[field.Name][0];
            try {
                SecurityIdentifier accountSid = new SecurityIdentifier(objSid, 0);
                return accountSid.ToString();
            } catch (Exception) {
                return string.Empty;
            }
        }
    }
}
