/*
 * Sets up one upgraded copy of the shipped SQLite database for the "Lib database" test collection
 * and checks the data layer against it. The tests cover the upgrade itself, a failed upgrade
 * retried, and add, read, edit and delete for connections, report forms with filters, report logs
 * and tasks. xUnit creates the LibDatabase fixture once before the collection's first test and
 * disposes it after the last, and it runs the collection's tests one at a time. DBHelper here
 * therefore works on the fixture's copy, apart from the one test that briefly swaps
 * Options.DBLocation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ADFastReporterLib;
using Microsoft.Win32;
using Xunit;

namespace ADFastReporterLib.Tests
{
    /// <summary>
    /// A copy of the shipped database, upgraded by DBHelper.Init and set as Options.DBLocation
    /// for the tests of this collection; the previous location is put back afterwards.
    /// </summary>
    public class LibDatabase : IDisposable
    {
        private readonly string previousLocation;
        private readonly string folder;
        /// <summary>
        /// Init's result is kept rather than asserted, so a failed upgrade shows up as a failing
        /// test instead of a fixture error.
        /// </summary>
        public bool Initialized { get; }

        public LibDatabase()
        {
            folder = Path.Combine(Path.GetTempPath(), "adfr-lib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string copy = Path.Combine(folder, "ADFastReporterFreeDB.db");
            // The shipped database is looked up beside the test assembly, under Database.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "ADFastReporterFreeDB.db");
            // Working on a copy leaves the shipped file unchanged for the next run.
            File.Copy(shipped, copy);
            // Saved before switching so Dispose can put it back.
            previousLocation = Options.DBLocation;
            Options.DBLocation = copy;
            Initialized = new DBHelper().Init();
        }

        public void Dispose()
        {
            Options.DBLocation = previousLocation;
            // Mono writes registry changes to disk later; the test host may end before that.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Options.REG_PATH, true))
                key.Flush();
            // Pooled SQLite connections keep the file open; clearing them lets the folder be
            // deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Both DialogTests and LibDatabaseTests name this collection, so they share the one database
    /// and never run in parallel.
    /// </summary>
    [CollectionDefinition("Lib database")]
    public class LibDatabaseCollection : ICollectionFixture<LibDatabase> { }

    [Collection("Lib database")]
    public class LibDatabaseTests
    {
        private readonly LibDatabase database;
        private readonly DBHelper db = new DBHelper();

        public LibDatabaseTests(LibDatabase database)
        {
            this.database = database;
        }

        [Fact]
        public void InitUpgradesTheShippedDatabaseAndEveryReportTypeLoads()
        {
            Assert.True(database.Initialized);
            // The upgrade ends at version 23.
            Assert.Equal("23", db.ReadSetting("DB_VERSION"));
            // Every listed report type must have fields and at least one report after the upgrade.
            foreach (int typeId in new[] { 10, 20, 30, 40, 50, 60, 70, 80 })
            {
                ReportType reportType = new ReportType(typeId);
                Assert.NotEmpty(reportType.FieldsList);
                Assert.NotEmpty(reportType.LoadReports());
            }
            // Upgrade step 12 adds three filters to the built-in form REPORT_144, found by the code
            // step 4 gave it.
            ReportForm hidden = new ReportType(40).LoadReports().Single(r => r.Name == "Users that are hidden from exchange address list");
            Assert.Equal(new[] { 1152, 1154, 1156, 1167 }, hidden.Filters.Select(f => f.FieldID).OrderBy(id => id));
        }

        [Fact]
        public void AFailedUpgradeLeavesTheDatabaseAsItWasSoTheNextStartUpgradesIt()
        {
            // A separate copy, so breaking its counter leaves the fixture's database alone.
            string copy = Path.Combine(Path.GetTempPath(), "adfr-upgrade-" + Guid.NewGuid().ToString("N") + ".db");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "ADFastReporterFreeDB.db"), copy);
            string previousLocation = Options.DBLocation;
            try
            {
                // Step 10 stops the upgrade, after steps 4 to 9 ran, when the attribute counter is not
                // where it expects.
                Execute(copy, "update sqlite_sequence set seq = 1300 where name = 'ATTRIBUTES'");
                Options.DBLocation = copy;
                Assert.False(new DBHelper().Init());
                // With the counter back at 1287 the same copy upgrades fully, showing the failed
                // attempt left it upgradable on the next start.
                Execute(copy, "update sqlite_sequence set seq = 1287 where name = 'ATTRIBUTES'");
                Assert.True(new DBHelper().Init());
                Assert.Equal("23", new DBHelper().ReadSetting("DB_VERSION"));
            }
            finally
            {
                Options.DBLocation = previousLocation;
                // Clears pooled connections to the copy so it can be deleted.
                SQLiteConnection.ClearAllPools();
                File.Delete(copy);
            }
        }

        private static void Execute(string dbFile, string sql)
        {
            // A fresh connection per statement, closed on leaving the block, so no handle to the
            // copy outlives the edit.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + dbFile))
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void ConnectionsAreAddedReadEditedAndDeleted()
        {
            string id = Guid.NewGuid().ToString();
            db.AddConnection(new Connection(id, "Test domain", "127.0.0.1", false, "Administrator@ADFR.TEST", "secret", true, false, false, "DC=adfr,DC=test", ""));

            Connection read = db.ReadConnections().Single(c => c._GUID == id);
            Assert.Equal("secret", read.Password);
            read.Container = "OU=Staff,DC=adfr,DC=test";
            db.EditConnection(read);
            Assert.Equal("OU=Staff,DC=adfr,DC=test", db.GetConnectionById(id).Container);

            Assert.True(db.DeleteConnection(id));
            Assert.Null(db.GetConnectionById(id));
        }

        [Fact]
        public void ReportFormsAndTheirFiltersAreAddedReadEditedAndDeleted()
        {
            ReportType users = new ReportType(10);
            ReportField name = users.GetFieldByName("name");
            int id = (int)db.AddReportForm(new ReportForm(0, "Staff", 10, "Staff accounts") { DisplayAttributes = name._ID.ToString() });
            db.SaveReportFilter(new List<ReportFilter> { new ReportFilter(0, id, name._ID, new FilterOperations(FilterOperations.Operations.StartsWith), "A", null, name) });

            ReportForm form = users.ReloadReportForm(id);
            // A StartsWith filter on name with value A gives (name=A*).
            Assert.Equal("(name=A*)", form.Filters.Single().GetLdapFilter(null, 10));
            form.Name = "Staff members";
            db.EditReportForm(form);
            db.DeleteReportFilter(form.Filters.Single()._ID);
            form = users.ReloadReportForm(id);
            Assert.Equal("Staff members", form.Name);
            Assert.Empty(form.Filters);

            db.DeleteReportForm(id);
            Assert.DoesNotContain(users.LoadReports(), r => r._ID == id);
        }

        [Fact]
        public void ReportLogsAreSavedReadEditedAndDeleted()
        {
            ReportForm allUsers = new ReportType(10).LoadReports().Single(r => r.Name == "All users");
            ReportRecord record = new ReportRecord(false, null);
            record.FieldItems.Add(1180, "Alice Smith");
            record.FieldItems.Add(753, "alice");
            // The set passed last holds field 753; its value is in the saved record but comes back
            // without a column.
            DBHelper.SaveReportLog(allUsers._ID, "conn", allUsers.Name, new List<ReportRecord> { record }, "first run", new HashSet<int> { 753 });

            ReportLog log = db.LoadReportLogs(allUsers._ID).First();
            Assert.Equal(1, log.RecordCount);
            Assert.Equal(DateTime.Today, log.Created.Date);
            DataTable items = db.LoadReportLogItems(log._ID);
            Assert.Equal("Alice Smith", items.Rows[0]["1180"]);
            Assert.False(items.Columns.Contains("753"));

            db.UpdateReportLogNotes(log._ID, "checked");
            Assert.Equal("checked", db.LoadReportLogs(allUsers._ID).Single(l => l._ID == log._ID).Notes);
            Assert.True(db.DeleteReportLog(log._ID));
            // Deleting the log removes its items too: loading them gives an empty table.
            Assert.Equal(0, db.LoadReportLogItems(log._ID).Rows.Count);
        }

        [Fact]
        public void TasksAreAddedReadEditedAndDeleted()
        {
            ReportForm allUsers = new ReportType(10).LoadReports().Single(r => r.Name == "All users");
            db.AddTask(new Task(-1, allUsers._ID, true, 10, false, 100, "", false, "conn", "/tmp", "", "", "", "%REPORT_NAME%", ""));

            // The new task is taken as the last one read.
            Task task = db.ReadTasks().Last();
            // ReportTypeId and ReportName come from the report form the task refers to, here All
            // users of type 10.
            Assert.Equal(10, task.ReportTypeId);
            Assert.Equal("All users", task.ReportName);
            task.ExportFormat = 30;
            db.EditTask(task);
            Assert.Equal(30, db.GetTaskById(task._ID).ExportFormat);

            Assert.True(db.DeleteTask(task._ID));
            Assert.Null(db.GetTaskById(task._ID));
        }
    }
}
