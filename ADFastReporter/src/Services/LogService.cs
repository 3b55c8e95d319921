using ADFastReporter.Database;
using ADFastReporter.Models;
using System;
using System.Threading.Tasks;

namespace ADFastReporter.Services
{
    /// <summary>
    /// Writes NIS2 events to the NIS2Events table. NIS2EventLogger is the same service under the
    /// name the programs register.
    /// </summary>
    public class LogService
    {
        private readonly SQLiteDbContext _db;

        public LogService(SQLiteDbContext db)
        {
            _db = db;
        }

        public async Task LogNIS2EventAsync(NIS2Event nis2Event)
        {
            _db.NIS2Events.Add(nis2Event);
            await _db.SaveChangesAsync();
        }

        public void LogToConsole(string message)
        {
            Console.WriteLine(message);
        }
    }
}
