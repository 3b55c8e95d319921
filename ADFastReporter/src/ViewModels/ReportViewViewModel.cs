using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Export;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace ADFastReporter.ViewModels
{
    /// <summary>
    /// Report view view model.
    /// </summary>
    internal partial class ReportViewViewModel : ViewModelBaseWithId
    {
        /// <summary>
        /// The default view model ID.
        /// </summary>
        private const int vmId = 10000;
        
        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        /// <value>The results.</value>
        public List<DynamicReportItem> Results { get; set; }
        
        /// <summary>
        /// Gets or sets the source report records.
        /// </summary>
        /// <value>The source report records.</value>
        public List<ReportRecord> SourceResults { get; set; }

        /// <summary>
        /// Gets or sets the source fields.
        /// </summary>
        /// <value>The source fields.</value>
        public List<BaseReportField> SourceFields { get; set; }

        /// <summary>
        /// The SQLite DB context.
        /// </summary>
        private readonly SQLiteDbContext _db;
        
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger<ReportViewViewModel> _log;
        
        /// <summary>
        /// The user settings.
        /// </summary>
        private readonly UserSettingsHelper _userSettings;
        
        /// <summary>
        /// The dialog facade.
        /// </summary>
        private readonly Dialog.IDialogFacade _dialog;

        /// <summary>
        /// Gets or sets a value indicating whether show progress bar.
        /// </summary>
        /// <value><c>true</c> if show progress; otherwise, <c>false</c>.</value>
        [ObservableProperty]
        private bool showProgress;

        /// <summary>
        /// Gets or sets a value indicating whether view have report records.
        /// </summary>
        /// <value><c>true</c> if have records; otherwise, <c>false</c>.</value>
        [ObservableProperty]
        private bool haveRecords;

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [ObservableProperty]
        private String errorMessage;

        /// <summary>
        /// Gets or sets a value indicating whether view have error.
        /// </summary>
        /// <value><c>true</c> if have error; otherwise, <c>false</c>.</value>
        [ObservableProperty]
        private bool haveError;

        /// <summary>
        /// Gets or sets a value indicating whether view have message.
        /// </summary>
        /// <value><c>true</c> if have message; otherwise, <c>false</c>.</value>
        [ObservableProperty]
        private bool haveMessage;

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [ObservableProperty]
        private String infoMessage;

        /// <summary>
        /// Gets or sets the name of the report.
        /// </summary>
        /// <value>The name of the report.</value>
        [ObservableProperty]
        private String reportName;

        /// <summary>
        /// Gets or sets the text with the list of filters.
        /// </summary>
        /// <value>The filter desc.</value>
        [ObservableProperty]
        private String filterDesc;

        /// <summary>
        /// The generated report ID.
        /// </summary>
        /// <value>The generated report ID.</value>
        public int GeneratedReportId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the delete button is shown.
        /// </summary>
        /// <value><c>true</c> if the delete button is shown; otherwise, <c>false</c>.</value>
        [ObservableProperty]
        private bool showDeleteButton;

        /// <summary>
        /// Gets or sets the view model ID.
        /// </summary>
        public override int ViewModelId
        {
            get => _viewModelId;
            set => _viewModelId = value;
        }
        /// <summary>
        /// Every instance starts with the shared default ID until the setter assigns another one.
        /// </summary>
        private int _viewModelId = vmId;

        /// <summary>
        /// Initialize a new instance of the <see cref="T:ADFastReporter.ViewModels.ReportViewViewModel"/> class.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <param name="dBContext">DB Context.</param>
        /// <param name="userSettings">User settings helper.</param>
        /// <param name="dialog">Dialog facade.</param>
        public ReportViewViewModel(ILogger<ReportViewViewModel> logger, SQLiteDbContext dBContext, UserSettingsHelper userSettings, Dialog.IDialogFacade dialog)
        {
            _log = logger;
            _db = dBContext;
            _userSettings = userSettings;
            _dialog = dialog;
            // The delete button is hidden when report logging is turned off in the user settings.
            ShowDeleteButton = !_userSettings.NoReportLog;
        }

        /// <summary>
        /// A command for close this report.
        /// </summary>
        [RelayCommand]
        private void Close()
        {
            // MainViewModel is resolved at call time and removes this view by its ViewModelId.
            var mainVm = App.ServiceProvider.GetRequiredService<MainViewModel>();
            mainVm.RemoveReportCategoryFromActiveList(ViewModelId);
        }

        /// <summary>
        /// A command to delete this report.
        /// </summary>
        [RelayCommand]
        private void Delete(object owner)
        {
            // Only a positive ID is looked up; zero or a negative value makes the command do
            // nothing.
            if (this.GeneratedReportId > 0)
            {
                var item = _db.GeneratedReports.FirstOrDefault(x => x.Id == this.GeneratedReportId);
                // If the record no longer exists, no question is asked and the view stays open.
                if (item != null)
                {
                    // The command parameter must be a Window or this cast throws; a null owner
                    // passes through the cast as null.
                    var result = _dialog.ShowYesNoQuestionDialog((Window)owner, "Delete report history", $"Do you really want to delete the report history record - '{item.Created.ToString()}'?");
                    if (result.DialogResult == Dialog.DialogResult.Yes)
                    {
                        _db.GeneratedReports.Remove(item);
                        // Changes are saved before the view is closed, so the record is gone by
                        // the time the report leaves the active list.
                        _db.SaveChanges();
                        // The view is closed only after a confirmed delete; on "No" it stays open.
                        var mainVm = App.ServiceProvider.GetRequiredService<MainViewModel>();
                        mainVm.RemoveReportCategoryFromActiveList(ViewModelId);
                    }
                }
            }
        }

        /// <summary>
        /// A command to export the report to XLSX.
        /// </summary>
        [RelayCommand]
        private void ExportToXLSX() => Export(ExportFormats.XLSX);

        /// <summary>
        /// A command to export the report to CSV.
        /// </summary>
        [RelayCommand]
        private void ExportToCSV() => Export(ExportFormats.CSV);

        /// <summary>
        /// A command to export the report to XML.
        /// </summary>
        [RelayCommand]
        private void ExportToXML() => Export(ExportFormats.XML);

        /// <summary>
        /// A command to export the report to HTML.
        /// </summary>
        [RelayCommand]
        private void ExportToHTML() => Export(ExportFormats.HTML);

        /// <summary>
        /// A command to export the report to PDF.
        /// </summary>
        [RelayCommand]
        private void ExportToPDF() => Export(ExportFormats.PDF);

        /// <summary>
        /// A command to append the report to a CSV file.
        /// </summary>
        [RelayCommand]
        private void ExportToCSVAppend() => Export(ExportFormats.CSVAdd);

        /// <summary>
        /// A command to export the report to ODS.
        /// </summary>
        [RelayCommand]
        private void ExportToODS() => Export(ExportFormats.ODS);

        /// <summary>
        /// A command to export the report to JSON.
        /// </summary>
        [RelayCommand]
        private void ExportToJSON() => Export(ExportFormats.JSON);

        private void Export(ExportFormats exportFormat)
        {
            // Export stops before any dialog unless the handler leaves CanContinue true on these
            // args.
            var args = new ProOnlyEventArgs();
            args.ProOnlyMessage = String.Format("Export is not available in the Free version.");
            OnProVersionOnly(args);
            if (!args.CanContinue)
                return;

            string savePath = string.Empty;
            string filter = string.Empty;
            // CSV and CSVAdd share one filter; a format not listed here leaves the filter empty.
            switch (exportFormat)
            {
                case ExportFormats.XLSX:
                    filter = "Excel file(*.xlsx)|*.xlsx";
                    break;

                case ExportFormats.HTML:
                    filter = "HTML file(*.html)|*.html";
                    break;

                case ExportFormats.CSV:
                case ExportFormats.CSVAdd:
                    filter = "CSV file(*.csv)|*.csv";
                    break;

                case ExportFormats.PDF:
                    filter = "PDF file(*.pdf)|*.pdf";
                    break;

                case ExportFormats.XML:
                    filter = "XML file(*.xml)|*.xml";
                    break;

                case ExportFormats.ODS:
                    filter = "OpenDocument Spreadsheet file(*.ods)|*.ods";
                    break;

                case ExportFormats.JSON:
                    filter = "JavaScript Object Notation file(*.json)|*.json";
                    break;
            }

            // The suggested file name is the report name; the extension comes from the filter.
            var dialog = new SaveFileDialog
            {
                Filter = filter,
                FileName = this.ReportName
            };
            // ShowDialog returns a nullable bool; both false and null count as a cancel, and only
            // true continues to the export.
            if (dialog.ShowDialog() == true)
            {
                savePath = dialog.FileName;
            }
            else
            {
                return; // Cancel requested by the user.
            }

            ShowProgress = true;
            // The date format is read once, before the task starts, and captured by the closure; a
            // settings change during the export does not affect it.
            string dateTimeFormat = _userSettings.XLSXDateTimeFormat;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Resolved from the app container inside the task for each export.
                    var exportManager = App.ServiceProvider.GetRequiredService<ExportManager>();
                    // HTML and XML exports take no date format; every other export receives the
                    // captured one.
                    switch (exportFormat)
                    {
                        case ExportFormats.XLSX:
                            exportManager.ExportToXSLX(dateTimeFormat, savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields, false, false, false);
                            break;

                        case ExportFormats.CSV:
                            exportManager.ExportToCSV(false, savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields);
                            break;

                        case ExportFormats.HTML:
                            exportManager.ExportToHTML(savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields);
                            break;

                        case ExportFormats.PDF:
                            exportManager.ExportToPDF(dateTimeFormat, savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields);
                            break;

                        case ExportFormats.XML:
                            exportManager.ExportToXML(savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields);
                            break;
                        
                        // Same exporter as plain CSV; the true flag appends to the chosen file
                        // instead of creating a new one.
                        case ExportFormats.CSVAdd:
                            exportManager.ExportToCSV(true, savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields);
                            break;

                        case ExportFormats.ODS:
                            exportManager.ExportToODS(dateTimeFormat, savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields);
                            break;

                        case ExportFormats.JSON:
                            exportManager.ExportToJSON(dateTimeFormat, savePath, this.ReportName, this.FilterDesc, this.SourceResults, this.SourceFields);
                            break;
                    }

                    // The bar must be hidden here, before the modal box, because MessageBox.Show
                    // blocks this task until the user answers; the finally block below only runs
                    // after that.
                    ShowProgress = false; // INFO: The progress bar need to be hide, before show the modal window!
                    
                    HaveMessage = true;
                    InfoMessage = "Export done! File path " + savePath;
                    if (MessageBox.Show("Export done!\nWould you like to open the file now?", "Success", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        var filePath = savePath;
                        // UseShellExecute must be true so the OS opens the document with its
                        // associated application; without it, starting a non-executable file path
                        // fails.
                        var processInfo = new ProcessStartInfo()
                        {
                            FileName = filePath,
                            UseShellExecute = true
                        };
                        Process.Start(processInfo);
                    }
                }
                finally
                {
                    // Runs on both success and failure, so the bar never stays visible when an
                    // export method throws; the exception still escapes to the continuation.
                    ShowProgress = false;
                }
            }).ContinueWith(t =>
            {
                // The continuation runs only when the task faulted, meaning an exception left the
                // try block; a successful export skips it and sets no error state.
                _log.LogError(t.Exception, "Export failed!");
                this.ErrorMessage = t.Exception.Message;
                this.HaveError = true;
            },
            TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
