/*
 * Answers yes/no questions about an account from its flag attribute, one question per field data
 * type. Most cases test a single bit of the first value of the field's attribute. LOCKOUT instead
 * treats the attribute as a lockout time and compares it with the domain's lockout duration. Every
 * case returns an empty string for objects that ADHelper.IsDeleted reports as deleted, false when
 * the attribute is missing, and a bool otherwise, so callers receive either type.
 */
using System;
using System.DirectoryServices;
using System.Security.Principal;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class UserAccountControlFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        switch (field.DataType)
        {
            // The deleted check runs before the Contains check, so a deleted object shows an empty
            // cell even when the flag value is present.
            case FieldDataTypes.SCRIPT:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 3 & 1 is 1, so a value of 3 reports true here.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 1) == 1
                    : false;

            case FieldDataTypes.ACCOUNTDISABLE:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 514 & 2 is 2, which gives true, while 512 & 2 is 0, which gives false.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 2) == 2
                    : false;

            case FieldDataTypes.HOMEDIR_REQUIRED:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 514 & 8 is 0, so the value that disabled the account above reports
                // false here.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 8) == 8
                    : false;

            case FieldDataTypes.LOCKOUT:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // In this case the attribute holds a file time of the last lockout rather than a
                // set of flags.
                if (!value.Properties.Contains(field.Name))
                    return false;

                var lastLockoutTime = System.Convert.ToInt64(value.Properties[field.Name][0]);

                // A zero time returns false whatever the domain's lockout duration is.
                if (lastLockoutTime == 0)
                {
                    return false;
                }

                if (fieldParams.DomainSettings.LockoutDuration == TimeSpan.MinValue)
                {
                    return true; // The "Account lockout duration" is "0"
                }

                // Example: with a 30-minute duration, a lockout 10 minutes ago ends 20 minutes
                // from now and gives true; a lockout 40 minutes ago has already ended and gives
                // false.
                return DateTime.FromFileTimeUtc(lastLockoutTime).ToLocalTime().Add(fieldParams.DomainSettings.LockoutDuration) > DateTime.Now;

            case FieldDataTypes.PASSWD_NOTREQD:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 544 is 512 + 32, so a value of 544 reports true here.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 32) == 32
                    : false;

            case FieldDataTypes.PASSWD_CANT_CHANGE:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 64) == 64
                    : false;

            case FieldDataTypes.ENCRYPTED_TEXT_PASSWORD_ALLOWED:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 640 is 512 + 128, so this case reports true and HOMEDIR_REQUIRED
                // reports false for it.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 128) == 128
                    : false;

            case FieldDataTypes.TEMP_DUPLICATE_ACCOUNT:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 256) == 256
                    : false;

            case FieldDataTypes.INTERDOMAIN_TRUST_ACCOUNT:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 2080 is 2048 + 32, which sets this case and PASSWD_NOTREQD but not
                // WORKSTATION_TRUST_ACCOUNT.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 2048) == 2048
                    : false;

            case FieldDataTypes.WORKSTATION_TRUST_ACCOUNT:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 4096 alone reports true here and false for SERVER_TRUST_ACCOUNT and
                // INTERDOMAIN_TRUST_ACCOUNT.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 4096) == 4096
                    : false;

            case FieldDataTypes.SERVER_TRUST_ACCOUNT:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 532480 is 524288 + 8192, so both this case and TRUSTED_FOR_DELEGATION
                // report true.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 8192) == 8192
                    : false;

            case FieldDataTypes.DONT_EXPIRE_PASSWD:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // The mask comes from ADEnums rather than a literal. PwdExpireFieldProcessor tests
                // the same constant to decide that there is no expiry date.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & (int)ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD) == (int)ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD
                    : false;

            case FieldDataTypes.SMARTCARD_REQUIRED:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 262656 is 262144 + 512, so this case reports true.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 262144) == 262144
                    : false;

            case FieldDataTypes.TRUSTED_FOR_DELEGATION:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 524288) == 524288
                    : false;

            case FieldDataTypes.NOT_DELEGATED:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 1049088 is 1048576 + 512, so this case reports true and
                // TRUSTED_FOR_DELEGATION reports false.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 1048576) == 1048576
                    : false;

            case FieldDataTypes.USE_DES_KEY_ONLY:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 2097152) == 2097152
                    : false;

            case FieldDataTypes.DONT_REQUIRE_PREAUTH:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 4194816 is 4194304 + 512, so this case reports true.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 4194304) == 4194304
                    : false;

            case FieldDataTypes.PASSWORD_EXPIRED:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 8388608) == 8388608
                    : false;

            case FieldDataTypes.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION:
                if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                    return string.Empty;

                // Example: 16777728 is 16777216 + 512, so this case reports true while
                // PASSWORD_EXPIRED reports false.
                return value.Properties.Contains(field.Name)
                    ? (System.Convert.ToInt32(value.Properties[field.Name][0]) & 16777216) == 16777216
                    : false;

            // Any data type not handled above raises ArgumentException naming that type.
            default:
                throw new ArgumentException("Unknown data type for UserAccountControl field. DataType = " +
                                            field.DataType.ToString());
        }
    }
}
