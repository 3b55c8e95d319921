/*
 * Runs one stored task from the command line. Run parses the options, can turn on Debug for every
 * NLog rule, migrates the database, loads the task with its connection, domain controllers and
 * form, and checks the licence; the first failure returns its own exit code. RunTask then resolves
 * the fields and generates the report synchronously. Only when generation reports no errors does
 * it export and e-mail the report; export and e-mail failures are caught, so the later steps still
 * run. Every run that reaches RunTask, failed or not, logs a NIS2 event and adds a TaskHistory
 * row.
 */
using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Export;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;
using CommandLine;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Text;

namespace ADFastReporterCmd
{
    /// <summary>
    /// Runs one task registered in the user interface: generates its report, then saves, exports
    /// and e-mails it as the task says, and writes a TaskHistory row. Automated tasks need a Pro or
    /// Trial licence.
    /// </summary>
    public class App
    {
        // Exit codes; 1 is reserved for a missing cmdsettings.json (Program).
        public const int EXIT_OK = 0;
        public const int EXIT_BAD_ARGUMENTS = 2;
        public const int EXIT_TASK_NOT_FOUND = 3;
        public const int EXIT_NO_LICENSE = 4;
        public const int EXIT_REPORT_FAILED = 5;
        public const int EXIT_EXPORT_FAILED = 6;
        public const int EXIT_EMAIL_FAILED = 7;
        /// <summary>
        /// Both a failed migration and a failed task query return this code.
        /// </summary>
        public const int EXIT_DATABASE_FAILED = 8;

        public const string ProOnlyMessage = "Automated tasks are not available in the Free version.";

        /// <summary>
        /// CSVAdd shares the .csv extension with CSV. Looking up a format that is not listed here
        /// throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ExportFormats, string> Extensions = new()
        {
            [ExportFormats.XLSX] = ".xlsx", [ExportFormats.CSV] = ".csv", [ExportFormats.HTML] = ".html", [ExportFormats.PDF] = ".pdf",
            [ExportFormats.XML] = ".xml", [ExportFormats.CSVAdd] = ".csv", [ExportFormats.ODS] = ".ods", [ExportFormats.JSON] = ".json"
        };

        /// <summary>
        /// SEND_TEXT has no entry; SendEmail handles it before this map is read.
        /// </summary>
        private static readonly Dictionary<EmailFormats, ExportFormats> AttachmentFormats = new()
        {
            [EmailFormats.SEND_CSV] = ExportFormats.CSV, [EmailFormats.SEND_EXCEL] = ExportFormats.XLSX, [EmailFormats.SEND_HTML] = ExportFormats.HTML
        };

        private readonly ILogger<App> _log;
        private readonly SQLiteDbContext _db;
        private readonly LicenseHelper _license;
        private readonly UserSettingsHelper _settings;
        private readonly Generator _generator;
        private readonly ExportManager _exportManager;
        private readonly NIS2EventLogger _nis2Logger;

        public App(ILogger<App> log, SQLiteDbContext db, LicenseHelper license, UserSettingsHelper settings, Generator generator, ExportManager exportManager, NIS2EventLogger nis2Logger)
        {
            _log = log;
            _db = db;
            _license = license;
            _settings = settings;
            _generator = generator;
            _exportManager = exportManager;
            _nis2Logger = nis2Logger;
        }

        public int Run(string[] args)
        {
            // Bad arguments print the help and the errors.
            var parsed = new Parser(with => with.HelpWriter = Console.Error).ParseArguments<Options>(args) as Parsed<Options>;
            // The parser returns NotParsed for bad arguments and also for a help or version
            // request, so the cast gives null and those cases all return 2.
            if (parsed == null)
                return EXIT_BAD_ARGUMENTS;
            Options options = parsed.Value;

            // Only rules from a loaded NLog configuration are raised to Debug; without a
            // configuration there is nothing to change.
            if (options.debug)
            {
                foreach (var rule in NLog.LogManager.Configuration?.LoggingRules ?? [])
                    rule.EnableLoggingForLevel(NLog.LogLevel.Debug);
                NLog.LogManager.ReconfigExistingLoggers();
            }

            _log.LogInformation("Loading task settings.");
            TaskDefinition task;
            try
            {
                // As the user interface does at start: a new or older database gets the current schema.
                _db.Database.Migrate();
                // Migration runs before the task is read, so the query sees the current schema.
                task = LoadTask(options.id);
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Cannot read the database.");
                // NLog's console target shows the errors; without an NLog section in cmdsettings.json
                // they are written to the console here.
                if (NLog.LogManager.Configuration == null)
                    Console.WriteLine("Cannot read the database: " + ex.Message);
                return EXIT_DATABASE_FAILED;
            }
            if (task == null)
            {
                _log.LogError("Task not found with ID = " + options.id);
                if (NLog.LogManager.Configuration == null)
                    Console.WriteLine("Task not found with ID = " + options.id);
                return EXIT_TASK_NOT_FOUND;
            }

            // The licence is checked after the task is loaded, so a missing task returns 3 even
            // without a licence.
            var mode = _license.GetLicenseInfo().Mode;
            if (mode != LicenseInfo.LicenseMode.Pro && mode != LicenseInfo.LicenseMode.Trial)
            {
                _log.LogError(ProOnlyMessage);
                if (NLog.LogManager.Configuration == null)
                    Console.WriteLine(ProOnlyMessage);
                return EXIT_NO_LICENSE;
            }

            return RunTask(task, options.password);
        }

        /// <summary>
        /// The task with its connection and report form; null when there is none with the Id.
        /// </summary>
        public TaskDefinition LoadTask(int id)
        {
            // The Include chain loads the connection's domain controllers along with the task,
            // because the generator works on the connection it is given.
            return _db.Tasks.Include(t => t.Connection).ThenInclude(c => c.DomainControllers).Include(t => t.ReportForm).FirstOrDefault(t => t.Id == id);
        }

        /// <summary>
        /// The task's work after the licence check. A password given here replaces the stored one
        /// for this run. The errors of every step go into the TaskHistory row; the exit code is
        /// that of the last step that failed.
        /// </summary>
        public int RunTask(TaskDefinition task, string password)
        {
            Connection connection = task.Connection;
            ReportForm reportForm = task.ReportForm;
            if (!string.IsNullOrEmpty(password))
                connection.CmdPassword = password;

            // The fields are resolved before the run; the same list is used for the report, the
            // export and the e-mail text.
            List<BaseReportField> fields = GetFields(task, reportForm);
            var errors = new List<string>();
            int exitCode = EXIT_OK;

            _log.LogInformation("Task '" + task.Name + "': report '" + reportForm.Name + "' on '" + connection.Name + "'.");
            // Progress is logged at Debug level, so it shows only when --debug or the
            // configuration enables that level.
            _generator.ProgressChanged += (sender, e) => _log.LogDebug(e.Type + " - " + e.Progress);
            // A task that is not to be saved in the database runs without a Report row.
            _generator.NoReportLog = !task.SaveInDB;
            // Runs synchronously on this thread, unlike in the user interface.
            Generator.ReportDoneArgs done = _generator.Generate(connection, reportForm, fields);
            _log.LogInformation("Done. Found: " + done.Results.Count + " records.");

            string description = "Task '" + task.Name + "' generated report '" + reportForm.Name + "'";
            // Any error text from the generator counts as a failed run: export and e-mail are
            // skipped, but the NIS2 event and the history row are still written.
            if (!string.IsNullOrEmpty(done.Errors))
            {
                errors.Add(done.Errors);
                exitCode = EXIT_REPORT_FAILED;
            }
            else
            {
                // Stays null when the task does not export or the export fails; SendEmail then
                // writes its own temporary file.
                string exportPath = null;
                if (task.ExportToFile)
                {
                    try
                    {
                        // A null mask is passed as an empty string. When the result is empty, the
                        // name becomes the form name followed by today's date as yyyyMMdd.
                        string fileName = TaskDefinition.GetFileName(task.FileNameMask ?? "", reportForm.Name, reportForm.ReportType.GetDisplayName(), done.Results.Count.ToString());
                        if (string.IsNullOrEmpty(fileName))
                            fileName = reportForm.Name + DateTime.Today.ToString("yyyyMMdd");
                        // With no export folder, Path.Combine returns just the file name, so the
                        // file is written relative to the working directory.
                        exportPath = Export(task.ExportFormat, Path.Combine(task.ExportPath ?? "", fileName), reportForm, done, fields);
                        description += ", exported to " + exportPath;
                    }
                    catch (Exception ex)
                    {
                        _log.LogError(ex, "Export failed.");
                        errors.Add("Export failed: " + ex.Message);
                        exitCode = EXIT_EXPORT_FAILED;
                    }
                }

                // The e-mail step runs even after a failed export; if it fails as well, the exit
                // code becomes 7, because the last failure decides.
                if (task.SendEmail)
                {
                    try
                    {
                        if (SendEmail(task, reportForm, done, fields, exportPath))
                            description += ", sent to " + task.EmailTo;
                    }
                    catch (Exception ex)
                    {
                        _log.LogError(ex, "Sending the e-mail failed.");
                        errors.Add("Sending the e-mail failed: " + ex.Message);
                        exitCode = EXIT_EMAIL_FAILED;
                    }
                }
            }

            // The async logger is waited on here, so the event is written before the history row.
            _nis2Logger.LogNIS2EventAsync(new NIS2Event
            {
                Timestamp = DateTime.Now,
                EventType = "Query Execution",
                Description = description,
                UserAccount = Environment.UserName,
                AffectedObject = connection.Server,
                Category = NIS2EventCategory.SecurityAudit,
                Severity = NIS2Severity.Low,
                ReportName = reportForm.Name,
                RecordCount = done.Results.Count
            }).GetAwaiter().GetResult();

            // The errors of all steps are joined by newlines; a run without errors stores an empty
            // string.
            _db.TaskHistory.Add(new TaskHistoryItem
            {
                TaskDefinitionId = task.Id,
                DateTime = DateTime.Now,
                AccountsFound = done.Results.Count,
                Username = Environment.UserName,
                MachineName = Environment.MachineName,
                ADUsername = connection.UseCurrentUser ? Environment.UserName : connection.Username,
                Errors = string.Join(Environment.NewLine, errors)
            });
            _db.SaveChanges();
            return exitCode;
        }

        /// <summary>
        /// The task's fields (comma-separated Ids), else the form's, else the "name" field; only
        /// fields of the form's report type, in the listed order.
        /// </summary>
        private List<BaseReportField> GetFields(TaskDefinition task, ReportForm reportForm)
        {
            // Uses the same HasFlag match as the user interface, so a field flagged for several
            // types is available to each of them.
            var typeFields = _db.Fields.AsNoTracking().Where(f => f.ReportType.HasFlag(reportForm.ReportType)).ToList();
            // A task's own field list replaces the form's list completely; the two lists are not
            // merged.
            string ids = !string.IsNullOrEmpty(task.DisplayAttributes) ? task.DisplayAttributes : reportForm.DisplayAttributes;
            if (string.IsNullOrEmpty(ids))
            {
                _log.LogWarning("Task with ID '" + task.Id + "' do not have any display fields configured. Field 'name' will be used.");
                // Take(1) gives at most one field, and an empty list when the type has no field
                // named "name".
                return typeFields.Where(f => f.Name == "name").Take(1).ToList();
            }
            // The fields keep the order of the listed ids, and ids that match no field of the type
            // are dropped. An id that is not a number makes Convert.ToInt32 throw.
            return ids.Split(',').Select(id => typeFields.FirstOrDefault(f => f.Id == Convert.ToInt32(id))).Where(f => f != null).ToList();
        }

        /// <summary>
        /// Writes the report in the format to the path, adding the format's extension unless the
        /// path has it; returns the path written.
        /// </summary>
        private string Export(ExportFormats format, string path, ReportForm reportForm, Generator.ReportDoneArgs done, List<BaseReportField> fields)
        {
            // The extension check ignores case: "C:\Reports\Users" exported as PDF becomes
            // "C:\Reports\Users.pdf", while "users.PDF" is kept unchanged.
            if (!path.EndsWith(Extensions[format], StringComparison.OrdinalIgnoreCase))
                path += Extensions[format];
            _log.LogInformation("Exporting report to " + format.GetDisplayName() + " file " + path);
            // The user's XLSX date-time format is passed to every export method that takes a
            // format, not only to XLSX.
            string dateTimeFormat = _settings.XLSXDateTimeFormat;
            switch (format)
            {
                case ExportFormats.XLSX:
                    _exportManager.ExportToXSLX(dateTimeFormat, path, reportForm.Name, done.FilterDesc, done.Results, fields, false, false, false);
                    break;
                case ExportFormats.CSV:
                case ExportFormats.CSVAdd:
                    // CSVAdd calls the same CSV method as CSV; the only difference is that the
                    // first argument is true.
                    _exportManager.ExportToCSV(format == ExportFormats.CSVAdd, path, reportForm.Name, done.FilterDesc, done.Results, fields);
                    break;
                case ExportFormats.HTML:
                    _exportManager.ExportToHTML(path, reportForm.Name, done.FilterDesc, done.Results, fields);
                    break;
                case ExportFormats.PDF:
                    _exportManager.ExportToPDF(dateTimeFormat, path, reportForm.Name, done.FilterDesc, done.Results, fields);
                    break;
                case ExportFormats.XML:
                    _exportManager.ExportToXML(path, reportForm.Name, done.FilterDesc, done.Results, fields);
                    break;
                case ExportFormats.ODS:
                    _exportManager.ExportToODS(dateTimeFormat, path, reportForm.Name, done.FilterDesc, done.Results, fields);
                    break;
                case ExportFormats.JSON:
                    _exportManager.ExportToJSON(dateTimeFormat, path, reportForm.Name, done.FilterDesc, done.Results, fields);
                    break;
            }
            return path;
        }

        /// <summary>
        /// Sends the records as text in the body, or as an attachment: the task's export when it
        /// has the format, else a temporary export deleted afterwards. Returns false when nothing
        /// was sent (no recipient); incomplete SMTP settings throw.
        /// </summary>
        private bool SendEmail(TaskDefinition task, ReportForm reportForm, Generator.ReportDoneArgs done, List<BaseReportField> fields, string exportPath)
        {
            // The settings are checked before the recipient, so invalid SMTP settings throw even
            // for a task with no recipient.
            if (!_settings.HaveValidEmailSettings())
                throw new InvalidOperationException("No valid email settings found. Please check all settings in Settings/Email.");
            if (string.IsNullOrEmpty(task.EmailTo))
                return false;

            string emailBody = task.EmailBody;
            string attachmentPath = null;
            string tempPath = null;
            if (task.EmailFormat == EmailFormats.SEND_TEXT)
            {
                // When the setting is on, each field line ends with an extra newline, which leaves
                // a blank line between fields.
                string lineEnd = _settings.ExtraLinesBreaksInTasks ? Environment.NewLine : "";
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Total record count: " + done.Results.Count);
                foreach (ReportRecord record in done.Results)
                {
                    sb.AppendLine("********************");
                    foreach (BaseReportField field in fields)
                    {
                        // A missing value is null, and Convert.ToString turns null into an empty
                        // string, which the next line replaces with a single space.
                        string fieldValue = Convert.ToString(record.FieldItems.GetValueOrDefault(field.Id));
                        // Only CRLF pairs are replaced with spaces; a lone LF or CR stays in the
                        // text.
                        fieldValue = string.IsNullOrEmpty(fieldValue) ? " " : fieldValue.Replace("\r\n", " ");
                        sb.AppendLine(field.DisplayName + ": " + fieldValue + lineEnd);
                    }
                }
                // The task's own body comes first, followed by the record listing.
                emailBody = string.IsNullOrEmpty(emailBody) ? sb.ToString() : emailBody + Environment.NewLine + sb.ToString();
            }
            else
            {
                ExportFormats format = AttachmentFormats[task.EmailFormat];
                // The task's export file is reused when its format matches. For example, an XLSX
                // export with SEND_EXCEL attaches that file, while the same export with SEND_CSV
                // writes a temporary CSV to the temp folder. tempPath is set only in that second
                // case.
                attachmentPath = exportPath != null && task.ExportFormat == format ? exportPath
                    : tempPath = Export(format, Path.Combine(Path.GetTempPath(), "ADFastReporter_" + DateTime.Now.ToString("yyyyMMddhhmmss")), reportForm, done, fields);
            }

            try
            {
                using Stream attachment = attachmentPath != null ? File.OpenRead(attachmentPath) : null;
                // Without a subject set on the task, the subject becomes the form name in quotes
                // followed by "report results".
                string subject = string.IsNullOrEmpty(task.EmailSubject) ? "'" + reportForm.Name + "' report results" : task.EmailSubject;
                // The attachment is named from the form name, today's date as yyyyMMdd and the
                // file's extension. An empty body gets a short default text.
                EmailHelper.SendEmail(_settings.GetEmailSettings(), task.EmailTo, task.EmailCC, subject,
                    string.IsNullOrEmpty(emailBody) ? "Report result in attachment." : emailBody,
                    attachment, attachmentPath != null ? reportForm.Name + DateTime.Now.ToString("yyyyMMdd") + Path.GetExtension(attachmentPath) : null);
                _log.LogInformation("Message sent successfully.");
                return true;
            }
            finally
            {
                // The attachment stream is disposed when the try block ends, before this finally
                // runs, so the temporary file is closed before it is deleted, whether sending
                // succeeded or threw.
                if (tempPath != null)
                    File.Delete(tempPath);
            }
        }
    }
}
