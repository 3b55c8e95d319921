namespace ADFastReporterLib
{
    public class Report
    {
        /// <summary>
        /// Report type ids for which a ManagedBy filter uses the managedBy attribute: 30 Groups and
        /// 80 Organizational Units.
        /// </summary>
        public enum ReportType
        {
            UsersAndGroups = 30,
            GroupsAndUsers = 80
        }
    }
}
