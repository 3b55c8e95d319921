/*
 * Stores user settings as values under a subkey of HKEY_CURRENT_USER and exposes each one as a
 * static property whose getter reads through ReadValue and whose setter writes through a
 * WriteValue overload. Getters turn a missing value into a default: flags read as true only for
 * the text "1", numbers fall back to a fixed constant, and strings come back empty. Two settings
 * pass through Crypto on the way in and out, and the HTML format is written to the database
 * through a DBHelper instead of the registry. Registry errors are logged and rethrown as
 * ApplicationException, so these getters and setters can throw.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace ADFastReporterLib
{
    #region Enum

    public class Options
    {
        /// <summary>
        /// The DN_ values are the choices stored by DNFormat, and the _FORMAT values are HTML
        /// output formats. The two groups reuse the same numbers, so a value is only meaningful
        /// within its own group.
        /// </summary>
        public const int
            DN_RAW = 1,
            DN_CN = 2,
            DN_CN_CONT = 3,
            DEFAULT_HTML_FORMAT = 0,
            INTERNAL_CSS_FORMAT = 1,
            HTML_TEMPLATE_FORMAT = 2;

        /// <summary>
        /// A missing value yields 0. Stored text goes through Convert.ToInt32, so text that is not
        /// numeric throws FormatException.
        /// </summary>
        public static int CustomerSurveyResponse
        {
            get { string val = ReadValue(CUSTOMER_SURVEY_RESPONSE);
                if (string.IsNullOrEmpty(val))
                {
                    return DEFAULT_HTML_FORMAT;
                }
                else
                {
                    return Convert.ToInt32(val);
                }

            }
            set { WriteValue(CUSTOMER_SURVEY_RESPONSE, value); }
        }
        public static double ShowCustomerSurvey
        {
            get
            {
                string val = ReadValue(SHOW_CUSTOMER_SURVEY);
                if (string.IsNullOrEmpty(val))
                {
                    return 0;
                }
                else
                {
                    return Convert.ToDouble(val);
                }

            }
            set { WriteValue(SHOW_CUSTOMER_SURVEY, value.ToString()); }
        }
        /// <summary>
        /// Flag setters store a DWORD of 1 or 0. ReadValue returns it as text, so true means
        /// exactly "1", and a missing or other value reads as false.
        /// </summary>
        public static bool ShowLDAPNameOnly
        {
            get
            {
                string val = ReadValue(SHOW_LDAP_NAME);
                if (string.IsNullOrEmpty(val))
                    return false;
                else if (val == "1")
                    return true;
                else
                    return false;

            }
            set { WriteValue(SHOW_LDAP_NAME, value ? 1 : 0); }
        }
        public static bool OpenDashboardAtStartup
        {
            get
            {
                string val = ReadValue(DASHBOARD_STARTUP);
                if (string.IsNullOrEmpty(val))
                    return false;
                else if (val == "1")
                    return true;
                else
                    return false;

            }
            set { WriteValue(DASHBOARD_STARTUP, value ? 1 : 0); }
        }
        public static int GetHTMLFormat(DBHelper dbhelper)
        {
                return DEFAULT_HTML_FORMAT;
        }
        /// <summary>
        /// Choosing the default format deletes the database setting instead of storing 0. Any other
        /// number is stored as its decimal text.
        /// </summary>
        public static void SetHTMLFormat(DBHelper dbhelper, int htmlFormat)
        {
            if (htmlFormat == DEFAULT_HTML_FORMAT)
                dbhelper.DeleteSetting(USE_CUSTOM_HTML);
            else
                dbhelper.InsertSetting(USE_CUSTOM_HTML, htmlFormat.ToString());
        }
        public static bool HideGettingStarted
        {
            get
            {
                string val = ReadValue(GETTING_STARTED_STARTUP);
                if (string.IsNullOrEmpty(val))
                    return false;
                else if (val == "1")
                    return true;
                else
                    return false;

            }
            set { WriteValue(GETTING_STARTED_STARTUP, value ? 1 : 0); }
        }
        /// <summary>
        /// On the first read, a 32-digit hex GUID (format "N") is generated and written back, so
        /// every later read returns the same id. This getter can therefore write to the registry.
        /// </summary>
        public static string UserID
        {
            get
            {
                string val = ReadValue(USER_ID);
                if (string.IsNullOrEmpty(val))
                {
                    val = Guid.NewGuid().ToString("N");
                    WriteValue(USER_ID, val);                    
                }
                return val; 
            }
        }
        /// <summary>
        /// The empty check keeps Crypto.Decrypt from being called when nothing is stored. An unset
        /// key comes back as an empty string.
        /// </summary>
        public static string ProductKey
        {
            get
            { 
                string val = ReadValue(PRODUCT_KEY);
                if (!String.IsNullOrEmpty(val))
                    val = Crypto.Decrypt(val);
                return val;
            }
            set { WriteValue(PRODUCT_KEY, Crypto.Encrypt(value)); }
        }
        public static bool UseGCUniversalGroups
        {
            get
            {
                string val = ReadValue(UNIVERSAL_GROUP_GC);
                if (string.IsNullOrEmpty(val))
                    return false;
                else if (val == "1")
                    return true;
                else
                    return false;

            }
            set { WriteValue(UNIVERSAL_GROUP_GC, value ? 1 : 0); }
        }
        public static bool NoReportLog
        {
            get
            {
                return true;
            }
            set { WriteValue(NO_REPORT_LOG, value ? 1 : 0); }
        }
        /// <summary>
        /// Unlike the other flags, a missing value reads as true. Only an explicitly stored 0, or
        /// any text other than "1", gives false.
        /// </summary>
        public static bool OpenInTableView
        {
            get
            {
                string val = ReadValue(NO_DONE_DIALOG);
                if (string.IsNullOrEmpty(val))
                    return true;
                else if (val == "1")
                    return true;
                else 
                    return false;

            }
            set { WriteValue(NO_DONE_DIALOG, value ? 1 : 0); }
        }
        
        /// <summary>
        /// Defaults to DN_CN_CONT (3) when nothing is stored. Stored text is parsed with
        /// Convert.ToInt32.
        /// </summary>
        public static int DNFormat
        {
            get {
                string val = ReadValue(DN_FORMAT);
                if (string.IsNullOrEmpty(val))
                {
                    return DN_CN_CONT;
                }
                else
                {
                    return Convert.ToInt32(val);
                }
            
            }
            set { WriteValue(DN_FORMAT, value); }
        }
        public static string DefaultConnection
        {
            get { return ReadValue(DEFAULT_CONNECTION); }
            set { WriteValue(DEFAULT_CONNECTION, value); }
        }
        public static string SMTPServer
        {
            get { return ReadValue(SMTP_SERVER_NAME); }
            set { WriteValue(SMTP_SERVER_NAME, value); }
        }
        /// <summary>
        /// Kept as text. It is only parsed as a number in GetEmailSettings.
        /// </summary>
        public static string SMTPServerPort
        {
            get { return ReadValue(SMTP_SERVER_PORT); }
            set { WriteValue(SMTP_SERVER_PORT, value); }
        }
        public static string SMTPEmailFrom
        {
            get { return ReadValue(SMTP_EMAIL_FROM); }
            set { WriteValue(SMTP_EMAIL_FROM, value); }
        }
        public static string SMTPDefaultEmailRecipient
        {
            get { return ReadValue(SMTP_DEFAULT_EMAIL); }
            set { WriteValue(SMTP_DEFAULT_EMAIL, value); }
        }
        public static bool SMTPServerUseSSL
        {
            get
            {
                string val = ReadValue(SMTP_SERVER_SSL);
                if (string.IsNullOrEmpty(val))
                    return false;
                else if (val == "1")
                    return true;
                else
                    return false;
                
            }
            set { WriteValue(SMTP_SERVER_SSL, value ? 1 : 0); }
        }                
        /// <summary>
        /// Requires server, port and sender address. Username and password may be empty, and the
        /// port is not checked to be numeric here.
        /// </summary>
        public static bool HaveValidEmailSettings()
        {
            return (!string.IsNullOrEmpty(SMTPServer)
                && !string.IsNullOrEmpty(SMTPServerPort)  
                && !string.IsNullOrEmpty(SMTPEmailFrom));
        }
        public static string SMTPUserName
        {
            get { return ReadValue(SMTP_USER_NAME); }
            set { WriteValue(SMTP_USER_NAME, value); }
        }
        /// <summary>
        /// Stored encrypted through Crypto. The getter returns an empty string when nothing is
        /// stored and decrypts otherwise.
        /// </summary>
        public static string SMTPUserPass
        {
            get
            {
                string val = ReadValue(SMTP_USER_PASS);
                if (!String.IsNullOrEmpty(val))
                    val = Crypto.Decrypt(val);
                return val;
            }
            set { WriteValue(SMTP_USER_PASS, Crypto.Encrypt(value)); }
        }
        public static string DBLocation
        {
            get { return ReadValue(DB_LOCATION); }
            set { WriteValue(DB_LOCATION, value); }
        }

        /// <summary>
        /// Int32.Parse throws on an empty or non-numeric port. The error is logged and the object
        /// is still returned: SMTPAddress is already set, and the fields after the port keep
        /// whatever a new EmailSettings holds.
        /// </summary>
        public static EmailHelper.EmailSettings GetEmailSettings()
        {
            EmailHelper.EmailSettings emailSettings = new EmailHelper.EmailSettings();
            try
            {
                emailSettings.SMTPAddress = SMTPServer;
                emailSettings.Port = Int32.Parse(SMTPServerPort);
                emailSettings.SSL = SMTPServerUseSSL;
                emailSettings.Username = SMTPUserName;
                emailSettings.PasswordCrypted = SMTPUserPass;
                emailSettings.FromEmail = SMTPEmailFrom;
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Unexpected error while reading email settings.", ex);
            }
            return emailSettings;
        }


        
        #region Private Stuff

        /// <summary>
        /// Location of registry keys
        /// </summary>
        public static string REG_PATH = @"Software\SyveRio\ADFastReporterFree";

        /// <summary>
        /// String settings are stored as REG_SZ.
        /// </summary>
        private static void WriteValue(string ValueName, string Value)
        {
            WriteValue(ValueName, (object)Value, RegistryValueKind.String);
        }

        /// <summary>
        /// Integer settings, including every flag, are stored as REG_DWORD.
        /// </summary>
        private static void WriteValue(string ValueName, int Value)
        {
            WriteValue(ValueName, (object)Value, RegistryValueKind.DWord);
        }
        
        /// <summary>
        /// Opens the subkey read-only and returns an empty string when the subkey or the value name
        /// is missing. The value is converted with ToString(), which turns a DWORD 1 into "1" for
        /// the flag getters.
        /// </summary>
        private static string ReadValue(string ValueName)
        {
            RegistryKey RegKey = null;
            String retVal = String.Empty;

            try
            {
                // OpenSubKey returns null when the subkey does not exist, which the next line
                // handles.
                RegKey = Registry.CurrentUser.OpenSubKey(REG_PATH);
                if ((RegKey != null) && (RegKey.GetValueNames().Contains( ValueName )))
                    retVal = RegKey.GetValue(ValueName, string.Empty).ToString();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Error reading " + ValueName  + " setting from registry");
                // The original exception is kept as InnerException after it has been logged.
                throw new ApplicationException("Error reading " + ValueName + " setting from registry.", ex);
            }
            finally
            {
                // Closes the key on both the success and the error path.
                if (RegKey != null)
                    RegKey.Close();
            }
            return retVal;
        }

        /// <summary>
        /// CreateSubKey opens the subkey for writing and creates it if it is missing, so the first
        /// write of any setting creates the whole path.
        /// </summary>
        private static void WriteValue(string ValueName, object Value, RegistryValueKind RegType)
        {
            RegistryKey RegKey = null;

            try
            {
                RegKey = Registry.CurrentUser.CreateSubKey(REG_PATH);
                RegKey.SetValue(ValueName, Value, RegType);

            }
            catch (Exception ex)
            {                
                ExceptionHelperLog.Log(ex, "Error writing to registry");
                throw new ApplicationException("Error writing to registry.", ex);
            }
            finally
            {
                if (RegKey != null)
                    RegKey.Close();
            }
        }

        #region Private Strings

        /// <summary>
        /// These names are the registry value names. Renaming one leaves values stored under the
        /// old name unread.
        /// </summary>
        private static String
            DEFAULT_CONNECTION = "DefaultConnection",
            NO_REPORT_LOG = "NoReportLog",
            NO_DONE_DIALOG = "NoDoneDialog",
            DN_FORMAT = "DNFormat",
            DB_LOCATION = "DBLocation",
            UNIVERSAL_GROUP_GC = "UseGCForUniversalGroups",
            DASHBOARD_STARTUP = "OpenDashboardatStartup",
            SHOW_LDAP_NAME = "ShowLDAPNameOnly",
            SHOW_CUSTOMER_SURVEY = "ShowCustomerSurvey",
            CUSTOMER_SURVEY_RESPONSE = "CustomerSurveyResponse",
            SMTP_SERVER_NAME = "SMTPServerName",
            SMTP_SERVER_PORT = "SMTPServerPort",
            SMTP_SERVER_SSL = "SMTPUseSSL",
            SMTP_EMAIL_FROM = "SMTPEmailFrom",
            SMTP_DEFAULT_EMAIL = "SMTPDefaultEmail",
            SMTP_USER_NAME = "SMTPUserName",
            SMTP_USER_PASS = "SMTPUserPass",
            PRODUCT_KEY = "ProductKey",
            GETTING_STARTED_STARTUP = "HideGettingStartedOnStartup",
            USER_ID = "UniqueID",
            USE_CUSTOM_HTML = "UseCustomHTML";

        public static String
            INTERNAL_CSS = "InternalCSS", 
            HTML_TEMPLATE_PATH = "HTMLTemplatePath";
     

        #endregion

        #endregion
    }

    #endregion
}
