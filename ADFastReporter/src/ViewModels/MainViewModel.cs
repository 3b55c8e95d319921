/*
 * Main window view model. The constructor migrates the SQLite database, builds the fixed pages
 * from the service provider into ViewModelList, makes Home the ActiveVM and picks a connection to
 * test. Navigation commands all end in SwitchActiveActionsAsync, which finds a page by
 * ViewModelId. Category, form and result tabs are created on demand, with ids taken from their own
 * counters, and announced to the view through OnNewTab and OnRemoveTab. CheckLicense sets
 * currentLicenseMode, which OnProVersionOnly reads to gate Pro features for the child view models
 * and commands. When license data exists, a background thread checks for updates and fills the
 * update and deal banners.
 */
using ADFastReporter.Database;
using ADFastReporter.Dialog;

using ADFastReporter.Models;
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Policy;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ADFastReporter.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Starts as a plain title; CheckLicense rewrites it with the license mode, the current
        /// version and, for Trial or Expired licenses, the end date.
        /// </summary>
        [ObservableProperty]
        public partial string AppTitle { get; set; } = "AD FastReporter by SyveRio.com";
        /// <summary>
        /// Set to true before a page switch or a new tab is built, and set back to false only in
        /// the finally block of SwitchActiveActionsAsync. Each path that sets it therefore ends
        /// with a switch request.
        /// </summary>
        [ObservableProperty]
        public partial bool IsLoading { get; set; } = false;
        /// <summary>
        /// Holds the fixed pages added in the constructor plus the dynamic tabs. Lookups throughout
        /// take the first entry whose ViewModelId matches.
        /// </summary>
        [ObservableProperty]
        public partial ObservableCollection<ViewModelBaseWithId> ViewModelList { get; set; }

        private ViewModelBaseWithId _activeVM;
        /// <summary>
        /// The page the view shows. It is changed through SwitchActiveActionsAsync, which first
        /// stores the previous id in LastUsedViewModelId so that CloseTab can return to it.
        /// </summary>
        public ViewModelBaseWithId ActiveVM
        {
            get => _activeVM;
            set => SetProperty(ref _activeVM, value);
        }

        /// <summary>
        /// Set by TestConnection, which can run on a thread-pool task when started from the
        /// SelectedConnection setter.
        /// </summary>
        [ObservableProperty]
        public partial string ConnectionStatusText { get; set; } = String.Empty;
        [ObservableProperty]
        public partial Brush ConnectionStatusColor { get; set; } = Brushes.Black;
        [ObservableProperty]
        public partial bool IsTestingConnection { get; set; }

        /// <summary>
        /// Each entry is a timestamped line added by AddAppLog.
        /// </summary>
        [ObservableProperty]
        public partial ObservableCollection<string> AppLogs { get; set; }
        [ObservableProperty]
        public partial bool AppLogsHidden { get; set; }
        /// <summary>
        /// HideAppLogs swaps this between the show and hide labels.
        /// </summary>
        [ObservableProperty]
        public partial string HideAppLogsLabel { get; set; } = "▲ Hide Log Panel";

        /// <summary>
        /// Queries the database on each read and eagerly loads the domain controllers, so each get
        /// returns a new list. RefreshConnectionList raises this property's change notification so
        /// bindings read it again.
        /// </summary>
        public List<Connection> ConnectionList
        {
            get
            {
                return _db.Connections.Include(x => x.DomainControllers).ToList();
            }
        }

        private Connection _selectedConnection;
        public Connection SelectedConnection
        {
            get => _selectedConnection;
            set
            {
                // SetProperty's result is not checked. Assigning the same value, or null, still
                // starts a new test.
                SetProperty(ref _selectedConnection, value);
                // The test runs on a thread-pool task so the setter returns at once. The status
                // properties are then written from that task.
                Task.Run(() => { TestConnection(); return; });
            }
        }

        [ObservableProperty]
        public partial string UpdateVersion { get; set; }
        [ObservableProperty]
        public partial string UpdateChangelog { get; set; }
        [ObservableProperty]
        public partial bool UpdateAvailable { get; set; } = false;
        [ObservableProperty]
        public partial bool CanInstall { get; set; } = true;
        [ObservableProperty]
        public partial bool IsInstalling { get; set; } = false;
        [ObservableProperty]
        public partial int Progress { get; set; } = 0;
        [ObservableProperty]
        public partial Visibility SpecialDealVisibility { get; set; } = Visibility.Collapsed;
        [ObservableProperty]
        public partial string SpecialDealMessage { get; set; }
        [ObservableProperty]
        public partial string SpecialDealUrlText { get; set; }
        /// <summary>
        /// A plain property with no change notification. GoToSpecialDeal reads it, and CheckLicense
        /// or the update check set it.
        /// </summary>
        public string SpecialDealURL { get; set; }
        [ObservableProperty]
        public partial string UpdateBuildDate { get; set; }
        [ObservableProperty]
        public partial string UpdateErrorMsg { get; set; }
        /// <summary>
        /// True when there is no license data or the license has expired. CheckLicense sets it.
        /// </summary>
        [ObservableProperty]
        public partial bool NoLicenseData { get; set; }
        /// <summary>
        /// Holds either the expiry date text from CheckLicense or the "Failed!" text from a
        /// registration attempt.
        /// </summary>
        [ObservableProperty]
        public partial string ExpiredMessage { get; set; }
        /// <summary>
        /// A change here re-evaluates RegisterLicenseCommand, whose CanExecute is HaveLiceseKeys.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RegisterLicenseCommand))]
        public partial string LicenseKey { get; set; }
        /// <summary>
        /// This and the three strings below form the renewal banner that CheckLicenseExpiry fills.
        /// </summary>
        [ObservableProperty]
        public partial bool LicenseExpiryVisible { get; set; } = false;
        [ObservableProperty]
        public partial string LicenseExpiryMessage { get; set; } = string.Empty;
        [ObservableProperty]
        public partial string LicenseExpiryDetail { get; set; } = string.Empty;
        [ObservableProperty]
        public partial string LicenseRenewalActionText { get; set; } = string.Empty;

        /// <summary>
        /// Set by CheckLicense only when license data exists. Until then it keeps the enum's
        /// default value, which OnProVersionOnly and the update request both read.
        /// </summary>
        private LicenseInfo.LicenseMode currentLicenseMode;

        /// <summary>
        /// The first read finds no stored row, so it creates a GUID in "N" format (32 hex digits,
        /// no hyphens), saves it and returns it. Later reads return the stored value, so the id
        /// stays the same across runs.
        /// </summary>
        private string UserID
        {
            get
            {
                UserSetting us = _db.UserSettings.FirstOrDefault(x => x.Id == UserSetting.Option.UserID);
                if (us == null)
                {
                    string userID = Guid.NewGuid().ToString("N");
                    _db.UserSettings.Add(new UserSetting { Id = UserSetting.Option.UserID, Value = userID });
                    _db.SaveChanges();
                    return userID;
                }
                else
                {
                    return us.Value;
                }
            }
        }

        /// <summary>
        /// Used as the CanExecute of RegisterLicenseCommand: an empty or null key disables
        /// registering.
        /// </summary>
        private bool HaveLiceseKeys()
        {
            return !string.IsNullOrEmpty(LicenseKey);
        }

        /// <summary>
        /// The view handles these events to add and remove tab buttons. CreateNewTabButton and
        /// CloseTab raise them with a null sender; TriggerNewTabEvent passes this.
        /// </summary>
        public event EventHandler<NewTabEventArgs> OnNewTab;
        public event EventHandler<RemoveTabEventArgs> OnRemoveTab;
        public event EventHandler OnConnectionManagerOpen;
        public event EventHandler OnExploreAllOpen;
        public event EventHandler OnOpenHomeFromBackend;

        /// <summary>
        /// The constructor replaces this value. CheckForUpdatesStartup parses it with
        /// System.Version, so it must be a dotted numeric string.
        /// </summary>
        private string CurrentVersion = "0.0.0.0";
        private string AppName = "AD FastReporter";
        /// <summary>
        /// Opened in the default browser by UpgradeToProCommand.
        /// </summary>
        private const string UpgradeToProURL = "https://product-site.example/index.html?utm_source=ad-fastreporter-2023&utm_medium=pro_only_dialog&utm_campaign=app_link";
        [ObservableProperty]
        public partial string TrialSignUpURL { get; set; } = "https://product-site.example/trial.html?utm_source=ad-fastreporter-2023&utm_medium=pro_only_dialog&utm_campaign=app_link";

        [ObservableProperty]
        public partial string ProVersionOnlyMessage { get; set; }
        [ObservableProperty]
        public partial bool ProVersionOnly { get; set; } = false;
        /// <summary>
        /// Filled once, at the end of the constructor, by SetupFreeVSProList.
        /// </summary>
        [ObservableProperty]
        public partial List<FreeVsProFeature> FreeVSProList { get; set; }

        private readonly SQLiteDbContext _db;
        private readonly IDialogFacade _dialog;
        private readonly ILogger<MainViewModel> _log;
        private readonly LicenseHelper _license;
        private readonly UserSettingsHelper _settings;
        /// <summary>
        /// Counters for dynamic tab ids. Each is incremented before use, so the first category tab
        /// gets 101, the first result tab 10001 and the first form tab 100001.
        /// </summary>
        private int reportCategoryViewModelId = 100;
        private int reportViewViewModelId = 10000;
        private int reportFormViewModelId = 100000;

        /// <summary>
        /// Ids of the fixed pages, copied from each page's own ViewModelId in the constructor. This
        /// also overwrites the initial 5 of ReportsListViewModelId.
        /// </summary>
        private int HomeViewModelId;
        private int ReportsListViewModelId = 5;
        /// <summary>
        /// Stays 0 until OpenHistory creates the history page and stores its id.
        /// </summary>
        private int HistoryViewModelId;
        private int TasksViewModelId;
        private int ChartsViewModelId;
        /// <summary>
        /// -1 until the first switch. CloseTab and RemoveReportCategoryFromActiveList fall back to
        /// id 1 while it is not positive.
        /// </summary>
        private int LastUsedViewModelId = -1;
        private int SettingsViewModelId;
        private int NIS2ViewModelId;

        /// <summary>
        /// The order of the steps matters. Migration runs first because the connection list,
        /// settings and UserID read tables it creates. CheckLicense runs before CheckForUpdates so
        /// that currentLicenseMode is set when the update request reads it.
        /// </summary>
        public MainViewModel(ILogger<MainViewModel> logger, SQLiteDbContext dBContext, LicenseHelper licenseHelper, IDialogFacade dialogFacade, UserSettingsHelper settings)
        {
            CurrentVersion = VersionUtils.GetCurrentVersionNumber();
            _log = logger;
            _db = dBContext;
            _license = licenseHelper;
            _dialog = dialogFacade;
            _settings = settings;

            _log.LogDebug("Starting " + AppName + " " + CurrentVersion);
            _log.LogDebug("Prepare to migrate DB...");
            _log.LogDebug("DB connection string:" + _db.Database.GetDbConnection().ConnectionString);
            try
            {
                // A migration failure is logged and rethrown, so the view model is not constructed
                // when the schema cannot be brought up to date.
                _db?.Database.Migrate();
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "DB migration failed!");
                throw;
            }

            _log.LogDebug("Migrate DB done!");

            AppLogs = new ObservableCollection<string>();

            ViewModelList = new ObservableCollection<ViewModelBaseWithId>();

            // Each fixed page comes from the service provider and is wired to the shared Pro gate
            // and its own events. The order of the adds sets the order of ViewModelList.
            HomeViewModel homeVM = App.ServiceProvider.GetRequiredService<HomeViewModel>();
            HomeViewModelId = homeVM.ViewModelId;
            homeVM.ProVersionOnly += OnProVersionOnly;
            homeVM.OnOpenNewReportForm += HomeVM_OnOpenNewReportForm;
            homeVM.OnExploreAllReportForms += HomeVM_OnExploreAllReportForms;
            ViewModelList.Add(homeVM);

            SettingsViewModel settingsVM = App.ServiceProvider.GetRequiredService<SettingsViewModel>();
            SettingsViewModelId = settingsVM.ViewModelId;
            ViewModelList.Add(settingsVM);
            settingsVM.OnRegisterNewLicense += SettingsVM_OnRegisterNewLicense;
            settingsVM.ProVersionOnly += OnProVersionOnly;

            ReportsListViewModel reportsListVM = App.ServiceProvider.GetRequiredService<ReportsListViewModel>();
            ReportsListViewModelId = reportsListVM.ViewModelId;
            reportsListVM.OnReportGenerated += CategoryVM_OnReportGenerated;
            reportsListVM.ProVersionOnly += OnProVersionOnly;
            reportsListVM.OnAddNewReportForm += CategoryVM_OnAddNewReportForm;
            ViewModelList.Add(reportsListVM);

            TasksViewModel taskVM = App.ServiceProvider.GetRequiredService<TasksViewModel>();
            TasksViewModelId = taskVM.ViewModelId;
            taskVM.ProVersionOnly += OnProVersionOnly;
            ViewModelList.Add(taskVM);

            ChartsViewModel chartsVM = App.ServiceProvider.GetRequiredService<ChartsViewModel>();
            ChartsViewModelId = chartsVM.ViewModelId;
            chartsVM.ProVersionOnly += OnProVersionOnly;
            ViewModelList.Add(chartsVM);

            // Because NIS2 is added here, OpenNIS2Compliance normally finds the existing page and
            // only switches to it.
            NIS2ComplianceViewModel nis2VM = App.ServiceProvider.GetRequiredService<NIS2ComplianceViewModel>();
            NIS2ViewModelId = nis2VM.ViewModelId;
            nis2VM.ProVersionOnly += OnProVersionOnly;
            ViewModelList.Add(nis2VM);

            // Prefers the connection flagged as default, then the first one. Each assignment goes
            // through the setter and starts a test. With no default, the first assignment stores
            // null (the test reports "Please select a connection") and the second stores the first
            // connection.
            SelectedConnection = ConnectionList.FirstOrDefault(x => x.UseAsDefault);
            if (SelectedConnection == null)
            {
                SelectedConnection = ConnectionList.FirstOrDefault();
            }

            // Shows Home at startup. No switch is needed because ActiveVM is set directly.
            ActiveVM = ViewModelList.FirstOrDefault(x => x.ViewModelId == HomeViewModelId);

            AddAppLog("Ready");
            // CheckLicense returns false only when there is no license data. In that case no
            // update check starts.
            if (CheckLicense())
            {
                CheckForUpdates();
            }

            FreeVSProList = SetupFreeVSProList();
        }

        /// <summary>
        /// Returns the stored count of dismissed renewal reminders.
        /// </summary>
        public int GetDismissCount()
        {
            return _settings.LicenseDismissCount;
        }

        /// <summary>
        /// Shows the renewal banner only for Pro licenses that have an end date. A previous
        /// dismissal hides it for a window that grows with the dismiss count: 1 gives 2 days, 2
        /// gives 5, 3 gives 15, and 4 or more (or 0 with a stored time) gives 30. For example,
        /// after the second dismissal the banner stays hidden until 5 days after the last one.
        /// </summary>
        private void CheckLicenseExpiry()
        {
            LicenseExpiryVisible = false;

            LicenseInfo li = _license.GetLicenseInfo();
            if (!li.HaveLicenseEndData || li.Mode != LicenseInfo.LicenseMode.Pro)
            {
                LicenseExpiryVisible = false;
                return;
            }

            DateTime lastDismissedTime = _settings.LastLicenseReminderDismissed;
            // DateTime.MinValue means the reminder was never dismissed, so the suppression check
            // is skipped.
            if (lastDismissedTime > DateTime.MinValue)
            {
                int dismissCount = _settings.LicenseDismissCount;
                int suppressDays;

                if (dismissCount == 1)
                {
                    suppressDays = 2;
                }
                else if (dismissCount == 2)
                {
                    suppressDays = 5;
                }
                else if (dismissCount == 3)
                {
                    suppressDays = 15;
                }
                else
                {
                    suppressDays = 30;
                }

                if (lastDismissedTime.AddDays(suppressDays) > DateTime.Now)
                {
                    LicenseExpiryVisible = false;
                    _log.LogDebug($"License expiry notification suppressed. Last dismissed: {lastDismissedTime}, Days to suppress: {suppressDays}");
                    return;
                }
            }

            // More than 45 days left sets no message, so the banner stays hidden. For example,
            // 19.3 days left is within 45, so the 50% offer shows "expires in 20 days" after
            // Math.Ceiling.
            double daysToExpire = (li.LicenseEndDate - DateTime.Now).TotalDays;

            // 45 or more days past the end date: plain renewal message with no discount.
            if (daysToExpire <= -45)
            {
                LicenseExpiryMessage = "Your support & updates period has expired";
                LicenseExpiryDetail = "Renew your license to get the latest features, security updates, and technical support.";
                LicenseRenewalActionText = "Renew Now";
                LicenseExpiryVisible = true;
            }
            else if (daysToExpire <= 0)
            {
                LicenseExpiryMessage = "Limited time offer: 30% renewal discount";
                LicenseExpiryDetail = "Your support & updates period expired, but you can still renew with a 30% discount for the next " + Math.Ceiling(Math.Abs(daysToExpire - 45)).ToString() + " days!";
                LicenseRenewalActionText = "Save 30%";
                LicenseExpiryVisible = true;
            }
            else if (daysToExpire <= 45)
            {
                LicenseExpiryMessage = "Special offer: 50% renewal discount";
                LicenseExpiryDetail = "Your support & updates period expires in " + Math.Ceiling(daysToExpire).ToString() + " days. Renew now to save 50%!";
                LicenseRenewalActionText = "Save 50%";
                LicenseExpiryVisible = true;
            }
        }

        /// <summary>
        /// Builds the renewal link from the escaped license fields and opens it through the shell,
        /// so the default browser handles it. The discount parameter uses the same ranges as the
        /// banner: more than 0 and up to 45 days left gives 50; more than 45 days past the end, up
        /// to the end date itself, gives 30; anything else adds nothing.
        /// </summary>
        [RelayCommand]
        private void RenewLicense()
        {
            LicenseInfo li = _license.GetLicenseInfo();

            string discountParam = "";
            TimeSpan daysToExpire = li.LicenseEndDate - DateTime.Now;
            if (daysToExpire.TotalDays > 0 && daysToExpire.TotalDays <= 45)
            {
                discountParam = "&discount=50";
            }
            else if (daysToExpire.TotalDays <= 0 && daysToExpire.TotalDays > -45)
            {
                discountParam = "&discount=30";
            }

            string renewalUrl = $"https://vendor-site.example/renew.php?" +
                               $"license={Uri.EscapeDataString(li.License)}&" +
                               $"email={Uri.EscapeDataString(li.Email)}&" +
                               $"product={Uri.EscapeDataString("AD FastReporter")}&" +
                               $"order={Uri.EscapeDataString(li.OrderNumber)}&" +
                               $"company={Uri.EscapeDataString(li.Company)}&" +
                               $"enddate={Uri.EscapeDataString(li.LicenseEndDate.ToString("yyyy-MM-dd"))}" +
                               $"{discountParam}";

            ProcessStartInfo ps = new ProcessStartInfo
            {
                FileName = renewalUrl,
                UseShellExecute = true
            };
            Process.Start(ps);
        }

        /// <summary>
        /// Increments and stores the dismiss count and records the current time; CheckLicenseExpiry
        /// reads both to work out the suppression window. The local days value follows the same
        /// table but is only logged. For example, the third dismissal stores 3 and logs 15 days.
        /// </summary>
        [RelayCommand]
        private void DismissLicenseExpiry()
        {
            int dismissCount = _settings.LicenseDismissCount;
            dismissCount++;  
            
            int days;
            if (dismissCount == 1)
            {
                days = 2;
            }
            else if (dismissCount == 2)
            {
                days = 5;
            }
            else if (dismissCount == 3)
            {
                days = 15;
            }
            else
            {
                days = 30;
            }

            _settings.LastLicenseReminderDismissed = DateTime.Now;
            _settings.LicenseDismissCount = dismissCount;
            LicenseExpiryVisible = false;

            _log.LogInformation($"License expiry notification dismissed for {days} days (dismissal #{dismissCount})");
        }

        /// <summary>
        /// Switches to Settings, selects tab index 5 on the settings page and raises
        /// OnConnectionManagerOpen. SwitchActiveActionsAsync is not awaited, so the tab index is
        /// set before the page switch may have finished.
        /// </summary>
        [RelayCommand]
        private async void OpenLicenseSettings()
        {
            OpenSettings();

            SettingsViewModel settingsVM = ViewModelList.FirstOrDefault(x => x.ViewModelId == SettingsViewModelId) as SettingsViewModel;
            if (settingsVM != null)
            {
                settingsVM.SelectedTabIndex = 5;
            }

            OnConnectionManagerOpen?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Runs the Pro gate first. If the gate allows it, the existing NIS2 page is reused; if it
        /// is not in the list, a new one is created, wired and added before the switch.
        /// </summary>
        [RelayCommand]
        private async void OpenNIS2Compliance()
        {
            ProOnlyEventArgs e = new()
            {
                ProOnlyMessage = "NIS2 compliance features are available in the Pro version."
            };
            OnProVersionOnly(null, e);
            if (e.CanContinue)
            {
                var existingNIS2 = ViewModelList.FirstOrDefault(x => x.ViewModelId == NIS2ViewModelId);
                if (existingNIS2 != null)
                {
                    SwitchActiveActionsAsync(NIS2ViewModelId);
                }
                else
                {
                    IsLoading = true;
                    await Task.Delay(50);
                    NIS2ComplianceViewModel nis2VM = App.ServiceProvider.GetRequiredService<NIS2ComplianceViewModel>();
                    NIS2ViewModelId = nis2VM.ViewModelId;
                    nis2VM.ProVersionOnly += OnProVersionOnly;
                    ViewModelList.Add(nis2VM);
                    SwitchActiveActionsAsync(NIS2ViewModelId);
                }
            }
        }

        /// <summary>
        /// Opens a new category tab for reportType with the given form preselected.
        /// </summary>
        public void OpenSpecificReport(int reportFormId, ReportFields.ReportTypes reportType)
        {
            try
            {
                _log.LogInformation($"Opening specific report: ID={reportFormId}, Type={reportType}");
                OpenReportCategoryAsync(reportType, reportFormId);
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Error opening specific report: ID={reportFormId}");
                throw;
            }
        }

        /// <summary>
        /// Lets outside code raise OnNewTab with this view model as the sender.
        /// </summary>
        public void TriggerNewTabEvent(NewTabEventArgs args)
        {
            OnNewTab?.Invoke(this, args);
        }

        /// <summary>
        /// Goes through the generated command and its CanExecute instead of calling the private
        /// method directly.
        /// </summary>
        public void SwitchActiveActionsAsyncPublic(int viewModelId)
        {
            if (SwitchActiveActionsAsyncCommand.CanExecute(viewModelId))
            {
                SwitchActiveActionsAsyncCommand.Execute(viewModelId);
            }
        }

        /// <summary>
        /// Opens the saved form in a category tab, then closes the form tab identified by
        /// CloseViewModelId.
        /// </summary>
        private void ReportFormVM_OnViewNewReportForm(object sender, ViewReportFormEventArgs e)
        {
            OpenReportCategoryAsync(e.ReportType, e.ReportFormId, e.CloseViewModelId);
        }

        /// <summary>
        /// Cancelling a form closes its tab through the same path as the close-tab button.
        /// </summary>
        private void ReportFormVM_OnCancelReportForm(object sender, RemoveTabEventArgs e)
        {
            CloseTab(e.ActionViewModelId);
        }

        [RelayCommand]
        private void CloseUpdate()
        {
            UpdateAvailable = false;
        }

        /// <summary>
        /// Disables the install button, then downloads the installer named
        /// "ADFastReporter_&lt;UpdateVersion&gt;.exe" into the temp folder. The temp path is also
        /// passed as the user state so the completion handler knows which file to run. Progress and
        /// completion arrive through the WebClient events.
        /// </summary>
        [RelayCommand]
        private void InstallUpdate()
        {
            CanInstall = false;
            IsInstalling = true;
            string downloadLinkUrl = "ADFastReporter_" + UpdateVersion + ".exe";
            Uri downloadLink = new Uri("https://www.product-site.example/download/" + downloadLinkUrl);
            string tempPath = Path.Combine(Path.GetTempPath(), downloadLinkUrl);
            WebClient wc = new WebClient();
            wc.DownloadProgressChanged += OnDownloadProgressChanged;
            wc.DownloadFileCompleted += OnDownloadComplete;
            wc.DownloadFileAsync(downloadLink, tempPath, tempPath);
        }

        private void OnDownloadComplete(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            WebClient wc = (WebClient)sender;
            // Detaches both handlers from the finished WebClient.
            wc.DownloadProgressChanged -= OnDownloadProgressChanged;
            wc.DownloadFileCompleted -= OnDownloadComplete;
            // A failed download is logged and the buttons are re-enabled so the user can try
            // again.
            if (e.Error != null)
            {
                _log.LogError(e.Error, "Update download failed!");
                IsInstalling = false;
                CanInstall = true;
                return;
            }
            // A cancelled download exits the application with code 1.
            if (e.Cancelled)
            {
                Application.Current.Shutdown(1);
                return;
            }
            // Starts the downloaded file with the argument /S and no window, then exits the
            // application so the installer can run.
            ProcessStartInfo processStartInfo = new ProcessStartInfo((string)e.UserState, "/S")
            {
                CreateNoWindow = true
            };
            System.Diagnostics.Process.Start(processStartInfo);
            Application.Current.Shutdown(1);
        }

        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // WebClient reports a percentage from 0 to 100.
            Progress = e.ProgressPercentage;
        }

        /// <summary>
        /// Checks for updates when the setting is missing or parses as true; Boolean.Parse ignores
        /// case. A stored value that is neither true nor false makes Boolean.Parse throw here. The
        /// check runs on a background thread so startup does not wait on the network.
        /// </summary>
        private void CheckForUpdates()
        {
            UserSetting us = _db.UserSettings.FirstOrDefault(x => x.Id == UserSetting.Option.AutoCheckForUpdates);
            if (us == null || Boolean.Parse(us.Value))
            {
                new Thread(CheckForUpdatesStartup)
                { IsBackground = true }.Start();
            }
        }

        private void CheckForUpdatesStartup()
        {
            NewVersionInfo newVersion = GetVersionUpdates();
            if (newVersion != null)
            {
                Thread.Sleep(3000);

                Version serverVersion = new Version(newVersion.Version);
                Version currentVersion = new Version(CurrentVersion);

                if (serverVersion > currentVersion)
                {
                    UpdateVersion = newVersion.Version;

                    // The build date must be exactly eight digits in yyyyMMdd form; it is then
                    // shown in the local short date format.
                    DateTime buildDateTime = DateTime.ParseExact(newVersion.BuildDate, "yyyyMMdd", CultureInfo.InvariantCulture);
                    UpdateBuildDate = buildDateTime.ToShortDateString();

                    // Turns the changelog entries into dash-prefixed lines. For example, ["A","B"]
                    // becomes "- A", a newline, then "- B".
                    UpdateChangelog = "- " + string.Join(Environment.NewLine + "- ", newVersion.Changelog);
                    UpdateAvailable = true;

                    LicenseInfo li = _license.GetLicenseInfo();
                    // A Pro license whose end date is before this build's date may not install it.
                    // The install button stays disabled and the subscription message is shown.
                    if (li.HaveLicenseEndData && li.Mode == LicenseInfo.LicenseMode.Pro && buildDateTime > li.LicenseEndDate)
                    {
                        CanInstall = false;
                        UpdateErrorMsg = "Your update subscription expired on " + li.LicenseEndDate.ToShortDateString() + ". This version was released after your subscription ended. Renew your subscription to access this update and receive future updates.";
                    }
                }

                // Only non-empty deal fields overwrite the current values. The banner is shown
                // whenever the server reports a deal.
                if (newVersion.HaveSpecialDeal)
                {
                    if (!string.IsNullOrEmpty(newVersion.SpecialDealMessage))
                    {
                        SpecialDealMessage = newVersion.SpecialDealMessage;
                    }
                    if (!string.IsNullOrEmpty(newVersion.SpecialDealUrlText))
                    {
                        SpecialDealUrlText = newVersion.SpecialDealUrlText;
                    }
                    if (!string.IsNullOrEmpty(newVersion.SpecialDealURL))
                    {
                        SpecialDealURL = newVersion.SpecialDealURL;
                    }
                    SpecialDealVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Sends the current version, UserID and whether the mode is Pro, then parses the JSON
        /// reply. Any exception, from the request or from the parsing, is logged and turns into
        /// null, which CheckForUpdatesStartup treats as no answer.
        /// </summary>
        private NewVersionInfo GetVersionUpdates()
        {
            NewVersionInfo newVersion = null;
            try
            {
                newVersion = JsonSerializer.Deserialize<NewVersionInfo>(VersionUtils.SendRequest(CurrentVersion, UserID, (currentLicenseMode == LicenseInfo.LicenseMode.Pro)));
            }
            catch (Exception e)
            {
                _log.LogError(e, "Check for updates failed!");
            }
            return newVersion;
        }

        /// <summary>
        /// A license registered on the settings page refreshes the title, banners and mode.
        /// </summary>
        private void SettingsVM_OnRegisterNewLicense(object sender, EventArgs e)
        {
            CheckLicense();
        }

        /// <summary>
        /// Hides the deal banner first, so only the Free branch or a later update check can show it
        /// again. Without license data it sets NoLicenseData and returns false, leaving
        /// currentLicenseMode as it was. Trial and Expired licenses show their end date in the
        /// title; Expired also sets NoLicenseData and the expiry message. Free and Pro licenses get
        /// the renewal banner check, and Free also gets the trial banner.
        /// </summary>
        private bool CheckLicense()
        {
            SpecialDealVisibility = Visibility.Collapsed;

            _log.LogDebug("CheckLicense");
            LicenseInfo licenseInfo = _license.GetLicenseInfo();
            if (!licenseInfo.HaveLicenseData)
            {
                NoLicenseData = true;
                return false;
            }

            currentLicenseMode = licenseInfo.Mode;
            _log.LogDebug("currentLicenseMode = " + currentLicenseMode.ToString());
            _log.LogDebug("License = " + (string.IsNullOrEmpty(licenseInfo.License) ? "<none>" : "<set>"));

            if (licenseInfo.Mode == LicenseInfo.LicenseMode.Trial || licenseInfo.Mode == LicenseInfo.LicenseMode.Expired)
            {
                // Only Trial and Expired titles include the end date.
                AppTitle = AppName + " " + licenseInfo.Mode.ToString() + " (Expires: " + licenseInfo.LicenseEndDate.ToShortDateString() + ") " + CurrentVersion + " by SyveRio.com";

                if (licenseInfo.Mode == LicenseInfo.LicenseMode.Expired)
                {
                    NoLicenseData = true;
                    ExpiredMessage = "Your current license has expired on " + licenseInfo.LicenseEndDate.ToShortDateString();
                }
                else
                {
                    NoLicenseData = false;
                }
            }
            else
            {
                if (licenseInfo.Mode == LicenseInfo.LicenseMode.Free)
                {
                    SpecialDealVisibility = Visibility.Visible;
                    SpecialDealMessage = "Try Pro features - ";
                    SpecialDealUrlText = "Request a Trial key";
                    SpecialDealURL = "https://product-site.example/trial.html?utm_source=ad_fs_2023_app&utm_medium=banner_in_app&utm_campaign=banner_promo";
                }
                NoLicenseData = false;

                // CheckLicenseExpiry itself returns early unless the mode is Pro, so for Free it
                // only clears the banner.
                CheckLicenseExpiry();

                AppTitle = AppName + " " + licenseInfo.Mode.ToString() + " " + CurrentVersion + " by SyveRio.com";
            }

            return true;
        }

        /// <summary>
        /// Does nothing when no deal link is set.
        /// </summary>
        [RelayCommand]
        private void GoToSpecialDeal()
        {
            if (!string.IsNullOrEmpty(SpecialDealURL))
            {
                string url = SpecialDealURL;
                ProcessStartInfo ps = new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                };
                Process.Start(ps);
            }
        }

        [RelayCommand]
        private void GetTrialLicense()
        {
            string url = TrialSignUpURL;
            ProcessStartInfo ps = new ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            };
            Process.Start(ps);
        }

        /// <summary>
        /// On failure, shows "Failed!" followed by the helper's message when there is one.
        /// CheckLicense runs in both cases so the title and mode reflect the result.
        /// </summary>
        [RelayCommand]
        private void RegisterFree()
        {
            LicenseHelper.RegisterResult res = _license.RegisterFree();
            if (!res.Ok)
            {
                ExpiredMessage = "Failed!" + (!string.IsNullOrEmpty(res.Message) ? (" " + res.Message) : "");
            }
            CheckLicense();
        }

        /// <summary>
        /// Can run only when LicenseKey is not empty; the result handling matches RegisterFree.
        /// </summary>
        [RelayCommand(CanExecute = (nameof(HaveLiceseKeys)))]
        private void RegisterLicense()
        {
            LicenseHelper.RegisterResult res = _license.RegisterLicense(LicenseKey);
            if (!res.Ok)
            {
                ExpiredMessage = "Failed!" + (!string.IsNullOrEmpty(res.Message) ? (" " + res.Message) : "");
            }
            CheckLicense();
        }

        /// <summary>
        /// The shared Pro gate, called by the child view models' events and by the commands here.
        /// Pro and Trial always continue. Any other mode continues only when the caller set
        /// CheckIsFreeVersion; the caller is then told IsFreeVersion. Otherwise the call is refused
        /// and the Pro-only dialog opens with the caller's message. The message is cleared first so
        /// a permitted call leaves it empty.
        /// </summary>
        private void OnProVersionOnly(object sender, ProOnlyEventArgs e)
        {
            ProVersionOnlyMessage = string.Empty;
            if (currentLicenseMode == LicenseInfo.LicenseMode.Pro || currentLicenseMode == LicenseInfo.LicenseMode.Trial)
            {
                _log.LogDebug("Is Pro/Trial");
                e.CanContinue = true;
                return;
            }
            _log.LogDebug("Is Free");
            if (e.CheckIsFreeVersion)
            {
                e.IsFreeVersion = true;
                e.CanContinue = true;
            }
            else
            {
                e.CanContinue = false;
                ProVersionOnlyMessage = e.ProOnlyMessage;
                ProVersionOnly = true;
            }
        }

        /// <summary>
        /// Builds the rows of the Free-versus-Pro comparison table. Each row has feature text and
        /// an image path for each edition.
        /// </summary>
        private List<FreeVsProFeature> SetupFreeVSProList()
        {
            return new()
            {
                new()
                {
                    // The first row has no feature text and uses the edition images as column
                    // headers.
                    Feature = "",
                    Free = "Images/free.png",
                    Pro = "Images/pro.png"
                },
                new()
                {
                    Feature = "Generate 200+ reports",
                    Free = "Images/yes.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "8 report categories",
                    Free = "Images/yes.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Customize reports with 370 fields",
                    Free = "Images/yes.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Multiple domain connections",
                    Free = "Images/yes.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Export to files (CSV, XLSX, HTML)",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Report storage",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Priority customer support",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Create custom report filters",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Guaranteed updates and bug fixes",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Automated reporting",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Generate and export charts",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Customize HTML export forms",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Additional fields to generate more in-depth reports",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                },
                new()
                {
                    Feature = "Additional built-in report forms to generate advanced reports",
                    Free = "Images/no.png",
                    Pro = "Images/yes.png"
                }
            };
        }

        /// <summary>
        /// Hides the Pro-only dialog.
        /// </summary>
        [RelayCommand]
        private void CloseProVersionOnly()
        {
            ProVersionOnly = false;
        }

        /// <summary>
        /// Opens the upgrade page through the shell.
        /// </summary>
        [RelayCommand]
        private void UpgradeToPro()
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = UpgradeToProURL,
                UseShellExecute = true
            });
        }

        /// <summary>
        /// The command parameter must be the owner Window. Saving the dialog re-checks the license
        /// and closes the Pro-only dialog.
        /// </summary>
        [RelayCommand]
        private void RegisterNewLicense(object owner)
        {
            var dialogResult = _dialog.ShowRegisterLicenseDialog((Window)owner);
            if (dialogResult.DialogResult == DialogResult.Save)
            {
                CheckLicense();
                ProVersionOnly = false;
            }
        }

        /// <summary>
        /// Shows the reports list and tells the view that the full list was opened.
        /// </summary>
        private void HomeVM_OnExploreAllReportForms(object sender, EventArgs e)
        {
            SwitchActiveActionsAsync(ReportsListViewModelId);
            OnExploreAllOpen?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Opens a category tab for the chosen form.
        /// </summary>
        private void HomeVM_OnOpenNewReportForm(object sender, NewReportFormEventArgs e)
        {
            OpenReportCategoryAsync(e.ReportType, e.Id);
        }

        [RelayCommand]
        private void OpenHome()
        {
            SwitchActiveActionsAsync(HomeViewModelId);
        }

        [RelayCommand]
        private void OpenReportsList()
        {
            SwitchActiveActionsAsync(ReportsListViewModelId);
        }

        /// <summary>
        /// Runs the Pro gate first. The first open creates the history page, wires its report
        /// results into new result tabs and stores its id; later opens switch to the stored page.
        /// </summary>
        [RelayCommand]
        private async void OpenHistory()
        {
            ProOnlyEventArgs e = new()
            {
                ProOnlyMessage = "Report history is not available in the Free version."
            };
            OnProVersionOnly(null, e);
            if (e.CanContinue)
            {
                if (ViewModelList.FirstOrDefault(x => x.ViewModelId == HistoryViewModelId) != null)
                {
                    SwitchActiveActionsAsync(HistoryViewModelId);
                }
                else
                {
                    IsLoading = true;
                    await Task.Delay(50);
                    HistoryViewModel historyVM = App.ServiceProvider.GetRequiredService<HistoryViewModel>();
                    HistoryViewModelId = historyVM.ViewModelId;
                    historyVM.OnReportGenerated += CategoryVM_OnReportGenerated;
                    historyVM.ProVersionOnly += OnProVersionOnly;
                    ViewModelList.Add(historyVM);
                    SwitchActiveActionsAsync(HistoryViewModelId);
                }
            }
        }

        /// <summary>
        /// The tasks page already exists from the constructor, so only the gate and a switch are
        /// needed.
        /// </summary>
        [RelayCommand]
        private void OpenTasks()
        {
            ProOnlyEventArgs e = new()
            {
                ProOnlyMessage = "Automated tasks are not available in the Free version."
            };
            OnProVersionOnly(null, e);
            if (e.CanContinue)
            {
                SwitchActiveActionsAsync(TasksViewModelId);
            }
        }

        /// <summary>
        /// Like OpenTasks, for the charts page.
        /// </summary>
        [RelayCommand]
        private void OpenCharts()
        {
            ProOnlyEventArgs e = new()
            {
                ProOnlyMessage = "Charts are not available in the Free version."
            };
            OnProVersionOnly(null, e);
            if (e.CanContinue)
            {
                SwitchActiveActionsAsync(ChartsViewModelId);
            }
        }

        /// <summary>
        /// Uses the report type of the category selected on the reports list, or USERS_TYPE_ID if
        /// that page is missing, for a new empty form.
        /// </summary>
        [RelayCommand]
        private async void OpenNewReportForm()
        {
            ProOnlyEventArgs e = new()
            {
                ProOnlyMessage = "Cannot create new report forms in the Free version."
            };
            OnProVersionOnly(null, e);
            if (e.CanContinue)
            {
                ReportFields.ReportTypes rft = ReportFields.ReportTypes.USERS_TYPE_ID; 

                ViewModelBaseWithId vvm = ViewModelList.FirstOrDefault(x => x.ViewModelId == ReportsListViewModelId);
                if(vvm != null)
                {
                    rft = ((ReportsListViewModel)vvm).SelectedCategory.ActiveReportType;
                }
                
                InitNewReportForm(rft);
            }
        }

        /// <summary>
        /// Builds a new form tab with the next form id. A form id above -1 sets up edit or
        /// duplicate mode from its flags; with neither flag set, no setup call is made. Without an
        /// id, a new form of reportType is set up. The tab is always labelled "New report form" and
        /// passes USERS_TYPE_ID whatever reportType is.
        /// </summary>
        private async void InitNewReportForm(ReportFields.ReportTypes reportType, int reportFormId = -1, bool editMode = false, bool duplicateMode = false)
        {
            IsLoading = true;
            await Task.Delay(50);
            reportFormViewModelId++;
            ReportFormViewModel reportFormVM = App.ServiceProvider.GetRequiredService<ReportFormViewModel>();
            reportFormVM.ProVersionOnly += OnProVersionOnly;
            reportFormVM.OnViewNewReportForm += ReportFormVM_OnViewNewReportForm;
            reportFormVM.OnCloseNewReportForm += ReportFormVM_OnCancelReportForm;
            reportFormVM.ViewModelId = reportFormViewModelId;

            if (reportFormId > -1)
            {
                if (editMode)
                {
                    reportFormVM.SetupEditMode(reportFormId);
                }
                else if (duplicateMode)
                {
                    reportFormVM.SetupDuplicateMode(reportFormId);
                }
            }
            else
            {
                reportFormVM.SetupNewReportForm(reportType);
            }

            // Stores the page the user came from before the form becomes active, so closing the
            // form returns there.
            LastUsedViewModelId = ActiveVM.ViewModelId;
            ViewModelList.Add(reportFormVM);
            CreateNewTabButton(reportFormViewModelId, ReportFields.ReportTypes.USERS_TYPE_ID, false, "New report form", true);
            SwitchActiveActionsAsync(reportFormVM.ViewModelId);
        }
        /// <summary>
        /// Removes the tab's view model and tells the view to drop its button. If the closed tab
        /// was active, switches to the last used page, or to id 1 when none is recorded. An unknown
        /// id removes nothing but still raises OnRemoveTab.
        /// </summary>
        [RelayCommand]
        private void CloseTab(int id)
        {
            bool setActiveTab = ActiveVM.ViewModelId == id;
            ViewModelBaseWithId vvm = ViewModelList.FirstOrDefault(x => x.ViewModelId == id);
            ViewModelList.Remove(vvm);
            vvm = null;
            OnRemoveTab?.Invoke(null, new RemoveTabEventArgs() { ActionViewModelId = id });
            if (setActiveTab)
            {
                SwitchActiveActionsAsync(LastUsedViewModelId > 0 ? LastUsedViewModelId : 1);
            }
        }

        /// <summary>
        /// Each call creates a new category tab with the next category id. A positive reportId
        /// selects that form from the first subgroup, shows all forms and hides the form list. When
        /// closeVMId is given, that tab is closed after the new one has been added and a switch to
        /// it requested.
        /// </summary>
        private async void OpenReportCategoryAsync(ReportFields.ReportTypes reportType, int reportId = -1, int closeVMId = -1)
        {
            IsLoading = true;
            await Task.Delay(50);
            reportCategoryViewModelId++;
            ReportCategoryViewModel reportCategoryVM = App.ServiceProvider.GetRequiredService<ReportCategoryViewModel>();
            reportCategoryVM.ProVersionOnly += OnProVersionOnly;
            reportCategoryVM.OnReportGenerated += CategoryVM_OnReportGenerated;
            reportCategoryVM.OnAddNewReportForm += CategoryVM_OnAddNewReportForm;
            reportCategoryVM.ViewModelId = reportCategoryViewModelId;
            reportCategoryVM.ReportType = reportType;
            if (reportId > 0)
            {
                reportCategoryVM.ShowAllReportForms = true;
                reportCategoryVM.SelectedItem = reportCategoryVM.ReportFormSubGroups[0].ReportForms.Where(x => x.Id == reportId).FirstOrDefault();
                reportCategoryVM.HideFormList = true;
                reportCategoryVM.FormListWidth = GridLength.Auto;
            }

            ViewModelList.Add(reportCategoryVM);
            LastUsedViewModelId = ActiveVM.ViewModelId;
            CreateNewTabButton(reportCategoryViewModelId, reportType);
            SwitchActiveActionsAsync(reportCategoryVM.ViewModelId);
            if (closeVMId > -1)
            {
                CloseTab(closeVMId);
            }
        }

        /// <summary>
        /// Runs the Pro gate, then opens a form tab with the event's form id and its edit or
        /// duplicate flags.
        /// </summary>
        private void CategoryVM_OnAddNewReportForm(object sender, NewReportFormEventArgs e)
        {
            ProOnlyEventArgs ee = new()
            {
                ProOnlyMessage = "Cannot create new report forms in the Free version."
            };
            OnProVersionOnly(null, ee);
            if (ee.CanContinue)
            {
                InitNewReportForm(e.ReportType, e.Id, e.EditMode, e.DuplicateReportForm);
            }
        }

        /// <summary>
        /// Opens a result tab with the next result id and copies the results, sources, error state
        /// and generated report id into it. HaveRecords is true when Results has at least one
        /// entry. The tab takes the report name and is marked as a results view.
        /// </summary>
        private void CategoryVM_OnReportGenerated(object sender, ReportGeneratedEventArgs e)
        {
            IsLoading = true;
            reportViewViewModelId++;
            ReportViewViewModel reportViewVM = App.ServiceProvider.GetRequiredService<ReportViewViewModel>();
            reportViewVM.ProVersionOnly += OnProVersionOnly;
            reportViewVM.ViewModelId = reportViewViewModelId;
            reportViewVM.Results = e.Results;
            reportViewVM.ReportName = e.ReportName;
            reportViewVM.FilterDesc = e.FilterDesc;
            reportViewVM.SourceResults = e.SourceResults;
            reportViewVM.SourceFields = e.SourceFields;
            reportViewVM.GeneratedReportId = e.GeneratedReportId;
            reportViewVM.HaveRecords = (e.Results.Count > 0);
            reportViewVM.HaveError = e.HaveErrors;
            reportViewVM.ErrorMessage = e.ErrorMessages;

            LastUsedViewModelId = ActiveVM.ViewModelId;
            ViewModelList.Add(reportViewVM);
            CreateNewTabButton(reportViewViewModelId, e.ReportType, true, e.ReportName);
            SwitchActiveActionsAsync(reportViewVM.ViewModelId);
        }
        /// <summary>
        /// When the target differs from the current page, sets IsLoading and yields for 50 ms
        /// before switching, which gives the dispatcher a chance to show the loading state. The id
        /// is checked again after the delay because ActiveVM may have changed meanwhile. An id not
        /// in the list leaves the current page active. IsLoading is cleared in all cases, including
        /// when the id is already active.
        /// </summary>
        [RelayCommand]
        private async void SwitchActiveActionsAsync(int id)
        {
            if (ActiveVM.ViewModelId != id)
            {
                IsLoading = true;
                await Task.Delay(50);
            }
            try
            {
                if (ActiveVM.ViewModelId != id)
                {
                    ViewModelBaseWithId vvm = ViewModelList.FirstOrDefault(x => x.ViewModelId == id);
                    if (vvm != null)
                    {
                        LastUsedViewModelId = ActiveVM.ViewModelId;
                        ActiveVM = vvm;
                    }
                }
            }
            finally
            {
                IsLoading = false;
            }
        }
        /// <summary>
        /// Shows the settings page.
        /// </summary>
        [RelayCommand]
        private void OpenSettings()
        {
            SwitchActiveActionsAsync(SettingsViewModelId);
        }

        /// <summary>
        /// Shows Settings with tab index 0 selected and raises OnConnectionManagerOpen, in the same
        /// order as OpenLicenseSettings.
        /// </summary>
        [RelayCommand]
        private void OpenConnectionManager()
        {
            OpenSettings();

            SettingsViewModel settingsVM = ViewModelList.FirstOrDefault(x => x.ViewModelId == SettingsViewModelId) as SettingsViewModel;
            if (settingsVM != null)
            {
                settingsVM.SelectedTabIndex = 0;
            }

            OnConnectionManagerOpen?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Toggles the log panel and swaps the label. The explicit notifications are raised in
        /// addition to those from the generated setters.
        /// </summary>
        [RelayCommand]
        private void HideAppLogs()
        {
            AppLogsHidden = !AppLogsHidden;
            HideAppLogsLabel = AppLogsHidden ? "▼ Show Log Panel" : "▲ Hide Log Panel";
            OnPropertyChanged(nameof(AppLogsHidden));
            OnPropertyChanged(nameof(HideAppLogsLabel));
        }

        /// <summary>
        /// A public counterpart of CloseTab with the same steps and the same fallback to id 1.
        /// </summary>
        public void RemoveReportCategoryFromActiveList(int id)
        {
            bool setActiveTab = ActiveVM.ViewModelId == id;
            ViewModelBaseWithId vvm = ViewModelList.FirstOrDefault(x => x.ViewModelId == id);
            ViewModelList.Remove(vvm);
            vvm = null;
            OnRemoveTab?.Invoke(null, new RemoveTabEventArgs() { ActionViewModelId = id });
            if (setActiveTab)
            {
                SwitchActiveActionsAsync(LastUsedViewModelId > 0 ? LastUsedViewModelId : 1);
            }
        }

        /// <summary>
        /// Passes the new tab's id in ReportCategoryViewModelId whatever the tab's kind.
        /// </summary>
        private void CreateNewTabButton(int viewModelId, ReportFields.ReportTypes reportType, bool reportResultView = false, string tabName = "", bool newReportForm = false)
        {
            OnNewTab?.Invoke(null, new NewTabEventArgs()
            {
                ReportCategoryViewModelId = viewModelId,
                ReportType = reportType,
                ReportResultsView = reportResultView,
                TabName = tabName,
                NewReportForm = newReportForm
            });
        }

        /// <summary>
        /// Without a selected connection, shows a red prompt and stops. Otherwise it calls the
        /// static SettingsViewModel.TestConnection with the stored server and credentials, and
        /// shows OK or the returned error in red. An exception is caught and its message shown.
        /// IsTestingConnection is cleared on each path after the flag is set.
        /// </summary>
        public void TestConnection()
        {
            if (SelectedConnection == null)
            {
                ConnectionStatusColor = Brushes.Red;
                ConnectionStatusText = "Please select a connection";
                return;
            }
            ConnectionStatusColor = Brushes.Black;
            ConnectionStatusText = "Testing connection...";
            IsTestingConnection = true;
            try
            {
                String error = string.Empty;
                bool res = SettingsViewModel.TestConnection(SelectedConnection.Username, SelectedConnection.Password, SelectedConnection.Server, out error);
                if (res)
                {
                    ConnectionStatusText = "✔️ OK";
                }
                else
                {
                    ConnectionStatusText = "❌ " + error;
                    ConnectionStatusColor = Brushes.Red;
                }

                IsTestingConnection = false;
            }
            catch (Exception e)
            {
                ConnectionStatusText = "❌ " + e.Message;
                ConnectionStatusColor = Brushes.Red;
                IsTestingConnection = false;
            }
        }

        /// <summary>
        /// Raises the list change first so bindings read it again, then reselects: the default
        /// connection, else the first one. Each assignment starts a new background test.
        /// </summary>
        public void RefreshConnectionList()
        {
            OnPropertyChanged(nameof(ConnectionList));
            SelectedConnection = ConnectionList.FirstOrDefault(x => x.UseAsDefault);
            if (SelectedConnection == null)
            {
                SelectedConnection = ConnectionList.FirstOrDefault();
            }
        }

        #region Add Log Entry
        /// <summary>
        /// Prefixes the message with the local time to the millisecond. For example, "Ready"
        /// becomes "14:05:09.123: Ready".
        /// </summary>
        public void AddAppLog(string message)
        {
            string strTimeStamp = DateTime.Now.ToString("HH:mm:ss.fff");
            AppLogs.Add(strTimeStamp + ": " + message);
            OnPropertyChanged(nameof(AppLogs));
        }
        #endregion
    }
}
