/*
 * Stores user settings as string values, with one row per option. The option enum itself is the
 * key, so each option has at most one row.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace ADFastReporter.Models
{
    public partial class UserSetting : ObservableObject
    {
        /// <summary>
        /// This attribute applies to Id below. The key is never generated by the database, so the
        /// caller must set the option when adding a row.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]

        public Option Id { get; set; }
        [ObservableProperty]
        private string value;

        /// <summary>
        /// Members take numbers by position, starting at 0. If the key is stored as its number,
        /// which is the default for Entity Framework enums, inserting or reordering members changes
        /// which saved row each option reads, so new options belong at the end.
        /// </summary>
        public enum Option
        {
            AutoCheckForUpdates,
            UserID,
            LastLogonSettings,
            FreeKey,
            LicenseKey,
            InitDataVersion,
            DebugPath,
            ShowSearchHelper,
            ShowAfterSearchHelper,
            NoReportLog,
            DNFormat,
            UseGCForUniversalGroups,
            ShowLDAPNameOnly,
            ExtraLinesBreaksInTasks,
            DBLocation,
            SMTPServerName,
            SMTPServerPort,
            SMTPUseSSL,
            SMTPEmailFrom,
            SMTPDefaultEmail,
            SMTPUserName,
            SMTPUserPass,
            UseCustomHTML,
            InternalCSS,
            HTMLTemplatePath,
            HTMLFormat,
            XLSXDateTimeFormat,
            SaveReportsWithResults,
            LicenseKey2,          
            LastLicenseReminderDismissed,
            LicenseDismissCount,
            EnabledComplianceStandards,
            DefaultComplianceStandard,
            ComplianceEmailAlerts,
        };
    }
}
