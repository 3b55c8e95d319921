/*
 * Backs the home screen. It reads report forms from the SQLite context into favorite, recent and
 * full lists. It exposes commands that open a form, toggle its favorite flag, open a pre-filled
 * request page in the shell's default handler, or ask to explore all forms. Opening and favoriting
 * look the form up by Id, save the change, then raise PropertyChanged so the bound list re-runs
 * its query. Opening a form or exploring all raises an event with a null sender for a subscriber
 * to act on.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using System.Diagnostics;
using System.Windows;

namespace ADFastReporter.ViewModels
{
    internal partial class HomeViewModel : ViewModelBaseWithId
    {
        #region Fields

        private readonly SQLiteDbContext _db;
        private readonly ILogger<HomeViewModel> _log;
        private readonly LicenseHelper _license;

        #endregion

        #region Id Property

        /// <summary>
        /// Set to 1 here and never reassigned in this class.
        /// </summary>
        private int _viewModelId = 1;
        public override int ViewModelId => _viewModelId;

        #endregion

        #region Constructor

        public HomeViewModel(ILogger<HomeViewModel> logger, SQLiteDbContext dBContext,
            LicenseHelper license)
        {
            _log = logger;
            _db = dBContext;
            _license = license;
        }

        #endregion

        #region Commands

        [RelayCommand]
        private void RequestReport()
        {
            try
            {
                // The license info supplies the order number, email, company and mode that go into
                // the query string.
                var info = _license.GetLicenseInfo();

                var baseUrl = "https://vendor.example/request-report.html";

                // Order, email and company are added only when non-empty, while source, version
                // and license mode are always added. Each value is escaped, so an order of "A 1"
                // becomes order=A%201.
                var parameters = new List<string>();
                if (!string.IsNullOrEmpty(info.OrderNumber))
                {
                    parameters.Add("order=" + Uri.EscapeDataString(info.OrderNumber));
                }
                if (!string.IsNullOrEmpty(info.Email))
                {
                    parameters.Add("email=" + Uri.EscapeDataString(info.Email));
                }
                parameters.Add("source=home");
                parameters.Add("version=" + Uri.EscapeDataString(VersionUtils.GetCurrentVersionNumber()));
                parameters.Add("license=" + Uri.EscapeDataString(info.Mode.ToString()));
                if (!string.IsNullOrEmpty(info.Company))
                {
                    parameters.Add("company=" + Uri.EscapeDataString(info.Company));
                }

                var url = baseUrl;
                if (parameters.Count > 0)
                {
                    url += "?" + string.Join("&", parameters);
                }

                // UseShellExecute lets the operating system open the URL with its default handler.
                // Without it, the URL would be treated as a file to execute.
                Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });

                _log.LogInformation($"User requested custom report from home screen. License: {info.Mode}");
            }
            catch (Exception exception)
            {
                // Any failure in the try block, including reading the license, is logged and shown
                // as a warning box instead of propagating to the caller.
                _log.LogError(exception, "Error opening request report form");
                MessageBox.Show("Unable to open the request form. Please visit https://vendor.example/contact.php",
                    "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Changing the selection re-evaluates CanExecute of the open and favorite commands, which
        /// require a non-null selection.
        /// </summary>
        [ObservableProperty, NotifyCanExecuteChangedFor(nameof(OpenReportFormCommand), nameof(SwitchFavoriteCommand))]
        private ReportForm? selectedReportForm;

        /// <summary>
        /// Every read runs a fresh query that includes RootFilterGroup. Raising PropertyChanged for
        /// this name is what refreshes the bound view.
        /// </summary>
        public List<ReportForm> FavoriteReportForms => _db.ReportForms
            .Include(x => x.RootFilterGroup)
            .Where(x => x.IsFavorite)
            .OrderBy(x => x.Name)
            .ToList();

        /// <summary>
        /// Up to 10 forms that have a LastUsed value, newest first.
        /// </summary>
        public List<ReportForm> RecentReportForms => _db.ReportForms
            .Include(x => x.RootFilterGroup)
            .Where(x => x.LastUsed != null)
            .OrderByDescending(x => x.LastUsed)
            .Take(10)
            .ToList();

        public IEnumerable<ReportForm> ReportFormList => _db.ReportForms.Include(x => x.RootFilterGroup).OrderBy(x => x.Name).ToList();

        public event EventHandler<NewReportFormEventArgs>? OnOpenNewReportForm;

        private bool HasSelectedSelectedReportForm() => SelectedReportForm != null;

        /// <summary>
        /// Enabled only while something is selected, yet it acts on the passed parameter, which
        /// need not be the selected form.
        /// </summary>
        [RelayCommand(CanExecute = nameof(HasSelectedSelectedReportForm))]
        private void OpenReportForm(ReportForm reportForm)
        {
            // Re-fetches by Id to get a tracked entity to stamp. If no row matches, nothing is
            // saved, but the event still fires with the passed form's values.
            var selected = _db.ReportForms.FirstOrDefault(x => x.Id == reportForm.Id);
            if(selected != null)
            {
                selected.LastUsed = DateTime.Now;
                _db.SaveChanges();
                OnPropertyChanged(nameof(RecentReportForms));
            }

            OnOpenNewReportForm?.Invoke(null,
                new NewReportFormEventArgs
                {
                    Id = reportForm.Id,
                    Name = reportForm.Name,
                    ReportType = reportForm.ReportType
                });
        }

        /// <summary>
        /// Same steps as OpenReportForm but with no selection requirement, so it can be bound
        /// directly to a list item.
        /// </summary>
        [RelayCommand]
        private void OpenThisReportForm(ReportForm reportForm)
        {
            var selected = _db.ReportForms.FirstOrDefault(x => x.Id == reportForm.Id);
            if (selected != null)
            {
                selected.LastUsed = DateTime.Now;
                _db.SaveChanges();
                OnPropertyChanged(nameof(RecentReportForms));
            }

            OnOpenNewReportForm?.Invoke(null,
                new NewReportFormEventArgs
                {
                    Id = reportForm.Id,
                    Name = reportForm.Name,
                    ReportType = reportForm.ReportType
                });
        }

        [RelayCommand(CanExecute = nameof(HasSelectedSelectedReportForm))]
        private void SwitchFavorite(ReportForm reportForm)
        {
            var selected = _db.ReportForms.FirstOrDefault(x => x.Id == reportForm.Id);
            if (selected != null)
            {
                // The new flag is the negation of the passed object's flag, so true becomes false
                // and false becomes true.
                selected.IsFavorite = !reportForm.IsFavorite;
                _db.SaveChanges();
                OnPropertyChanged(nameof(FavoriteReportForms));
            }
        }

        /// <summary>
        /// Same toggle as SwitchFavorite, always enabled, for use from the full list.
        /// </summary>
        [RelayCommand]
        private void SwitchFavoriteFromList(ReportForm reportForm)
        {
            var selected = _db.ReportForms.FirstOrDefault(x => x.Id == reportForm.Id);
            if (selected != null)
            {
                selected.IsFavorite = !reportForm.IsFavorite;
                _db.SaveChanges();
                OnPropertyChanged(nameof(FavoriteReportForms));
            }
        }

        public event EventHandler<EventArgs>? OnExploreAllReportForms;

        [RelayCommand]
        private void ExploreAll()
        {
            // The sender is null, so handlers must not rely on it to find this view model.
            OnExploreAllReportForms?.Invoke(null, new EventArgs());
        }
        #endregion
    }
}
