/*
 * Holds one recorded security event with its notification, review and resolution state. From
 * Timestamp and the two notification flags it works out how many whole hours remain in a 24-hour
 * notification window. StatusDisplay builds on HoursUntilDeadline to turn that count into a status
 * label.
 */
using System;

namespace ADFastReporter.Models
{
    /// <summary>
    /// Represents a security event for NIS2 compliance tracking
    /// </summary>
    public class NIS2Event
    {
        public int Id { get; set; }
        public DateTime Timestamp { get; set; }
        public string EventType { get; set; }
        public string Description { get; set; }
        public string UserAccount { get; set; }
        public string AffectedObject { get; set; }
        public NIS2EventCategory Category { get; set; }
        public NIS2Severity Severity { get; set; }
        public bool RequiresNotification { get; set; }
        public bool NotificationSent { get; set; }
        public DateTime? NotificationSentAt { get; set; }
        public bool NotificationPending { get; set; }
        public DateTime? ReviewedAt { get; set; }
        public string ComplianceOfficerNotes { get; set; }
        public string ReportName { get; set; }
        public int RecordCount { get; set; }
        public bool IsResolved { get; set; }
        public string ResolvedBy { get; set; }
        public DateTime? ResolvedAt { get; set; }

        /// <summary>
        /// Gets the number of hours remaining before the 24-hour notification deadline
        /// NIS2 requires incident notifications within 24 hours
        /// </summary>
        public int HoursUntilDeadline
        {
            get
            {
                // Events that need no notification, or already have one sent, report 0.
                // StatusDisplay checks both cases before reading this value, so a 0 there means
                // overdue only for pending events.
                if (!RequiresNotification || NotificationSent)
                    return 0;
                
                var deadline = Timestamp.AddHours(24);
                // DateTime subtraction ignores DateTimeKind, so Timestamp has to be in local time
                // for this difference to match DateTime.Now.
                var hoursRemaining = (deadline - DateTime.Now).TotalHours;
                // The cast truncates toward zero, and Max turns any past deadline into 0. For
                // example, 3.9 hours left gives 3, and -2.5 gives 0.
                return Math.Max(0, (int)hoursRemaining);
            }
        }

        /// <summary>
        /// Gets a human-readable status for the NIS2 notification
        /// </summary>
        public string StatusDisplay
        {
            get
            {
                if (!RequiresNotification)
                    return "No Action Required";
                
                if (NotificationSent)
                    return "Notification Sent";
                
                var hours = HoursUntilDeadline;
                // Less than one full hour left truncates to 0 and counts as OVERDUE. Otherwise 4
                // gives URGENT, 5 gives Soon and 9 gives Pending.
                if (hours <= 0)
                    return "OVERDUE";
                else if (hours <= 4)
                    return "URGENT";
                else if (hours <= 8)
                    return "Soon";
                else
                    return "Pending";
            }
        }
    }
}
