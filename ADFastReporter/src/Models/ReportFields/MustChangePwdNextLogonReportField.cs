/*
 * Reports whether a user must change the password at next logon; the result is true only when the
 * attribute named by field.Name holds 0.
 */
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MustChangePwdNextLogonReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {

            var dontexpire = false;

            // A set don't-expire-password flag in userAccountControl overrides the check and gives
            // false.
            if (value.Properties.Contains("userAccountControl")) {
                var userAccountControl = Convert.ToInt32(value.Properties["userAccountControl"][0]);
                dontexpire = ((userAccountControl & (int)ADFastReporter.Core.ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD) == (int)ADFastReporter.Core.ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD);
            }

            if (dontexpire) {
                return (bool)false;
            }

            // A missing attribute also gives false. A stored 0 gives true, and any other value
            // gives false.
            if (value.Properties.Contains(field.Name)) {
                return Convert.ToInt64(value.Properties[field.Name][0]) == 0;
            } else {
                return (bool)false;
            }
        }
    }
}
