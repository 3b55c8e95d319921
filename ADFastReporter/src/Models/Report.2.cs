using ADFastReporter.Models.ReportFields;
using System;

namespace ADFastReporter.Models
{
    /// <summary>
    /// Stored report with its metadata, text fields and raw byte payload.
    /// </summary>
    public class Report
    {
        public int Id { get; set; }
        public int ConnectionId { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }

        public string Errors { get; set; }

        public string FilterDesc { get; set; }

        // NIS2 Compliance Support - Added fields for compliance tracking
        public string NIS2Category { get; set; } = "";
        /// <summary>
        /// The three NIS2 properties start as empty text and false, so a new Report has defined
        /// values even when they are never set.
        /// </summary>
        public bool NIS2NotificationRequired { get; set; } = false;
        public string NIS2Severity { get; set; } = "";

        public string Notes { get; set; }

        public int RecordCount { get; set; }

        public int ReportFormId { get; set; }

        /// <summary>
        /// Raw byte payload; its layout is decided by the code that writes and reads it.
        /// </summary>
        public byte[] Values { get; set; }
    }
}
