using System;

namespace ADFastReporter.Models
{
    /// <summary>
    /// Represents a security event for NIS2 compliance logging.
    /// </summary>
    public class NIS2SecurityEvent
    {
        /// <summary>
        /// Timestamp of the event
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Type of event (Query Execution, Data Export, etc.)
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Description of the event
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// User account that performed the action
        /// </summary>
        public string UserAccount { get; set; }

        /// <summary>
        /// Affected AD object (if applicable)
        /// </summary>
        public string AffectedObject { get; set; }

        /// <summary>
        /// NIS2 event category
        /// </summary>
        public NIS2EventCategory Category { get; set; }

        /// <summary>
        /// Severity level
        /// </summary>
        public NIS2Severity Severity { get; set; }

        /// <summary>
        /// Whether compliance notification is required
        /// </summary>
        public bool RequiresNotification { get; set; }

        /// <summary>
        /// Report or query name (if applicable)
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Number of records affected/returned
        /// </summary>
        public int RecordCount { get; set; }
    }
}
