/*
 * Derives Exchange-related report values from a search result, choosing the rule by the field's
 * data type. Most cases read only attributes already loaded in the result. The server and
 * alternate recipient cases format a DN through ADHelper.ProcessDN with the connection details in
 * fieldParams. The recipient type cases hand the mapping to FieldUtils.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class ExchangeReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            switch (field.DataType)
            {
                case FieldDataTypes.EXCH_OBJECT_TYPE:
                    // A samaccounttype equal to 805306368 is reported as "User" before objectClass
                    // is checked. After that, a contact class wins over group, and anything else
                    // is "Unknown".
                    if (value.Properties.Contains("samaccounttype") && ((int)value.Properties["samaccounttype"][0]) == 805306368)
                    {
                        return "User";
                    }
                    else if (value.Properties.Contains("objectClass"))
                    {
                        if (value.Properties["objectClass"].Contains("contact"))
                        {
                            return "Contact";
                        }
                        else if (value.Properties["objectClass"].Contains("group"))
                        {
                            return "Group";
                        }
                    }
                    return "Unknown";
                case FieldDataTypes.EXCH_OWA:
                    var owaVal = "";

                    //get the string value of all properties in the list
                    foreach (var item in value.Properties[field.Name])
                    {
                        owaVal = owaVal + Convert.ToString(item);
                    }

                    // The protocol counts as enabled unless the joined text contains "OWA§0"; the
                    // IMAP4, POP3 and MAPI cases below repeat this with their own marker.
                    return !owaVal.Contains("OWA§0");
                case FieldDataTypes.EXCH_IMAP4:
                    var imapVal = "";

                    foreach (var item in value.Properties[field.Name])
                    {
                        imapVal = imapVal + Convert.ToString(item);
                    }

                    return !imapVal.Contains("IMAP4§0");
                case FieldDataTypes.EXCH_POP3:
                    var popVal = "";

                    foreach (var item in value.Properties[field.Name])
                    {
                        popVal = popVal + Convert.ToString(item);
                    }

                    return !popVal.Contains("POP3§0");
                case FieldDataTypes.EXCH_MAPI:
                    var mapiVal = "";
                    foreach (var item in value.Properties[field.Name])
                    {
                        mapiVal = mapiVal + Convert.ToString(item);
                    }

                    return !mapiVal.Contains("MAPI§0");
                case FieldDataTypes.OMA_STATE:
                    if (value.Properties.Contains(field.Name))
                    {
                        var val = Convert.ToInt32(value.Properties[field.Name][0]);
                        var mobileAccessSupported = 2;

                        //OMA == Outlook Mobile Access = ActiveSync
                        return !((val & mobileAccessSupported) == mobileAccessSupported);
                    }
                    return true;
                case FieldDataTypes.EXC_POL_EXC:
                    if (value.Properties.Contains(field.Name))
                    {
                        // Gives true unless the first value matches the fixed GUID string exactly,
                        // including case; a missing attribute also gives true.
                        return !Convert.ToString(value.Properties[field.Name][0]).Equals("{26491CFC-9E50-4857-861B-0CB8DF22B5D7}");
                    }
                    return true;
                case FieldDataTypes.EXCH_SERVER:
                case FieldDataTypes.EXCH_ALT_RECP:
                    return ADHelper.ProcessDN(Convert.ToString(value.Properties[field.Name][0]), fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat);
                case FieldDataTypes.ACCEPT_MSG_EVERYONE:

                    var isAuthenticatedOrig = false;
                    var isUnauthenticatedOrig = false;

                    // Only the first value of authOrig and of unauthOrig is checked. The result is
                    // true only when neither of them holds a non-empty value.
                    if (value.Properties.Contains("authOrig"))
                    {
                        isAuthenticatedOrig = !String.IsNullOrEmpty(Convert.ToString(value.Properties["authOrig"][0]));
                    }

                    if (value.Properties.Contains("unauthOrig"))
                    {
                        isUnauthenticatedOrig = !String.IsNullOrEmpty(Convert.ToString(value.Properties["unauthOrig"][0]));
                    }

                    return !isUnauthenticatedOrig && !isAuthenticatedOrig;
                case FieldDataTypes.EXC_RCP_TYPE_DET:
                    return FieldUtils.GetRecipientTypeDetails(Convert.ToInt64(value.Properties[field.Name][0]));
                case FieldDataTypes.EXC_RCP_DSP_TYPE:
                    return FieldUtils.GetRecipientDisplayType(Convert.ToInt32(value.Properties[field.Name][0]));
                default:
                    throw new ArgumentException("Unknown data type for ExchangeReportField field. DataType = " + field.DataType.ToString());
            }
        }
    }
}
