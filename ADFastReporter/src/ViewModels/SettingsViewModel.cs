/*
 * Backs the settings screen: the constructor copies each saved option into an observable property,
 * and a generated change hook writes later edits back, mostly to UserSettingsHelper, while
 * auto-update, user id and debug path are stored as rows in the SQLite UserSettings table. One
 * shared database context serves every query and save. List properties such as ConnectionList and
 * AllFields re-query it on each read, so commands raise PropertyChanged after changes. License and
 * support status properties recompute from LicenseHelper on every read. Commands open dialogs to
 * edit connections and custom report fields, check for updates, send a test email, set up NLog
 * file logging, and move or relocate the database file.
 */
using NLog;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ADFastReporter.Database;
using ADFastReporter.Dialog;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Web;
using System.Windows;
using Application = System.Windows.Application;
using DateTime = System.DateTime;

namespace ADFastReporter.ViewModels
{
    public partial class SettingsViewModel : ViewModelBaseWithId
    {
        /// <summary>
        /// Used to record failures in the update check and in credential cleanup after a connection
        /// is deleted.
        /// </summary>
        readonly Microsoft.Extensions.Logging.ILogger<SettingsViewModel> _log;
        /// <summary>
        /// Every query and save in this class goes through this one context. Properties that read
        /// it query again on each get, so the UI refreshes them by raising PropertyChanged instead
        /// of holding a copy.
        /// </summary>
        readonly SQLiteDbContext _db;        
        readonly IDialogFacade _dialog;
        /// <summary>
        /// Receives each option change through the generated On...Changed hooks below, and supplies
        /// the starting values in the constructor.
        /// </summary>
        readonly UserSettingsHelper _userSettings;
        readonly LicenseHelper _license;
        private int _viewModelId = 4;
        public override int ViewModelId => _viewModelId;


        [ObservableProperty]
        int selectedTabIndex;

        /// <summary>
        /// Changing the selection re-runs HasSelectedConnection for the edit, duplicate and delete
        /// commands, so their buttons enable or disable with it.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditConnectionCommand))]
        [NotifyCanExecuteChangedFor(nameof(DuplicateConnectionCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteConnectionCommand))]
        Connection selectedConnection;

        [ObservableProperty]
        Connection editorConnection;

        [ObservableProperty]
        string testState = "Test connection";

        [ObservableProperty]
        bool isTestingConnection;

        bool duplicateConnection;

        public IEnumerable<Connection> ConnectionList
        {
            get
            {
                // Runs a fresh query, with domain controllers loaded, on every get. The connection
                // commands raise PropertyChanged for this property after a save so bound lists
                // read the table again.
                return _db.Connections.Include(x => x.DomainControllers).ToList();
            }
        }

        bool HasSelectedConnection()
        {
            return SelectedConnection != null;
        }


        /// <summary>
        /// Backed by a UserSettings row rather than UserSettingsHelper. A missing row reads as
        /// true, so updates are checked by default until the user turns this off.
        /// </summary>
        public bool AutoUpdateCheck
        {
            get
            {
                var setting = _db.UserSettings.FirstOrDefault(x => x.Id == UserSetting.Option.AutoCheckForUpdates);
                if (setting == null) { return true; }

                return bool.Parse(setting.Value); // sqllite doesn't support bool so we need to convert to string
            }
            set
            {
                var setting = _db.UserSettings.FirstOrDefault(x => x.Id == UserSetting.Option.AutoCheckForUpdates);

                // The first write inserts the row and later writes update it. The stored text is
                // "True" or "False", which bool.Parse in the getter reads back; any other stored
                // text would make the getter throw.
                if (setting == null)
                {
                    _db.UserSettings.Add(new UserSetting { Id = UserSetting.Option.AutoCheckForUpdates, Value = value.ToString() }); // sqllite doesn't support bool so we need to convert to string
                    _db.SaveChanges();

                    return;
                }

                setting.Value = value.ToString();
                _db.SaveChanges();
            }
        }

        [ObservableProperty]
        string forceUpdateCheckResult;

        /// <summary>
        /// Created lazily. The first read with no stored row generates a GUID in "N" format (32 hex
        /// digits, no hyphens), saves it and returns it. Every later read returns that same stored
        /// value. ForceCheckForUpdates sends it with the update request.
        /// </summary>
        public string UserID
        {
            get
            {
                var setting = _db.UserSettings.FirstOrDefault(x => x.Id == UserSetting.Option.UserID);

                if (setting == null)
                {
                    string newID = Guid.NewGuid().ToString("N");

                    _db.UserSettings.Add(new UserSetting { Id = UserSetting.Option.UserID, Value = newID });
                    _db.SaveChanges();

                    return newID;
                }

                return setting.Value;
            }
        }

        [ObservableProperty]
        string debugPath;

        [ObservableProperty]
        bool doNotSaveReportsInDB;

        /// <summary>
        /// Hook generated by [ObservableProperty]. It runs only when the value actually changes and
        /// pushes the value to UserSettingsHelper. The other On...Changed hooks in this class
        /// follow the same pattern.
        /// </summary>
        partial void OnDoNotSaveReportsInDBChanged(bool value)
        {
            _userSettings.NoReportLog = value;
        }

        [ObservableProperty]
        bool saveReportsWithResults = true;

        partial void OnSaveReportsWithResultsChanged(bool value)
        {
            _userSettings.SaveReportsWithResults = value;
        }

        /// <summary>
        /// Radio-button flags for the display format. SetDNFormat and the constructor compare each
        /// flag against one format, so at most one of the four is true.
        /// </summary>
        [ObservableProperty]
        bool isDNRAW;
        [ObservableProperty]
        bool isDNCN;
        [ObservableProperty]
        bool isDNCNCONT;
        [ObservableProperty]
        bool isDNDISPLAY;

        [ObservableProperty]
        bool useGC;
        partial void OnUseGCChanged(bool value)
        {
            _userSettings.UseGCUniversalGroups = value;
        }
        [ObservableProperty]
        bool showLDAPNameOnly;
        partial void OnShowLDAPNameOnlyChanged(bool value)
        {
            _userSettings.ShowLDAPNameOnly = value;
        }

        [ObservableProperty]
        bool extraLinesBreaksInTasks;

        partial void OnExtraLinesBreaksInTasksChanged(bool value)
        {
            _userSettings.ExtraLinesBreaksInTasks = value;
        }

        [ObservableProperty]
        string xLSXDateTimeFormat;

        partial void OnXLSXDateTimeFormatChanged(string value)
        {
            _userSettings.XLSXDateTimeFormat = value;
        }

        /// <summary>
        /// Reads NLog's global enabled state rather than a stored field. Turning it on rebuilds the
        /// configuration before resuming, so the file targets point at the current DebugPath.
        /// </summary>
        public bool EnableDebug
        {
            get
            {
                return LogManager.IsLoggingEnabled();
            }
            set
            {
                if (value)
                {
                    SetupLogging();
                    LogManager.ResumeLogging();
                }
                else
                {
                    LogManager.SuspendLogging();
                }                
            }
        }


        [ObservableProperty]
        string databaseLocation;

        /// <summary>
        /// Set by BrowseDatabaseLocation after it writes a new location, so the view can tell the
        /// user that a restart is needed.
        /// </summary>
        [ObservableProperty]
        bool restartInfoForDbLocation;

        [ObservableProperty]
        string sMTPServer;

        partial void OnSMTPServerChanged(string value)
        {
            _userSettings.SMTPServer = value;
        }

        [ObservableProperty]
        string sMTPServerPort;

        partial void OnSMTPServerPortChanged(string value)
        {
            _userSettings.SMTPServerPort = value;
        }

        [ObservableProperty]
        bool sMTPServerUseSSL;

        partial void OnSMTPServerUseSSLChanged(bool value)
        {
            _userSettings.SMTPServerUseSSL = value;
        }

        [ObservableProperty]
        string sMTPUserName;

        partial void OnSMTPUserNameChanged(string value)
        {
            _userSettings.SMTPUserName = value;
        }

        [ObservableProperty]
        bool useSMTPAuth;

        /// <summary>
        /// Unchecking authentication clears both credentials. Their own change hooks then blank
        /// them in UserSettingsHelper too. Checking it changes nothing; the user types the
        /// credentials afterwards.
        /// </summary>
        partial void OnUseSMTPAuthChanged(bool value)
        {
            if (!value)
            {
                SMTPUserName = string.Empty;
                SMTPUserPass = string.Empty;
            }
        }

        [ObservableProperty]
        string sMTPUserPass;

        partial void OnSMTPUserPassChanged(string value)
        {
            _userSettings.SMTPUserPass = value;
        }

        [ObservableProperty]
        string sMTPEmailFrom;

        partial void OnSMTPEmailFromChanged(string value)
        {
            _userSettings.SMTPEmailFrom = value;
        }

        [ObservableProperty]
        string sMTPDefaultEmailRecipient;

        partial void OnSMTPDefaultEmailRecipientChanged(string value)
        {
            _userSettings.SMTPDefaultEmailRecipient = value;
        }
        [ObservableProperty]
        string testEmailState = "Test message";

        [ObservableProperty]
        bool isTestingEmail;

        private BaseReportField _selectedField;
        /// <summary>
        /// Written by hand instead of with [ObservableProperty], but it does the same job. After
        /// storing the value it re-checks CanRemoveField, so the remove button follows the
        /// selection.
        /// </summary>
        public BaseReportField SelectedField
        {
            get { return _selectedField; }
            set
            {
                SetProperty(ref _selectedField, value);
                RemoveFieldCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Toggling this raises PropertyChanged for AllFields, which makes the list query again
        /// with or without the category filter.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(AllFields))]
        bool showAllFields;

        [ObservableProperty]
        string currentVersion;

        [ObservableProperty]
        string appName;

        [ObservableProperty]
        string appCompany;

        public IEnumerable<BaseReportField> AllFields
        {
            get
            {
                if (!ShowAllFields)
                {
                    // With ShowAllFields off, only fields in the custom category are listed, and
                    // those are the only ones RemoveField accepts. Both branches sort by display
                    // name.
                    return _db.Fields.Where(x => x.FieldCategory == FieldCategories.CUSTOM_CATEGORY).OrderBy(x => x.DisplayName).ToList();
                }

                return _db.Fields.OrderBy(x => x.DisplayName).ToList();
            }
        }

        /// <summary>
        /// unchecked is required because the hex literal is above int.MaxValue. The cast wraps it
        /// to the negative int that COMException.ErrorCode holds, so TestConnection can compare the
        /// two directly.
        /// </summary>
        const int ERROR_LOGON_FAILURE = unchecked((int)0x8007052E);        

        [ObservableProperty]
        bool showMigrateToProgramData;

        /// <summary>
        /// Each assignment below goes through the generated setter. Where the value differs from
        /// the field default, the matching On...Changed hook runs and writes the same value back to
        /// UserSettingsHelper.
        /// </summary>
        public SettingsViewModel(Microsoft.Extensions.Logging.ILogger<SettingsViewModel> logger, SQLiteDbContext dBContext, IDialogFacade dialogFacade, UserSettingsHelper userSettings, LicenseHelper licenseHelper)
        {
            _log = logger;
            _db = dBContext;
            _dialog = dialogFacade;
            _userSettings = userSettings;
            _license = licenseHelper;

            DoNotSaveReportsInDB = _userSettings.NoReportLog;
            SaveReportsWithResults = _userSettings.SaveReportsWithResults;
            // A stored format outside these four leaves all four flags false.
            IsDNCN = _userSettings.DNFormat == DNDisplayFormat.DN_CN;
            IsDNRAW = _userSettings.DNFormat == DNDisplayFormat.DN_RAW;
            IsDNCNCONT = _userSettings.DNFormat == DNDisplayFormat.DN_CN_CONT;
            IsDNDISPLAY = _userSettings.DNFormat == DNDisplayFormat.DN_DISPLAY;

            ShowLDAPNameOnly = _userSettings.ShowLDAPNameOnly;
            useGC = _userSettings.UseGCUniversalGroups;
            ExtraLinesBreaksInTasks = _userSettings.ExtraLinesBreaksInTasks; 

            XLSXDateTimeFormat = _userSettings.XLSXDateTimeFormat;

            SMTPServer = _userSettings.SMTPServer;
            SMTPServerPort = _userSettings.SMTPServerPort;
            SMTPServerUseSSL = _userSettings.SMTPServerUseSSL;
            // Authentication counts as enabled when a user name is stored. It is set before the
            // user name and password are loaded, so even if its hook ran with false it could not
            // wipe the credentials read on the next lines.
            UseSMTPAuth = !string.IsNullOrEmpty(_userSettings.SMTPUserName);
            SMTPUserName = _userSettings.SMTPUserName;
            SMTPUserPass = _userSettings.SMTPUserPass;
            SMTPEmailFrom = _userSettings.SMTPEmailFrom;
            SMTPDefaultEmailRecipient = _userSettings.SMTPDefaultEmailRecipient;

            // App.DbLocation holds a connection string. Removing the "Data Source=" prefix leaves
            // only the file path for display.
            DatabaseLocation = App.DbLocation.Replace("Data Source=", "");

            CurrentVersion = VersionUtils.GetCurrentVersionNumber();
            var info = ADFastReporter.Utils.VersionUtils.GetCurrentVersionInfo();
            if (info != null)
            {
                AppName = info.ProductName;
                AppCompany = $"Copyright {DateTime.Now.Year} {info.CompanyName}. All rights reserved.";
            }


            // The log folder comes from a UserSettings row. With no row it defaults to a logs
            // folder under GetLocalAppDataFolder.
            var spath = _db.UserSettings.FirstOrDefault(x => x.Id == UserSetting.Option.DebugPath);

            if (spath == null)
            {
                DebugPath = Path.Combine(VersionUtils.GetLocalAppDataFolder(), "logs");
            }
            else
            {
                string legacyLocalApp = VersionUtils.GetLegacyLocalAppDataFolder();
                // A stored path under the legacy folder is moved onto the current one; for
                // example, <legacy>\logs becomes <current>\logs. A path anywhere else is kept as
                // stored.
                if (spath.Value.StartsWith(legacyLocalApp, StringComparison.OrdinalIgnoreCase))
                {
                    DebugPath = spath.Value.Replace(legacyLocalApp, VersionUtils.GetLocalAppDataFolder());
                }
                else
                {
                    DebugPath = spath.Value;
                }
            }

            // Show migration button if old AppData database exists
            string oldDbPath = Path.Combine(VersionUtils.GetLegacyLocalAppDataFolder(), "adfastreporter.db");
            ShowMigrateToProgramData = File.Exists(oldDbPath);
        }

        
        /// <summary>
        /// Fetched again from LicenseHelper on each read, and every property below calls it again.
        /// This is why RegisterLicense has to raise PropertyChanged for all of them after a new
        /// license is saved.
        /// </summary>
        public ADFastReporter.Models.LicenseInfo LicenseInfo => _license.GetLicenseInfo();

        /// <summary>
        /// Sorts the days left until LicenseEndDate (negative once past) into bands. With 60 days
        /// left the text is ACTIVE, with 30 days left it is EXPIRING SOON, at 10 days past (-10) it
        /// is RECENTLY EXPIRED, and at 60 days past (-60) it is EXPIRED. Without an end date the
        /// text is N/A.
        /// </summary>
        public string SupportStatusText
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return "N/A";

                double days = (lic.LicenseEndDate - DateTime.Now).TotalDays;
                if (days <= -45) return "EXPIRED";
                if (days <= 0) return "RECENTLY EXPIRED";
                if (days <= 45) return "EXPIRING SOON";
                return "ACTIVE";
            }
        }

        /// <summary>
        /// Uses the same thresholds as SupportStatusText, so the colour matches the text: green,
        /// orange, orange-red or red, and gray when there is no end date.
        /// </summary>
        public System.Windows.Media.Brush SupportStatusBrush
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return System.Windows.Media.Brushes.Gray;

                double days = (lic.LicenseEndDate - DateTime.Now).TotalDays;
                if (days <= -45) return System.Windows.Media.Brushes.Red;
                if (days <= 0) return System.Windows.Media.Brushes.OrangeRed;
                if (days <= 45) return System.Windows.Media.Brushes.Orange;
                return System.Windows.Media.Brushes.Green;
            }
        }

        /// <summary>
        /// Shows only the size of the gap; ExpirationStatus supplies "ago" or "remaining". Ceiling
        /// rounds a partial day up, so 2.3 days left shows 3, and 2.3 days past (-2.3, ceiling -2)
        /// shows 2.
        /// </summary>
        public string DaysToExpiration
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return "0";

                double days = Math.Ceiling((lic.LicenseEndDate - DateTime.Now).TotalDays);
                if (days < 0) return Math.Abs(days).ToString();
                return days.ToString();
            }
        }

        public string ExpirationStatus
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return "";

                return (lic.LicenseEndDate - DateTime.Now).TotalDays < 0 ? "ago" : "remaining";
            }
        }

        /// <summary>
        /// Only Pro licenses with an end date qualify. The three flags together cover every day
        /// count below 46, so the options are hidden only while 46 or more days remain.
        /// </summary>
        public bool ShowRenewalOptions
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return false;
                if (lic.Mode != LicenseInfo.LicenseMode.Pro) return false;
                return IsBeforeExpiration || IsWithin45DaysAfterExpiration || IsAfter45DaysExpiration;
            }
        }

        /// <summary>
        /// True when 0 &lt; days &lt; 46. For example, 45.5 days left gives true and exactly 46
        /// gives false.
        /// </summary>
        public bool IsBeforeExpiration
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return false;
                double days = (lic.LicenseEndDate - DateTime.Now).TotalDays;
                return days > 0 && days < 46;
            }
        }

        /// <summary>
        /// Covers the range (-45, 0]. The moment of expiry counts here, and so does 44.9 days past.
        /// </summary>
        public bool IsWithin45DaysAfterExpiration
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return false;
                double days = (lic.LicenseEndDate - DateTime.Now).TotalDays;
                return days <= 0 && days > -45;
            }
        }

        /// <summary>
        /// Starts at 45 days past. It meets the range above with no gap and no overlap.
        /// </summary>
        public bool IsAfter45DaysExpiration
        {
            get
            {
                var lic = LicenseInfo;
                if (!lic.HaveLicenseEndData) return false;
                return (lic.LicenseEndDate - DateTime.Now).TotalDays <= -45;
            }
        }

        /// <summary>
        /// RegisterLicense raises this after a save with a null sender, so handlers cannot use the
        /// sender.
        /// </summary>
        public event EventHandler<EventArgs> OnRegisterNewLicense;

        [RelayCommand]
        void RenewWithDiscount(string discountPercent)
        {
            var license = LicenseInfo;
            // Builds the renewal query from the current license. Each license value is passed
            // through Uri.EscapeDataString so characters such as & or spaces do not split the
            // query. The discount comes from the command parameter. Shell execute hands the URL to
            // the default browser.
            string url = $"https://store.example/renew.php?" +
                         $"license={Uri.EscapeDataString(license.License)}&" +
                         $"email={Uri.EscapeDataString(license.Email)}&" +
                         $"product=AD%20FastReporter&" +
                         $"order={Uri.EscapeDataString(license.OrderNumber)}&" +
                         $"company={Uri.EscapeDataString(license.Company)}&" +
                         $"enddate={Uri.EscapeDataString(license.LicenseEndDate.ToString("yyyy-MM-dd"))}&" +
                         $"discount={discountPercent}";
            Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
        }

        [RelayCommand]
        void RenewLicense()
        {
            var license = LicenseInfo;
            // Same request as RenewWithDiscount, without the discount parameter.
            string url = $"https://store.example/renew.php?" +
                         $"license={Uri.EscapeDataString(license.License)}&" +
                         $"email={Uri.EscapeDataString(license.Email)}&" +
                         $"product=AD%20FastReporter&" +
                         $"order={Uri.EscapeDataString(license.OrderNumber)}&" +
                         $"company={Uri.EscapeDataString(license.Company)}&" +
                         $"enddate={Uri.EscapeDataString(license.LicenseEndDate.ToString("yyyy-MM-dd"))}";
            Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
        }

        [RelayCommand]
        void RegisterLicense(object owner)
        {
            // owner has to be a Window, because a different non-null object would make the cast
            // throw. Nothing is refreshed unless the dialog returns Save.
            var result = _dialog.ShowRegisterLicenseDialog((System.Windows.Window)owner);
            if (result.DialogResult == DialogResult.Save)
            {
                OnRegisterNewLicense?.Invoke(null, new EventArgs());
                OnPropertyChanged(nameof(LicenseInfo));
                OnPropertyChanged(nameof(IsAfter45DaysExpiration));
                OnPropertyChanged(nameof(IsBeforeExpiration));
                OnPropertyChanged(nameof(IsWithin45DaysAfterExpiration));
                OnPropertyChanged(nameof(ShowRenewalOptions));
                OnPropertyChanged(nameof(ExpirationStatus));
                OnPropertyChanged(nameof(DaysToExpiration));
                OnPropertyChanged(nameof(SupportStatusText));
                OnPropertyChanged(nameof(SupportStatusBrush));
                return;
            }
        }

            /// <summary>
            /// Runs synchronously. It sends the current version, the UserID and whether the license
            /// is Pro, parses the JSON reply into NewVersionInfo and compares version numbers. Any
            /// failure, including a version string that System.Version cannot parse, ends in the
            /// catch and is shown in ForceUpdateCheckResult.
            /// </summary>
            [RelayCommand]
        void ForceCheckForUpdates(object owner)
        {
            ForceUpdateCheckResult = "Checking...";

            try
            {
                string info = VersionUtils.SendRequest(CurrentVersion, UserID, _license.GetLicenseInfo().Mode == LicenseInfo.LicenseMode.Pro);
                var currentVersionInfo = System.Text.Json.JsonSerializer.Deserialize<NewVersionInfo>(info);

                if (currentVersionInfo != null)
                {


                    // Comparing System.Version objects instead of strings orders each part
                    // numerically, so 1.10.0 counts as newer than 1.9.0.
                    var newVersion = new System.Version(currentVersionInfo.Version);
                    var currentVersion = new System.Version(VersionUtils.GetCurrentVersionNumber());

                    if (newVersion > currentVersion)
                    {
                        // Check subscription eligibility: compare build date against license end date
                        DateTime newBuildDate;
                        // BuildDate is expected in yyyyMMdd form. Text that cannot be read falls
                        // back to today, so for an expired Pro license an undated build is treated
                        // as released now and is blocked.
                        if (!DateTime.TryParseExact(currentVersionInfo.BuildDate, "yyyyMMdd",
                                System.Globalization.CultureInfo.InvariantCulture,
                                System.Globalization.DateTimeStyles.None, out newBuildDate))
                        {
                            newBuildDate = DateTime.Today;
                        }

                        bool eligible = true;
                        var license = _license.GetLicenseInfo();
                        // Only Pro licenses with an end date can be blocked, and only for a build
                        // dated after LicenseEndDate. In every other case the update dialog opens.
                        if (license.HaveLicenseEndData
                            && license.Mode == LicenseInfo.LicenseMode.Pro
                            && newBuildDate > license.LicenseEndDate)
                        {
                            eligible = false;
                            ForceUpdateCheckResult =
                                $"Your update subscription expired on {license.LicenseEndDate.ToShortDateString()}. " +
                                $"This version was released after your subscription ended. " +
                                $"Renew your subscription to access this update and receive future updates.";
                        }

                        if (eligible)
                        {
                            ForceUpdateCheckResult = "";
                            _dialog.ShowUpdateDialog(owner as System.Windows.Window, currentVersionInfo);
                        }
                            
                    }
                    else
                    {
                        ForceUpdateCheckResult = "You're up to date!";
                    }

                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Check for updates failed!");
                ForceUpdateCheckResult = $"Error: {ex.Message}";
            }

        }

        [RelayCommand]
        void SetDNFormat(DNDisplayFormat format)
        {
            // Saves the chosen format first, then sets the four radio flags so that only the one
            // matching it is true.
            _userSettings.DNFormat = format;

            IsDNCN = format == DNDisplayFormat.DN_CN;
            IsDNRAW = format == DNDisplayFormat.DN_RAW;
            IsDNCNCONT = format == DNDisplayFormat.DN_CN_CONT;
            IsDNDISPLAY = format == DNDisplayFormat.DN_DISPLAY;
        }

        [RelayCommand]
        void TestEmail(object owner)
        {
            // Builds EmailSettings from the values currently on screen, whether or not they are
            // saved, so the test uses what the user sees. Nothing is sent unless the dialog
            // returns Save and the To address is non-empty.
            var params_email = new ADFastReporter.Models.EmailHelper.EmailSettings();
            params_email.SMTPAddress = SMTPServer;
            // SMTPServerPort must hold an integer here. Empty or non-numeric text shows an error
            // and the dialog does not open.
            if (!int.TryParse(SMTPServerPort, out int port))
            {
                _ = System.Windows.MessageBox.Show("The SMTP server port must be a number.", "Test message failed", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            params_email.Port = port;
            params_email.SSL = SMTPServerUseSSL;
            params_email.Username = SMTPUserName;
            params_email.PasswordCrypted = SMTPUserPass;
            params_email.FromEmail = SMTPEmailFrom;

            var r = _dialog.ShowCustomizeEmailDialog((Window)owner, "Test message", params_email);

            if (r.DialogResult == DialogResult.Save)
            {
                var mailTo = r.EmailTo;
                var mailCC = r.EmailCC;
                var subject = r.EmailSubject;
                var body = r.EmailBody;

                if (!string.IsNullOrEmpty(mailTo))
                {
                    TestEmailState = "Sending...";
                    try
                    {
                        // A false return shows no message, so only success or an exception gives
                        // feedback. The state text goes back to "Test message" after either
                        // outcome.
                        if (EmailHelper.SendEmail(params_email, mailTo, mailCC, subject, body, null, null))
                        {
                            _ = System.Windows.MessageBox.Show("Test message sent successfully. Please check recipient mailbox.", "Test message sent", MessageBoxButton.OK, MessageBoxImage.Information);
                        }

                    }
                    catch (Exception ex)
                    {
                        _ = System.Windows.MessageBox.Show($"Test message sending failed. Check your email settings. {Environment.NewLine}Error: {Environment.NewLine}{ex.Message}", "Test message failed", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    TestEmailState = "Test message";
                }
            }
        }

        /// <summary>
        /// Replaces the whole NLog configuration. Files under DebugPath are named by date and
        /// level, so each day's error events go to one file and its debug events to another.
        /// </summary>
        private void SetupLogging()
        {
            var config = new NLog.Config.LoggingConfiguration();

            // Targets where to log to: files
            var logfile = new NLog.Targets.FileTarget("logfile") 
            { 
                FileName = Path.Combine(DebugPath, "${shortdate}_${level}.txt"),
                Layout = @"${date}|${level:uppercase=true}|${message} ${exception:format=@}|${logger}|${all-event-properties}"
            };

            var msLogfile = new NLog.Targets.FileTarget("msLogfile") 
            { 
                FileName = Path.Combine(DebugPath, "${shortdate}_MS_${level}.txt"),
                Layout = @"${date}|${level:uppercase=true}|${message} ${exception:format=@}|${logger}|${all-event-properties}"
            };

            // Rule order matters here. This rule is final, so loggers named Microsoft.* stop at it
            // and never reach the catch-all rule below, which keeps framework messages in their
            // own _MS_ files.
            config.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, msLogfile, "Microsoft.*", true);
            config.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, logfile, "*");
            LogManager.Configuration = config;
        }

        [RelayCommand]
        void BrowseDebugPath()
        {
            // The picker opens at the current path. On OK the folder is saved and the
            // configuration is rebuilt, so the file targets switch at once; Cancel changes
            // nothing.
            var fbd = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = "Where to store log files",
                UseDescriptionForTitle = true,
                SelectedPath = DebugPath,
                ShowNewFolderButton = true
            };


            using (fbd)
            {
                var result = fbd.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    UpdateDebugPath(fbd.SelectedPath);

                    SetupLogging();
                }
            }
        }

        /// <summary>
        /// Inserts or updates the DebugPath row, then sets the bound property so the view and the
        /// next SetupLogging call use the new folder.
        /// </summary>
        private void UpdateDebugPath(string newPath)
        {
            var s = _db.UserSettings.FirstOrDefault(x => x.Id == UserSetting.Option.DebugPath);

            if (s == null)
            {
                _db.UserSettings.Add(new UserSetting { Id = UserSetting.Option.DebugPath, Value = newPath });
                _db.SaveChanges();
            }
            else
            {
                s.Value = newPath;
                _db.SaveChanges();
            }

            DebugPath = newPath;
        }

        [RelayCommand]
        void AddField(object owner)
        {
            // The Pro-only check runs first, and the command stops before any dialog unless
            // CanContinue is true after OnProVersionOnly. A saved field is added to the table and
            // AllFields is queried again.
            ProOnlyEventArgs ea = new ProOnlyEventArgs { ProOnlyMessage = "Adding custom fields is a Pro version feature." };

            OnProVersionOnly(ea);

            if (!ea.CanContinue)
            {

                return;
            }


            var result = _dialog.ShowNewFieldDialog((Window)owner);

            if (result.DialogResult == DialogResult.Save)
            {
                _db.Fields.Add(result.NewReportField);
                _db.SaveChanges();

                OnPropertyChanged(nameof(AllFields));
            }
        }

        /// <summary>
        /// Only custom fields can be removed, which matches what AllFields lists while
        /// ShowAllFields is off.
        /// </summary>
        bool CanRemoveField()
        {
            return SelectedField != null && SelectedField.FieldCategory == FieldCategories.CUSTOM_CATEGORY;
        }

        [RelayCommand(CanExecute = nameof(CanRemoveField))]
        void RemoveField(object owner)
        {
            ProOnlyEventArgs ea = new ProOnlyEventArgs { ProOnlyMessage = "Adding custom fields is a Pro version feature." };

            OnProVersionOnly(ea);

            if (!ea.CanContinue)
            {

                return;
            }

            // Deletes only after a Yes answer. The entity is fetched again by Id, and if none is
            // found nothing is removed and the list is not refreshed.
            if (SelectedField != null && _dialog.ShowYesNoQuestionDialog((Window)owner, "Delete?", $"Are you sure you want to delete '{SelectedField.DisplayName}'?").DialogResult == DialogResult.Yes)
            {
                var item = _db.Fields.FirstOrDefault(x => x.Id == SelectedField.Id);
                if (item != null)
                {
                    _db.Fields.Remove(item);
                    _db.SaveChanges();

                    OnPropertyChanged(nameof(AllFields));
                }
            }

        }

        [RelayCommand]
        void NewConnection(object owner)
        {
            // Id 0 with false opens the editor for a new connection. EditConnection passes the
            // selected id with false, and DuplicateConnection passes the same id with true. After
            // a Save the local list and MainViewModel's list are both refreshed, the latter
            // fetched from the service provider.
            if (_dialog.ShowEditConnectionDialog(owner as Window, 0, false).DialogResult == DialogResult.Save)
            {
                OnPropertyChanged(nameof(ConnectionList));
                App.ServiceProvider.GetRequiredService<MainViewModel>().RefreshConnectionList();
            }
        }

        [RelayCommand(CanExecute = nameof(HasSelectedConnection))]
        void EditConnection(object owner)
        {
            if (_dialog.ShowEditConnectionDialog(owner as Window, SelectedConnection.Id, false).DialogResult == DialogResult.Save)
            {
                OnPropertyChanged(nameof(ConnectionList));
                App.ServiceProvider.GetRequiredService<MainViewModel>().RefreshConnectionList();
            }
        }

        [RelayCommand(CanExecute = nameof(HasSelectedConnection))]
        void DuplicateConnection(object owner)
        {
            if (_dialog.ShowEditConnectionDialog(owner as Window, SelectedConnection.Id, true).DialogResult == DialogResult.Save)
            {
                OnPropertyChanged(nameof(ConnectionList));
                App.ServiceProvider.GetRequiredService<MainViewModel>().RefreshConnectionList();
            }
        }

        [RelayCommand(CanExecute = nameof(HasSelectedConnection))]
        void DeleteConnection(object owner)
        {
            if (SelectedConnection != null && _dialog.ShowYesNoQuestionDialog(owner as Window, "Delete?", $"Are you sure you want to delete '{SelectedConnection.Name}'?").DialogResult == DialogResult.Yes)
            {
                var item = _db.Connections.FirstOrDefault(x => x.Id == SelectedConnection.Id);
                if (item != null)
                {
                    // The id is captured before removal so it can still name the saved credential
                    // afterwards.
                    int connectionId = item.Id;
                    _db.Connections.Remove(item);
                    _db.SaveChanges();

                    // Remove saved credentials from Windows Credential Manager
                    try
                    {
                        // The credential is a generic entry keyed by the connection id. A failure
                        // here is only logged and does not undo the database delete or stop the
                        // list refresh.
                        AdysTech.CredentialManager.CredentialManager.RemoveCredentials(
                            $"ADFastReporterConnection:{connectionId}",
                            AdysTech.CredentialManager.CredentialType.Generic);
                    }
                    catch (Exception ex)
                    {
                        _log.LogError(ex, "Unable to delete saved credentials.");
                    }

                    OnPropertyChanged(nameof(ConnectionList));
                    App.ServiceProvider.GetRequiredService<MainViewModel>().RefreshConnectionList();
                }
            }

        }

        public static bool TestConnection(string userName, string pass, string domain, out string errors)
        {
            errors = "";

            var potentialDCWithCreds = new DirectoryEntry(String.Format("LDAP://{0}rootDSE",
                        (domain != null && domain.Length > 0) ? domain + "/" : string.Empty), userName, pass, AuthenticationTypes.Secure | AuthenticationTypes.FastBind);
            using (potentialDCWithCreds)
            {
                try
                {
                    var test = potentialDCWithCreds.NativeObject;
                    // connection works                    
                    return true;

                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    if (ex.ErrorCode != ERROR_LOGON_FAILURE)
                    {
                        errors = "Unexpected error occurred: " + ex.Message;
                    }
                    else
                    {
                        errors = "Logon failed. Check your credentials.";
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Copies the database from the legacy folder into GetLocalAppDataFolder, asking before it
        /// overwrites a file there. It then copies the logs, removes userSettings.json from both
        /// folders and restarts the application. The legacy database is copied, not deleted. Any
        /// failure before the restart shows an error box and leaves the application running.
        /// </summary>
        [RelayCommand]
        void MigrateToProgramData()
        {
            try
            {
                string legacyDataDir = VersionUtils.GetLegacyLocalAppDataFolder();
                string newDataDir = VersionUtils.GetLocalAppDataFolder();

                string legacyDbPath = Path.Combine(legacyDataDir, "adfastreporter.db");
                string newDbPath = Path.Combine(newDataDir, "adfastreporter.db");

                if (!File.Exists(legacyDbPath))
                {
                    System.Windows.MessageBox.Show("No database found in the old location.", "Migration", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (File.Exists(newDbPath))
                {
                    var result = System.Windows.MessageBox.Show("A database already exists in ProgramData. Do you want to overwrite it with the one from AppData?", "Migration", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                File.Copy(legacyDbPath, newDbPath, true);

                // Migrate logs folder if it exists
                string legacyLogsDir = Path.Combine(legacyDataDir, "logs");
                if (Directory.Exists(legacyLogsDir))
                {
                    string newLogsDir = Path.Combine(newDataDir, "logs");
                    Directory.CreateDirectory(newLogsDir);
                    // Each log file is copied on its own, so a file that cannot be copied skips
                    // only itself.
                    foreach (var file in Directory.GetFiles(legacyLogsDir))
                    {
                        try
                        {
                            File.Copy(file, Path.Combine(newLogsDir, Path.GetFileName(file)), true);
                        }
                        catch { /* skip locked files */ }
                    }
                }

                // Delete old userSettings.json from AppData to avoid migration confusion
                string legacyUserSettingsPath = Path.Combine(legacyDataDir, "userSettings.json");
                if (File.Exists(legacyUserSettingsPath))
                {
                    // userSettings.json is the file BrowseDatabaseLocation writes with a custom
                    // connection string. A failed delete is ignored.
                    try { File.Delete(legacyUserSettingsPath); } catch { }
                }

                // Also clean up any userSettings.json from ProgramData if it was migrated by a previous failed attempt
                string newUserSettingsPath = Path.Combine(newDataDir, "userSettings.json");
                if (File.Exists(newUserSettingsPath))
                {
                    try { File.Delete(newUserSettingsPath); } catch { }
                }

                System.Windows.MessageBox.Show($"Database successfully moved to ProgramData:\n{newDataDir}\n\nThe application will now restart.", "Migration Complete", MessageBoxButton.OK, MessageBoxImage.Information);

                // A new instance is started from this executable before shutdown, so the
                // application comes back up as soon as this one closes.
                var mainModulePath = Process.GetCurrentProcess().MainModule.FileName;
                Process.Start(mainModulePath);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"Migration failed: {ex.Message}\n\nMake sure the application has write access to ProgramData.", "Migration Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        [RelayCommand]
        void BrowseDatabaseLocation()
        {
            // Configure open folder dialog box
            var fbd = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = "Database location",
                UseDescriptionForTitle = true,
                SelectedPath = DatabaseLocation,
                ShowNewFolderButton = true
            };

            using (fbd)
            {
                var result = fbd.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    DatabaseLocation = fbd.SelectedPath;
                    string connectionString = $"Data Source={Path.Combine(DatabaseLocation, "adfastreporter.db")}";

                    var json = System.Text.Json.JsonSerializer.Serialize(new { ConnectionStrings = new { SqliteConnection = connectionString } });

                    File.WriteAllText(Path.Combine(VersionUtils.GetLocalAppDataFolder(), "userSettings.json"), json);
                    RestartInfoForDbLocation = true;
                }
            }

        }

    }
}
