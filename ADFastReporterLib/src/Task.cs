using System;

namespace ADFastReporterLib
{
    /// <summary>
    /// A scheduled report task, as stored in TASKS. Export formats: 10 CSV, 11 CSV appended, 20
    /// XLSX, 30 HTML. E-mail formats: 100 body text, 110 CSV, 120 XLSX, 130 HTML attachment.
    /// </summary>
    public class Task
    {
        public int _ID { get; private set; }
        public int ReportFormId { get; set; }
        public int ReportTypeId { get; set; }
        public bool ExportToFile { get; set; }
        public int ExportFormat { get; set; }
        public bool SendEmail { get; set; }
        public int EmailFormat { get; set; }
        public string EmailTo { get; set; }
        public string EmailCC { get; set; }
        public string EmailSubject { get; set; }
        public string EmailBody { get; set; }
        public bool SaveInDB { get; set; }
        public string ConnectionId { get; set; }
        public string ExportPath { get; set; }
        public string FileNameMask { get; set; }
        public string DisplayAttributes { get; set; }
        /// <summary>
        /// Report form and connection names, filled only when read from the database.
        /// </summary>
        public string ReportName { get; set; }
        public string ConnectionName { get; set; }

        public Task(int id, int reportFormId, bool exportToFile, int exportFormat, bool sendEmail, int emailFormat, string emailTo,
            bool saveInDB, string connectionId, string exportPath, string emailCC, string emailSubject, string emailBody,
            string fileNameMask, string displayAttributes)
        {
            _ID = id;
            ReportFormId = reportFormId;
            ExportToFile = exportToFile;
            ExportFormat = exportFormat;
            SendEmail = sendEmail;
            EmailFormat = emailFormat;
            EmailTo = emailTo;
            SaveInDB = saveInDB;
            ConnectionId = connectionId;
            ExportPath = exportPath;
            EmailCC = emailCC;
            EmailSubject = emailSubject;
            EmailBody = emailBody;
            FileNameMask = fileNameMask;
            DisplayAttributes = displayAttributes;
        }

        /// <summary>
        /// Built from a TASKS row joined with REPORTS and CONNECTIONS; the joined columns are null
        /// when the report or the connection is gone.
        /// </summary>
        public Task(object id, object reportFormId, object exportToFile, object exportFormat, object sendEmail, object emailFormat, object emailTo,
            object saveInDB, object connectionId, object exportPath, object emailCC, object emailSubject, object emailBody,
            object fileNameMask, object displayAttributes, object reportTypeId, object reportName, object connectionName)
            : this(Convert.ToInt32(id), Convert.ToInt32(reportFormId), Convert.ToBoolean(exportToFile), Convert.ToInt32(exportFormat),
                  Convert.ToBoolean(sendEmail), Convert.ToInt32(emailFormat), Convert.ToString(emailTo), Convert.ToBoolean(saveInDB),
                  Convert.ToString(connectionId), Convert.ToString(exportPath), Convert.ToString(emailCC), Convert.ToString(emailSubject),
                  Convert.ToString(emailBody), Convert.ToString(fileNameMask), Convert.ToString(displayAttributes))
        {
            if (DBHelper.CheckNotNull(reportTypeId))
                ReportTypeId = Convert.ToInt32(reportTypeId);
            ReportName = Convert.ToString(reportName);
            ConnectionName = Convert.ToString(connectionName);
        }

        /// <summary>
        /// Expands %REPORT_NAME%, %REPORT_CATEGORY%, %DATE% (yyyyMMdd) and %DATETIME%
        /// (yyyyMMdd_HHmmss) in the mask; other text stays as typed.
        /// </summary>
        public static string GetFileName(string mask, string reportName, string reportCategory)
        {
            if (String.IsNullOrEmpty(mask))
                return mask;
            return mask.Replace("%REPORT_NAME%", reportName)
                       .Replace("%REPORT_CATEGORY%", reportCategory)
                       .Replace("%DATE%", DateTime.Today.ToString("yyyyMMdd"))
                       .Replace("%DATETIME%", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
        }
    }
}
