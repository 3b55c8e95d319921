/*
 * Runs one stored report task from start to finish. The constructor loads the task, its report
 * form, its connection and the fields to show from the settings database. Run then starts a
 * Generator on a new thread and returns at once. When the generator raises ReportDone,
 * OnReportDone keeps the results, writes the export file if the task asks for one, and then sends
 * the email. ExportToFile records its outcome in Exported and ExportPath. SendEmail reads those
 * two fields to decide whether it can attach the file already written or must write a temporary
 * one and delete it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;


namespace ADFastReporterLib
{
    public enum ExportFormats { CSV = 1, EXCEL, HTML, CSV_APPEND, Excel = EXCEL};

    public class TaskRunner
    {
        /// <summary>
        /// Stays null if the database cannot be initialised or the task id is not found, and Run
        /// then does nothing.
        /// </summary>
        private Task task;
        private ReportForm reportForm;
        private Connection connection;
        private List<ReportField> selectedFields;
        private ReportType reportType;
        /// <summary>
        /// Set only by OnReportDone, so the export and email steps must run after the generator has
        /// reported.
        /// </summary>
        private List<ReportRecord> resultItems;
        private String errors;
        private String ReportLogNotes;
        /// <summary>
        /// Shared state between ExportToFile and SendEmail: they hold the outcome and full path of
        /// the most recent export call.
        /// </summary>
        private Boolean Exported = false;
        private string ExportPath = "";
        
        private DBHelper dbHelper;
               

        public TaskRunner(int taskId, String connectionPassword)
        {            
            Logger.WriteLog("Looking for a database.");
            dbHelper = new DBHelper();
            if (!dbHelper.Init(true))
            {
                Logger.WriteLog("Cannot initialize database.");
                return;
            }
            Logger.WriteLog("Database found in "+dbHelper.DBLocationInfo);
            Logger.WriteLog("Loading task settings.");
            task = dbHelper.GetTaskById(taskId);
            if (task != null)
            {
                Logger.WriteLog("Task settings loaded.");
                reportType = new ReportType(task.ReportTypeId);
                List<ReportField> reportTypeFields = reportType.GetFields();
                reportForm = dbHelper.GetReportFormById(task.ReportFormId, reportTypeFields);
                connection = dbHelper.GetConnectionById(task.ConnectionId);

                // An empty or null password keeps the one stored with the connection.
                if (!String.IsNullOrEmpty(connectionPassword)) {
                    connection.Password = connectionPassword;                
                }

                selectedFields = new List<ReportField>();
                
                // Display fields come from the task first and from the report form second. If
                // neither has any, the "name" field is used. The ids are comma-separated, and a
                // field is added in the order its id appears.
                if (!String.IsNullOrEmpty(task.DisplayAttributes))
                {
                    String[] fieldsArray = task.DisplayAttributes.Split(',');
                    foreach (string s in fieldsArray)
                    {
                        foreach (ReportField rf in reportTypeFields)
                        {
                            // Convert.ToInt32 throws on a piece that is not an integer. An id that
                            // matches no field of the report type is skipped without notice.
                            if (rf._ID == Convert.ToInt32(s))
                            {
                                selectedFields.Add(rf);
                                break;
                            }
                        }
                    }

                }
                else
                {
                    if (!String.IsNullOrEmpty(reportForm.DisplayAttributes))
                    {
                        String[] fieldsArray = reportForm.DisplayAttributes.Split(',');
                        foreach (string s in fieldsArray)
                        {
                            foreach (ReportField rf in reportTypeFields)
                            {
                                if (rf._ID == Convert.ToInt32(s))
                                {
                                    selectedFields.Add(rf);
                                    break;
                                }
                            }
                        }

                    } else
                    {
                        Logger.WriteLog("Warning: Task with ID '" + task._ID + "' do not have any display fields configured. Field 'name' will be used.");                       
                        // If the report type has no "name" field either, selectedFields stays
                        // empty.
                        ReportField nameField=reportType.GetFieldByName("name");
                        if (nameField!=null)
                            selectedFields.Add(nameField);
                    }
                }
                

            }
            else
            {
                Logger.WriteLog("Task not found with ID = "+taskId);
            }

        }

        void OnReportDone(object sender, Generator.ReportDoneArgs e)
        {
            resultItems = e.Results;
            errors = e.Errors;
            ReportLogNotes = e.Notes;
            // Export runs before email on purpose, because SendEmail reuses the exported file when
            // the formats match.
            Logger.WriteLog(DateTime.Now.ToLongTimeString()+": Done. Found: " + resultItems.Count + " records.");
            if (task.ExportToFile && resultItems.Count > 0) {
                // When the mask gives nothing, the name falls back to the form name plus today's
                // date, for example "Users20240105".
                String exportFileName = Task.GetFileName(task.FileNameMask, reportForm.Name, reportType.Name);
                if (String.IsNullOrEmpty(exportFileName)) {
                    exportFileName = reportForm.Name + DateTime.Today.ToString("yyyyMMdd");
                }
                ExportToFile(task.ExportFormat, task.ExportPath, exportFileName);            
            }
            if (task.SendEmail) {
                if (Options.HaveValidEmailSettings())
                {
                    SendEmail(task.EmailFormat, task.EmailTo);
                }
                else
                    Logger.WriteLog("No valid email settings found. Please check all settings in Tools/Options/Email.");
            }
        }

        /// <summary>
        /// Progress of type "Task" is logged without a timestamp. Every other type is logged with
        /// the time and the type.
        /// </summary>
        void OnWorkerProgressChanged(object sender, Generator.ProgressChangedArgs e)
        {
            if (e.Type.Equals("Task"))
                Logger.WriteLog("Current task: " + e.Progress);
            else
                Logger.WriteLog(DateTime.Now.ToLongTimeString() + ": " + e.Type+ " - " + e.Progress);
        }

        public void Run()
        {
            if (task != null) {
                // The negated SaveInDB flag is passed so the generator knows whether results are
                // to be kept in the database.
                Generator generator = new Generator(this.connection, this.reportForm, this.selectedFields, !this.task.SaveInDB, Options.DNFormat);
                generator.ProgressChanged += new EventHandler<Generator.ProgressChangedArgs>(OnWorkerProgressChanged);
                generator.ReportDone += new EventHandler<Generator.ReportDoneArgs>(OnReportDone);
                // The report is generated off the calling thread, so Run returns before any
                // results exist. All further work happens in OnReportDone.
                Thread thread = new Thread(new ThreadStart(generator.GenerateVoid));
                thread.Start();
            }
        }

        private void ExportToFile(int format, String path, String fileName)
        {
            bool exported = false;
            Logger.WriteLog("Exporting report to " + GetExportFileTypeName(format) + " file in path " + path);
                       
            List<String> headers = new List<string>();
            // The header order follows selectedFields.
            foreach (ReportField msqld in selectedFields)
            {
                headers.Add(msqld.DisplayName);
            }

            List<List<Object>> items = new List<List<Object>>();
            foreach (ReportRecord result in resultItems)
            {
                // Each row takes its values in the enumeration order of the record's FieldItems.
                // The columns line up with the headers only if that order matches selectedFields.
                List<Object> resultItem = new List<Object>(result.FieldItems.Values);
                items.Add(resultItem);
            }

            // Formats 10 and 11 both write a .csv file. Passing true for 11 selects the exporter's
            // append mode.
            if (format == 10 || format == 11)
            {
                ExportPath = Path.Combine(path, fileName + ".csv");
                ReportCSVExporter export = new ReportCSVExporter(
                    headers, items, ExportPath, format == 11);
                exported = export.Export();
            }

            if (format == 20)
            {
                ExportPath = Path.Combine(path, fileName + ".xlsx");
                ReportExcelExporter export = new ReportExcelExporter(
                    headers, items, ExportPath);
                exported = export.Export();
            }

            // The HTML format setting picks the extra content. 1 passes the stored internal CSS, 2
            // passes the stored template path, and any other value passes an empty string.
            if (format == 30)
            {                                
                int htmlFormat = Options.GetHTMLFormat(dbHelper);
                String htmlContent = string.Empty;
                if (htmlFormat==1) {
                    htmlContent = dbHelper.ReadSetting(Options.INTERNAL_CSS);                 
                }
                if (htmlFormat==2) {
                    htmlContent = dbHelper.ReadSetting(Options.HTML_TEMPLATE_PATH); 

                }

                ExportPath = Path.Combine(path, fileName + ".html");
                ReportHTMLExporter export = new ReportHTMLExporter(
                    headers, items, ExportPath, htmlFormat, htmlContent);
                exported = export.Export();
            }
            
            // Set after every call. An unrecognised format leaves it false and leaves ExportPath
            // at its previous value.
            this.Exported = exported;
        }

        #region Helper methods
        /// <summary>
        /// Gives a display name for log messages only. Unknown codes return an empty string.
        /// </summary>
        private String GetExportFileTypeName(int exportFormat)
        {
            switch (exportFormat)
            {
                case 10: return "CSV";
                case 11: return "CSV(append)";
                case 20: return "XLSX";
                case 30: return "HTML";
                default: return "";
            }
        }
        #endregion


        /// <summary>
        /// Format 100 puts the report text in the body. Formats 110, 120 and 130 attach a CSV, XLSX
        /// or HTML file. Any other format sends the body alone.
        /// </summary>
        private void SendEmail(int format, String emailTo)
        {            
            String attachmentExt = "";
            String exportFliePathTemp = "";
            String emailBody = task.EmailBody;
            bool haveAttachment = false;
            if (format == 100)
            {
                List<String> headers = new List<string>();
                foreach (ReportField msqld in selectedFields)
                {
                    headers.Add(msqld.DisplayName);
                }

                List<List<Object>> items = new List<List<Object>>();
                foreach (ReportRecord result in resultItems)
                {
                    List<Object> resultItem = new List<Object>(result.FieldItems.Values);
                    items.Add(resultItem);
                }                

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Total record count: " + items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    sb.AppendLine("********************");
                    // Each row must hold at least as many values as there are headers, because
                    // values are read by header index.
                    for (int j = 0; j < headers.Count; j++)
                    {
                        // Empty values become a single space and CRLF pairs are flattened to
                        // spaces, so each field stays on one line. The extra "\r\n" leaves a blank
                        // line between fields.
                        string fieldValue = Convert.ToString(items[i][j]);
                        if (String.IsNullOrEmpty(fieldValue))
                            fieldValue = " ";
                        else
                            fieldValue = fieldValue.Replace("\r\n", " ");

                        sb.AppendLine(headers[j] + ": " + fieldValue+"\r\n");
                    }
                }
                // The generated listing is appended after any body text set on the task.
                if (String.IsNullOrEmpty(emailBody))
                    emailBody = sb.ToString();
                else
                    emailBody = emailBody + Environment.NewLine + sb.ToString();
            }
            if (format == 110)
            {
                attachmentExt = "csv";
                // The file written by the task's own export is reused only if it was written,
                // succeeded and has the same format. For example, a task that exported XLSX (20)
                // but emails CSV gets a new temporary CSV file.
                if (!task.ExportToFile || !Exported || task.ExportFormat!=10)
                {
                    ExportToFile(10, Path.GetTempPath(), "ADFastReporter_" + DateTime.Now.ToString("yyyyMMddhhmmss"));
                    // Only temporary exports are recorded here, so the finally block never deletes
                    // the task's own export file.
                    exportFliePathTemp = ExportPath;
                }
                haveAttachment = true;
            }
            if (format == 120)
            {
                attachmentExt = "xlsx";
                if (!task.ExportToFile || !Exported || task.ExportFormat != 20)
                {
                    ExportToFile(20, Path.GetTempPath(), "ADFastReporter_" + DateTime.Now.ToString("yyyyMMddhhmmss"));
                    exportFliePathTemp = ExportPath;
                }
                haveAttachment = true;
            }
            if (format == 130)
            {
                attachmentExt = "html";
                if (!task.ExportToFile || !Exported || task.ExportFormat != 30)
                {
                    ExportToFile(30, Path.GetTempPath(), "ADFastReporter_" + DateTime.Now.ToString("yyyyMMddhhmmss"));
                    exportFliePathTemp = ExportPath;
                }
                haveAttachment = true;
            }

            //get file stream of attached file
            Stream attachmentFileStream = null;
            try
            {                                
                if (haveAttachment)
                {
                    // Opens whichever file ExportToFile wrote last. If that export failed, this
                    // throws and the exception is logged below.
                    attachmentFileStream = new System.IO.FileStream(ExportPath, FileMode.Open);
                }

                String emailSubject = string.Empty;
                if (String.IsNullOrEmpty(task.EmailSubject))
                    emailSubject = "'" + reportForm.Name + "' report results";
                else
                    emailSubject = task.EmailSubject;
                               

                // No email is sent when the task has no recipient, even after a temporary file has
                // been written.
                if (!String.IsNullOrEmpty(task.EmailTo))
                {                    
                    // An empty body is replaced by a short note that the result is attached. The
                    // attachment is named from the form name, today's date and the extension
                    // chosen above.
                    if (EmailHelper.SendEmail(Options.GetEmailSettings(), task.EmailTo, task.EmailCC,
                            emailSubject, String.IsNullOrEmpty(emailBody) ? "Report result in attachment.": emailBody,
                            attachmentFileStream, reportForm.Name + DateTime.Now.ToString("yyyyMMdd") + "."+attachmentExt))
                        Logger.WriteLog("Message sent successfully.");                                      
                }
            }
            catch(Exception e)
            {
                Logger.WriteLog("Unexpected error on reading attachment file and sending email.", e);
            }
            finally
            {
                // The stream is closed before deletion because it opens the file without delete
                // sharing, so the delete would fail while it is open.
                if (attachmentFileStream != null)
                    attachmentFileStream.Dispose();
                //try to delete temp attachment file
                try
                {                    
                    // A failed delete is logged and not rethrown, so cleanup problems never escape
                    // SendEmail.
                    if (!String.IsNullOrEmpty(exportFliePathTemp) && File.Exists(exportFliePathTemp))
                        File.Delete(exportFliePathTemp);
                }
                catch (Exception e)
                {
                    Logger.WriteLog("Unexpected error while deleting temp file - "+exportFliePathTemp, e);
                }
            }
        }
        
    }
    
}
