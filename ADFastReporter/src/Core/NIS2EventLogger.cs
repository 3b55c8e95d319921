using ADFastReporter.Database;
using ADFastReporter.Services;

namespace ADFastReporter.Core
{
    /// <summary>
    /// The NIS2 event log as the programs register it; the work is done by LogService.
    /// </summary>
    public class NIS2EventLogger : LogService
    {
        public NIS2EventLogger(SQLiteDbContext db) : base(db)
        {
        }
    }
}
