using Microsoft.Win32;
using System;
using System.Linq;

namespace ADFastReporter.Models
{
    /// <summary>
    /// Options of application storage in registry
    /// </summary>
    public class Options
    {
        /// <summary>
        /// Registry path
        /// </summary>
        public static string REG_PATH = "Software\\SyveRio\\ADFastReporterPro";
        /// <summary>
        /// These are value names under REG_PATH. Renaming one makes previously stored settings read
        /// as unset.
        /// </summary>
        private static string DEFAULT_CONNECTION = "DefaultConnection";
        private static string NO_DONE_DIALOG = "NoDoneDialog";
        private static string DB_LOCATION = "DBLocation";
        private static string UNIVERSAL_GROUP_GC = "UseGCForUniversalGroups";
        private static string DASHBOARD_STARTUP = "OpenDashboardatStartup";
        private static string SHOW_CUSTOMER_SURVEY = "ShowCustomerSurvey";
        private static string CUSTOMER_SURVEY_RESPONSE = "CustomerSurveyResponse";
        private static string EXTRA_LINE_BREAKS_IN_TASKS = "ExtraLinesBreaksInTasks";
        private static string PRODUCT_KEY = "ProductKey";        
        private static string GETTING_STARTED_STARTUP = "HideGettingStartedOnStartup";
        private static string USER_ID = "UniqueID";

        /// <summary>
        /// Customer Survey response 
        /// </summary>
        public static int CustomerSurveyResponse
        {
            get
            {
                // Stored as a DWORD but read back as its decimal text. An unset value gives 0.
                var val = ReadValue(CUSTOMER_SURVEY_RESPONSE);
                if (string.IsNullOrEmpty(val))
                    return 0;
                else
                    return Convert.ToInt32(val);
            }
            set
            {
                Options.WriteValue(CUSTOMER_SURVEY_RESPONSE, value );
            }
        }

        /// <summary>
        /// Customer Survey will be displayed at startup, if user didn't chose any option
        /// </summary>
        public static double ShowCustomerSurvey
        {
            get
            {
                var val = ReadValue(SHOW_CUSTOMER_SURVEY);
                if (string.IsNullOrEmpty(val))
                    return 0;
                else
                    return Convert.ToDouble(val);
            }
            set
            {
                Options.WriteValue(SHOW_CUSTOMER_SURVEY, value.ToString() );
            }
        }

        /// <summary>
        /// Open dashboard page at startup?
        /// </summary>
        public static bool OpenDashboardAtStartup
        {
            get
            {
                // Flags are written as DWORD 1 or 0 and read back as text, so only "1" means true.
                // A missing value means false.
                var val = ReadValue(DASHBOARD_STARTUP);
                if( string.IsNullOrEmpty(val))
                    return false;
                if (val == "1")
                    return true;
                else
                    return false;
            }
            set
            {
                Options.WriteValue(DASHBOARD_STARTUP, value==true ? 1 : 0);
            }
        }

        /// <summary>
        /// Hide "Getting Started" at startup?
        /// </summary>
        public static bool HideGettingStarted
        {
            get
            {
                var val = ReadValue(GETTING_STARTED_STARTUP);
                if (string.IsNullOrEmpty(val))
                    return false;
                if (val == "1")
                    return true;
                else
                    return false;
            }
            set
            {
                Options.WriteValue(GETTING_STARTED_STARTUP, value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Unique ID of app installation 
        /// </summary>
        public static string UserID
        {
            get
            {
                // Created on first read: a new GUID in "N" format (32 hex digits, no hyphens) is
                // stored so later reads return the same value.
                var val = ReadValue(USER_ID);
                if (string.IsNullOrEmpty(val))
                {
                    // create new unique 
                    val = Guid.NewGuid().ToString("N");
                    // If this write fails, the getter throws and no id is returned.
                    WriteValue(USER_ID, val);
                }
                return val;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the use Global Catalog for Universal Groups.        
        /// </summary>        
        /// <value>        
        /// true, if for every User and Computer report, to consider or not their       
        /// memberships in Universal Groups Infromation while fetching the data. False, otherwise.         
        /// </value>
        public static bool UseGCUniversalGroups
        {
            get
            {
                var val = ReadValue(UNIVERSAL_GROUP_GC);
                if (string.IsNullOrEmpty(val))
                    return false;
                if (val == "1")
                    return true;
                else
                    return false;
            }
            set
            {
                Options.WriteValue(UNIVERSAL_GROUP_GC, value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to skip Done dialog box on query completition.
        /// </summary>
        /// <value>
        /// true, if [no done dialog]; otherwise, false.
        /// </value>
        public static bool OpenInTableView
        {
            get
            {
                // Stored under the NoDoneDialog value name. Unlike the other flags, an unset value
                // reads as true.
                var val = ReadValue(NO_DONE_DIALOG);
                if( string.IsNullOrEmpty(val ))
                    return true;
                else if (val == "1")
                    return true;
                else
                    return false;
            }
            set
            {
                Options.WriteValue(NO_DONE_DIALOG, value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// the connection string of database where tasks will be saved and read
        /// </summary>
        public static string DefaultConnection
        {
            set
            {
                Options.WriteValue(DEFAULT_CONNECTION, value);
            }
            get
            {
                // Returns an empty string when the value is unset.
                return Options.ReadValue(DEFAULT_CONNECTION);
            }
        }

        /// <summary>
        /// Gets or sets the database location.
        /// </summary>
        /// <value>
        /// The database location.
        /// </value>
        public static string DBLocation
        {
            set
            {
                Options.WriteValue(DB_LOCATION, value);
            }
            get
            {
                return Options.ReadValue(DB_LOCATION);
            }
        }

                
        /// <summary>
        /// Gets or sets the location of Database in LOCAL MACHINE registry.
        /// </summary>
        /// <value>
        /// Almost always it is ProgramData folder
        /// </value>
        public static string DBLocationLocalMachine
        {
            set
            {
                // Uses HKEY_LOCAL_MACHINE with the same REG_PATH and value name as DBLocation, so
                // the two settings are independent copies. Writing there usually needs elevated
                // rights, and a denial surfaces as ApplicationException.
                Options.WriteValueLocalMachine(DB_LOCATION, value);
            }
            get
            {
                return Options.ReadValueLocalMachine(DB_LOCATION);
            }
        }

        /// <summary>
        /// Writes the value to registry (String type)
        /// </summary>
        /// <param name="ValueName">Name of the value.</param>
        /// <param name="Value">The value to write</param>
        private static void WriteValue(string ValueName, string Value)
        {
            WriteValue(ValueName, Value, RegistryValueKind.String);
        }

        /// <summary>
        /// Writes value to registry (Int32 type)
        /// </summary>
        /// <param name="ValueName">Name of the value.</param>
        /// <param name="Value">The value to write</param>
        private static void WriteValue(string ValueName, int Value)
        {
            WriteValue(ValueName, Value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Reads the specified value from registry.
        /// </summary>
        /// <param name="ValueName">Name of the value.</param>
        /// <returns></returns>
        /// <exception cref="System.ApplicationException"></exception>
        private static string ReadValue(string ValueName)
        {
            RegistryKey rk = null;
            string retVal = String.Empty;
            try
            {
                // Opened read-only. A missing key or value yields an empty string, which the
                // property getters treat as unset.
                rk = Registry.CurrentUser.OpenSubKey(Options.REG_PATH);
                if (rk != null)
                    if (rk.GetValueNames().Contains(ValueName))
                    {
                        // The value kind is lost here: a DWORD 1 becomes the string "1".
                        retVal = rk.GetValue(ValueName, "").ToString();
                    }
                return retVal;
            }
            catch (Exception e)
            {
                // Any registry failure is rethrown as ApplicationException naming the value, with
                // the original as inner exception.
                throw new ApplicationException("Error reading " + ValueName + " setting from registry.", e);
            }
            finally
            {
                // The key handle is closed on every path, including after an exception.
                if (rk != null)
                    rk.Close();
            }
        }

        /// <summary>
        /// Write the value to registry.
        /// </summary>
        /// <param name="ValueName">Name of the value.</param>
        /// <param name="Value">The value to set.</param>
        /// <param name="RegType">Type of registry value to read or write.</param>
        /// <exception cref="System.ApplicationException">Error writing to registry.</exception>
        private static void WriteValue(string ValueName, object Value, RegistryValueKind RegType)
        {
            RegistryKey rk = null;
            try
            {
                // CreateSubKey opens the key or creates it on first write, so the key need not
                // exist beforehand.
                rk = Registry.CurrentUser.CreateSubKey(Options.REG_PATH);
                rk.SetValue(ValueName, Value, RegType);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error writing to registry.", e);
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
        }


        /// <summary>
        /// Reads the value from Local MACHINE registry.
        /// </summary>
        /// <param name="ValueName">Name of the value.</param>
        /// <returns></returns>
        /// <exception cref="System.ApplicationException"></exception>
        private static string ReadValueLocalMachine(string ValueName)
        {
            RegistryKey rk = null;
            string retVal = String.Empty;
            try
            {
                // Same contract as ReadValue, but against HKEY_LOCAL_MACHINE.
                rk = Registry.LocalMachine.OpenSubKey(Options.REG_PATH);
                if (rk != null)
                    if (rk.GetValueNames().Contains(ValueName))
                    {
                        retVal = rk.GetValue(ValueName, "").ToString();
                    }
                return retVal;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error reading " + ValueName + " setting from registry.", e);
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
        }

        /// <summary>
        /// Writes the value to registry (String type)
        /// </summary>
        /// <param name="ValueName">Name of the value.</param>
        /// <param name="Value">The value to write</param>
        private static void WriteValueLocalMachine(string ValueName, string Value)
        {
            WriteValueLocalMachine(ValueName, Value, RegistryValueKind.String);
        }

        /// <summary>
        /// Write the value to registry.
        /// </summary>
        /// <param name="ValueName">Name of the value.</param>
        /// <param name="Value">The value to set.</param>
        /// <param name="RegType">Type of registry value to read or write.</param>
        /// <exception cref="System.ApplicationException">Error writing to registry.</exception>
        private static void WriteValueLocalMachine(string ValueName, object Value, RegistryValueKind RegType)
        {
            RegistryKey rk = null;
            try
            {
                rk = Registry.LocalMachine.CreateSubKey(Options.REG_PATH);
                rk.SetValue(ValueName, Value, RegType);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error writing to registry.", e);
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
        }
    }
}
