/*
 * Computes a password expiry date, returned as a local DateTime, or an empty string when there is
 * none. If version2008 is set and the field's attribute is present, that stored file time is used
 * directly. Otherwise the date is pwdLastSet plus the domain's MaxPwdAge, unless the account's
 * flags say the password never expires.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class PwdExpireFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        if (fieldParams.version2008 && value.Properties.Contains(field.Name))
        {
            // The direct cast requires the value to be boxed as a long. Zero, negative values and
            // long.MaxValue give an empty string without falling through to the pwdLastSet
            // calculation.
            var v = (long)value.Properties[field.Name][0];
            if (v > 0 && !v.Equals(long.MaxValue))
            {
                var date = DateTime.FromFileTimeUtc(v);
                return date.ToLocalTime();
            }

            return string.Empty;
        }

        // Accounts whose password never expires have no expiry date.
        if (value.Properties.Contains("userAccountControl") &&
            (System.Convert.ToInt32(value.Properties["userAccountControl"][0]) & (int)ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD) == (int)ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD)
            return "";

        // TimeSpan.MinValue: the domain sets no maximum password age, so no expiry date.
        if (value.Properties.Contains("pwdLastSet") && fieldParams.DomainSettings.MaxPwdAge != TimeSpan.MinValue)
        {
            var v = (long)value.Properties["pwdLastSet"][0];
            if (v > 0 && !v.Equals(long.MaxValue))
            {
                var date = DateTime.FromFileTimeUtc(v);
                // Example: a password set at 09:00 local time with a MaxPwdAge of 42 days expires
                // 42 days later at 09:00 local time.
                return date.ToLocalTime().Add(fieldParams.DomainSettings.MaxPwdAge);
            }
        }

        return "";
    }
}
