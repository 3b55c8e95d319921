using System;
using System.IO;
using Microsoft.Win32.TaskScheduler;
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using ADFastReporter.Export;

namespace ADFastReporter.Models
{
    /// <summary>
    /// Task definition. Class for the ScheduledTasks database table
    /// Inherits from ObservableObject to enable PropertyChanged events
    /// for properties marked with [ObservableProperty]
    /// </summary>
    public partial class TaskDefinition : ObservableObject
    {
        // Observable properties - automatically raise PropertyChanged when changed
        // C# field names start with lower case for backing fields
        // The source generator creates properties that start with uppercase (e.g., Id instead of id)
        [ObservableProperty]
        private int id;

        [ObservableProperty]
        private string? name = "New task";

        [ObservableProperty]
        private string? description = "Automated AD reporting generation";

        [ObservableProperty]
        private string? runAsUsername;

        [ObservableProperty]
        private TaskUserMode userMode = TaskUserMode.RunWhetherUserIsLoggedOnOrNot;

        [ObservableProperty]
        private int connectionId;

        /// <summary>
        /// The navigation uses the ConnectionId property above as its foreign key.
        /// </summary>
        [ObservableProperty]
        [ForeignKey("ConnectionId")]
        private Connection? connection;

        [ObservableProperty]
        private int reportFormId;

        [ObservableProperty]
        [ForeignKey("ReportFormId")]
        private ReportForm? reportForm;

        [ObservableProperty]
        private string? displayAttributes;

        [ObservableProperty]
        private bool saveInDB;

        [ObservableProperty]
        private bool exportToFile;

        [ObservableProperty]
        private string? exportPath = string.Empty;

        [ObservableProperty]
        private ExportFormats exportFormat;

        [ObservableProperty]
        private string? fileNameMask = string.Empty;

        [ObservableProperty]
        private bool sendEmail;

        [ObservableProperty]
        private EmailFormats emailFormat = EmailFormats.SEND_TEXT;

        [ObservableProperty]
        private string? emailTo = string.Empty;

        [ObservableProperty]
        private string? emailCC = string.Empty;

        [ObservableProperty]
        private string? emailSubject = string.Empty;

        [ObservableProperty]
        private string? emailBody = string.Empty;

        private bool _createWinTask;

        private DateTime _startDate = DateTime.Now;

        private int _dailyInterval = 1;

        [ObservableProperty]
        private bool enableDebugLogging;

        /// <summary>
        /// These strings must match the property names they stand for, or PropertyChanged will not
        /// reach bindings.
        /// </summary>
        public const string TaskStatePropertyName = "TaskState";
        public const string LastRunPropertyName = "LastRun";
        public const string NextRunPropertyName = "NextRun";
        public const string TaskSchedulePropertyName = "TaskSchedule";
        public const string TaskRunAsUsernamePropertyName = "TaskRunAsUsername";

        /// <summary>
        /// This is not stored in the table. RefreshTriggers fills it from the scheduler trigger.
        /// </summary>
        [NotMapped]
        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                // Use SetProperty to update backing field and raise PropertyChanged
                SetProperty(ref _startDate, value);
            }
        }

        [NotMapped]
        public int DailyInterval
        {
            get => _dailyInterval;
            set
            {
                SetProperty(ref _dailyInterval, value);
            }
        }

        /// <summary>
        /// State to indicate whether or not create WIndows task automatically
        /// </summary>
        [NotMapped]
        public bool CreateWinTask
        {
            get => _createWinTask;
            set
            {
                SetProperty(ref _createWinTask, value);
            }
        }

        private readonly DateTime neverRunDate = new DateTime(1999, 11, 30);

        /// <summary>
        /// State of task
        /// </summary>
        [NotMapped]
        public string TaskState => ScheduledTask?.State.ToString() ?? "Error";

        /// <summary>
        /// Last run time of task
        /// </summary>
        [NotMapped]
        public DateTime? LastRun
        {
            get
            {
                if (ScheduledTask != null)
                {
                    // A LastRunTime equal to neverRunDate is returned as DateTime.MinValue, so
                    // callers get MinValue for that case and null only when no task is linked.
                    return ScheduledTask.LastRunTime == neverRunDate
                        ? (DateTime?)DateTime.MinValue
                        : ScheduledTask.LastRunTime;
                }
                return null;
            }
        }

        /// <summary>
        /// Next run time of task
        /// </summary>
        [NotMapped]
        public DateTime? NextRun
        {
            get
            {
                // The value is null when no scheduler task is linked.
                return ScheduledTask != null
                    ? (DateTime?)ScheduledTask.NextRunTime
                    : null;
            }
        }

        /// <summary>
        /// Task schedule
        /// </summary>
        [NotMapped]
        public string TaskSchedule
        {
            // Only the first trigger is shown. The result is empty when the task has no triggers,
            // and "Unknown" when no task is linked.
            get
            {
                // Acceptable values for TriggerType are : BootTrigger, DailyTrigger, EventTrigger,
                // IdleTrigger, LogonTrigger, MonthlyDOWTrigger, MonthlyTrigger, RegistrationTrigger,
                // SessionStateChangeTrigger, TimeTrigger, and WeeklyTrigger
                return ScheduledTask != null
                    ? (ScheduledTask.Definition.Triggers.Count > 0
                        ? ScheduledTask.Definition.Triggers[0].ToString()
                        : string.Empty)
                    : "Unknown";
            }
        }

        /// <summary>
        /// Task user name
        /// </summary>
        [NotMapped]
        public string TaskRunAsUsername => ScheduledTask?.Definition.Principal.UserId ?? "Unknown";

        /// <summary>
        /// Scheduled windows task
        /// </summary>
        [NotMapped]
        public Microsoft.Win32.TaskScheduler.Task? ScheduledTask { get; set; }

        /// <summary>
        /// Scheduled windows task command line
        /// </summary>
        public string CommandLine
        {
            get
            {
                // we should get the path of the assembly of the current executing process
                string? fileRealPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The executable path is quoted because the install directory may contain spaces.
                // The result has the form "<dir>\ADFastReporterCmd.exe" -t 5, and -d is appended
                // only when debug logging is enabled.
                return "\"" + Path.Combine(fileRealPath!, "ADFastReporterCmd.exe") + "\" -t " + Id.ToString()
                       + (EnableDebugLogging ? " -d" : "");
            }
        }

        /// <summary>
        /// Retrieve latest state of the task
        /// </summary>
        public void CheckState()
        {
            if (ScheduledTask != null)
            {
                var newTask = Utils.TaskSchedulerHelper.GetTaskState(ScheduledTask.Path);
                // If the lookup returns null, the previous task object is kept and no change is
                // raised.
                if (newTask != null)
                {
                    ScheduledTask = newTask;
                    // These properties have no setters, so bindings only refresh when the names
                    // are raised here.
                    OnPropertyChanged(TaskStatePropertyName);
                    OnPropertyChanged(LastRunPropertyName);
                    OnPropertyChanged(NextRunPropertyName);
                    OnPropertyChanged(TaskSchedulePropertyName);
                }
            }
        }

        /// <summary>
        /// Refreshes trigger-related observable properties when the task schedule changes
        /// </summary>
        /// <remarks>
        /// This method updates the StartDate and DailyInterval properties based on the
        /// current trigger configuration of the scheduled task. StartDate is updated if one
        /// trigger exists, and DailyInterval is updated if the first trigger is a Daily Task Trigger
        /// </remarks>
        public void RefreshTriggers()
        {
            // Only a single trigger maps onto StartDate and DailyInterval. With zero or several
            // triggers, both keep their current values.
            if (ScheduledTask != null && ScheduledTask.Definition.Triggers.Count == 1)
            {
                StartDate = ScheduledTask.Definition.Triggers[0].StartBoundary;
                if (ScheduledTask.Definition.Triggers[0].TriggerType == TaskTriggerType.Daily)
                {
                    // The TriggerType check above ensures this is a DailyTrigger.
                    DailyInterval = (ScheduledTask.Definition.Triggers[0] as DailyTrigger)!.DaysInterval;
                }
            }
        }

        /// <summary>
        /// Get the output file name replacing the %...% placeholders in the nameMask chain
        /// </summary>
        /// <param name="nameMask">The file Name Mask</param>
        /// <param name="reportName"></param>
        /// <param name="reportCategory"></param>
        /// <param name="totalRecords"></param>
        /// <returns></returns>
        public static string GetFileName(string nameMask,
                                         string reportName = "",
                                         string reportCategory = "",
                                         string totalRecords = "")
        {
            // Placeholders match case-insensitively, and unknown ones stay in the name as typed.
            // For example, "%report_name%_%TOTAL%.csv" with reportName "Users" and totalRecords
            // "42" gives "Users_42.csv". Omitted arguments default to empty, so their placeholders
            // are removed. Values are replaced in order, so a report name that contains a later
            // placeholder such as %TOTAL% is also expanded.
            return nameMask.Replace("%REPORT_NAME%", reportName, StringComparison.OrdinalIgnoreCase)
                           .Replace("%REPORT_CATEGORY%", reportCategory, StringComparison.OrdinalIgnoreCase)
                           .Replace("%DATE%", DateTime.Today.ToString("yyyyMMdd"), StringComparison.OrdinalIgnoreCase)
                           .Replace("%DATETIME%", DateTime.Now.ToString("yyyyMMdd_HHmmss"), StringComparison.OrdinalIgnoreCase)
                           .Replace("%TOTAL%", totalRecords, StringComparison.OrdinalIgnoreCase);
        }
    }
}
