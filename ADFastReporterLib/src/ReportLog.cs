using System;
using System.Globalization;

namespace ADFastReporterLib
{
    /// <summary>
    /// One saved run of a report, as stored in REPORT_LOG.
    /// </summary>
    public class ReportLog
    {
        public int _ID { get; private set; }
        public string Name { get; set; }
        /// <summary>
        /// Parsed from the stored DBHelper.DTFormat text, local time.
        /// </summary>
        public DateTime Created { get; private set; }
        public string CreatedBy { get; set; }
        public string ConnId { get; set; }
        public int RecordCount { get; set; }
        public string Notes { get; set; }

        public ReportLog(object id, object name, object created, object createdBy, object connId, object recordCount, object notes)
        {
            _ID = Convert.ToInt32(id);
            Name = Convert.ToString(name);
            Created = DateTime.ParseExact(Convert.ToString(created), DBHelper.DTFormat, CultureInfo.InvariantCulture);
            CreatedBy = Convert.ToString(createdBy);
            ConnId = Convert.ToString(connId);
            RecordCount = Convert.ToInt32(recordCount);
            Notes = Convert.ToString(notes);
        }
    }
}
