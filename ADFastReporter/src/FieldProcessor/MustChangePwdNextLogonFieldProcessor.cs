/*
 * Reports whether the account must change its password at next logon. It is false when the
 * never-expires flag is set in userAccountControl. Otherwise it is true only when the field's
 * attribute is zero.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.DirectoryServices;
using System.Linq;

namespace ADFastReporter.FieldProcessor
{
    public class MustChangePwdNextLogonFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            bool isPasswdNeverExpires = false;
            if (value.Properties.Contains("userAccountControl"))
                isPasswdNeverExpires = (Convert.ToInt32(value.Properties["userAccountControl"][0]) & (int)ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD) == (int)ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD;

            // The never-expires flag overrides the attribute, so a set flag with a zero value
            // still gives false. An absent attribute also gives false.
            if (isPasswdNeverExpires)
                return false;
            if (value.Properties.Contains(field.Name))
                return Convert.ToInt64(value.Properties[field.Name][0]) == 0;
            else
                return false;
        }
    }
}
