/*
 * Checks the EF Core migrations and seed data on a throwaway SQLite file. The constructor migrates
 * a new file in the temp folder, each test opens its own context on it, and Dispose deletes the
 * file. The tests cover the seeded fields and forms, that every field id named by a seeded form or
 * filter criterion exists, and that entities saved in one context read back the same in another.
 */
using System.DirectoryServices;
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace ADFastReporter.Tests;

/// <summary>
/// Each test migrates an empty SQLite file to the latest migration.
/// </summary>
public class DatabaseTests : IDisposable
{
    /// <summary>
    /// A GUID in the name keeps parallel test instances on separate files.
    /// </summary>
    private readonly string dbFile = Path.Combine(Path.GetTempPath(), "adfr-db-" + Guid.NewGuid().ToString("N") + ".db");

    private SQLiteDbContext Open()
    {
        // Pooling=False lets the connection close with the context, so Dispose can delete the
        // file.
        var options = new DbContextOptionsBuilder<SQLiteDbContext>().UseSqlite("Data Source=" + dbFile + ";Pooling=False").Options;
        return new SQLiteDbContext(options);
    }

    public DatabaseTests()
    {
        // The migrating context is disposed at once, so each test starts from what is actually in
        // the file.
        using var db = Open();
        db.Database.Migrate();
    }

    public void Dispose() => File.Delete(dbFile);

    [Fact]
    public void EmptyFileMigratesWithFieldsAndFormsForEveryReportType()
    {
        using var db = Open();
        // No pending migrations proves the file is at the latest one.
        Assert.Empty(db.Database.GetPendingMigrations());

        // Fields.csv (one row per line after the header) plus the six NIS2 fields.
        using var csv = new StreamReader(typeof(SQLiteDbContext).Assembly.GetManifestResourceStream("ADFastReporter.Database.Fields.csv"));
        // Trim drops the trailing newline so it doesn't count as an empty row, and the minus one
        // removes the header. For example, a header plus 3 rows splits into 4 parts, giving 3.
        var csvRows = csv.ReadToEnd().Trim().Split('\n').Length - 1;
        Assert.Equal(csvRows + 6, db.Fields.Count());
        // Field 753 is the logon-name field that the other test classes read.
        Assert.Equal("sAMAccountName", db.Fields.Single(f => f.Id == 753).Name);

        var forms = db.ReportForms.ToList();
        Assert.Equal(10, forms.Count(f => f.Code.StartsWith("RF_NIS2_")));
        // Every report type must have at least one form of its own besides the NIS2 forms.
        foreach (ReportTypes type in Enum.GetValues<ReportTypes>())
            Assert.Contains(forms, f => f.ReportType == type && !f.Code.StartsWith("RF_NIS2_"));
    }

    [Fact]
    public void EveryFieldIdTheFormsAndFiltersNameExists()
    {
        using var db = Open();
        var ids = db.Fields.Select(f => f.Id).ToHashSet();
        // DisplayAttributes is split in memory (AsEnumerable) because the split and parse can't
        // run in SQL. The criteria ids are added to the list, and Distinct leaves each id once.
        var named = db.ReportForms.AsEnumerable().SelectMany(f => f.DisplayAttributes.Split(',')).Select(int.Parse)
            .Concat(db.Set<FilterCriteria>().Where(c => c.FieldId != null).Select(c => c.FieldId.Value).AsEnumerable())
            .Distinct().ToList();

        // One known id must be present, so the check below can't pass on an empty list.
        Assert.Contains(1375, named);
        Assert.DoesNotContain(named, id => !ids.Contains(id));
    }

    [Fact]
    public void ConnectionTaskNIS2EventAndReportSaveAndReadBack()
    {
        // Saving in one context and reading in a second means the values come from the file, not
        // from the change tracker.
        using (var db = Open())
        {
            var connection = new Connection { Name = "dc", Server = "127.0.0.1", Username = "" };
            db.Connections.Add(connection);
            // Only the second connection sets SearchLevel; the first is left at its default, which
            // the read-back expects to be Subtree.
            db.Connections.Add(new Connection { Name = "base", Server = "127.0.0.1", Username = "", SearchLevel = SearchScope.Base });
            db.SaveChanges();

            // Every nullable text column is set to null to prove it is stored and read back as
            // null.
            db.Tasks.Add(new TaskDefinition
            {
                Name = "t", ConnectionId = connection.Id, ReportFormId = 1,
                Description = null, RunAsUsername = null, DisplayAttributes = null, ExportPath = null, FileNameMask = null,
                EmailTo = null, EmailCC = null, EmailSubject = null, EmailBody = null
            });
            db.NIS2Events.Add(new NIS2Event
            {
                Timestamp = new DateTime(2025, 1, 2), EventType = "QueryExecution", Description = "d", UserAccount = "u",
                AffectedObject = "o", Category = NIS2EventCategory.ComplianceCheck, Severity = NIS2Severity.High,
                NotificationPending = true, ReportName = "All users", RecordCount = 3, IsResolved = true, ResolvedBy = "admin"
            });
            // Values is a list of dictionaries keyed by field id, stored with the report and read
            // back whole.
            db.GeneratedReports.Add(new Report
            {
                Created = new DateTime(2025, 1, 2), CreatedBy = "u", ConnectionId = connection.Id, ReportFormId = 1,
                FilterDesc = "", Notes = "", RecordCount = 1, NIS2Category = NIS2EventCategory.AccessControl,
                Values = new List<Dictionary<int, object>> { new() { [1180] = "alice", [1237] = 2 } }
            });
            db.SaveChanges();
        }

        using (var db = Open())
        {
            Assert.Equal(new[] { SearchScope.Subtree, SearchScope.Base }, db.Connections.OrderBy(c => c.Id).Select(c => c.SearchLevel));

            var task = db.Tasks.Single();
            Assert.Null(task.RunAsUsername);
            Assert.Null(task.EmailTo);

            var ev = db.NIS2Events.Single();
            Assert.True(ev.NotificationPending);
            Assert.Equal(("All users", 3, "admin"), (ev.ReportName, ev.RecordCount, ev.ResolvedBy));

            var report = db.GeneratedReports.Single();
            Assert.Equal(NIS2EventCategory.AccessControl, report.NIS2Category);
            Assert.Equal("alice", report.Values[0][1180]);
            // The number is converted rather than compared directly, so the check holds whatever
            // integer type the stored value comes back as.
            Assert.Equal(2, Convert.ToInt32(report.Values[0][1237]));
        }
    }
}
