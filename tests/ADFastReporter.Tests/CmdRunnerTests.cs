/*
 * Runs report tasks end to end through the command-line App. Each test gets its own temporary
 * folder with a freshly migrated SQLite database, adds a connection and a task row, then calls
 * RunTask or Run. It then checks the exit code, the exported file, the captured mail, and the
 * history, report and event rows written back. A loopback SMTP sink takes the place of the mail
 * server and hands back the DATA text as a task. The container, context and App built in the
 * constructor serve every step of one test, and Dispose disposes the container before deleting the
 * folder.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Export;
using ADFastReporter.Models;
using ADFastReporter.Utils;
using ADFastReporterCmd;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ADFastReporter.Tests;

/// <summary>
/// The command-line runner over a migrated database, services registered as Program does. The
/// task runs start behind the licence check (App.RunTask) against the Samba AD DC that
/// scripts/ad-dc.sh provisions and seeds (server from ADFR_LDAP_SERVER, default 127.0.0.1).
/// </summary>
public class CmdRunnerTests : IDisposable
{
    private static readonly string Server = Environment.GetEnvironmentVariable("ADFR_LDAP_SERVER") ?? "127.0.0.1";
    private const string User = "Administrator@ADFR.TEST";
    private const string Pass = "Passw0rd!Adm1n";

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder and database
    /// file and no test sees another's rows.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("adfr-cmd-").FullName;
    private readonly ServiceProvider services;
    private readonly SQLiteDbContext db;
    private readonly App app;

    public CmdRunnerTests()
    {
        // Pooling=False stops Microsoft.Data.Sqlite from keeping the file open in a connection
        // pool, so Dispose can delete the folder once the container is gone.
        string dbLocation = "Data Source=" + Path.Combine(dir, "adfastreporter.db") + ";Pooling=False";
        var collection = new ServiceCollection();
        collection.AddTransient<App>();
        collection.AddTransient<Generator>();
        collection.AddSingleton<FilterUtils>();
        collection.AddSingleton<ExportManager>();
        collection.AddSingleton<LicenseHelper>();
        collection.AddSingleton<UserSettingsHelper>();
        collection.AddTransient<NIS2EventLogger>();
        // Both contexts open the same file, so rows saved through the writable context are visible
        // to the read-only one.
        collection.AddDbContext<SQLiteDbContext>(options => options.UseSqlite(dbLocation), ServiceLifetime.Scoped, ServiceLifetime.Scoped);
        collection.AddDbContext<ReadonlySQLiteDBContext>(options => options.UseSqlite(dbLocation), ServiceLifetime.Scoped, ServiceLifetime.Scoped);
        collection.AddLogging();
        services = collection.BuildServiceProvider();
        // This is resolved from the root provider without scope validation, so it is one context
        // that lives as long as services. The assertions read through it with AsNoTracking so each
        // query hits the file rather than returning copies already tracked.
        db = services.GetRequiredService<SQLiteDbContext>();
        // Migrating creates the schema and the seeded forms and fields that AddTask's form and
        // field ids rely on.
        db.Database.Migrate();
        app = services.GetRequiredService<App>();
    }

    public void Dispose()
    {
        // The provider goes first so its contexts close their connections before the directory,
        // and the database file in it, are deleted.
        services.Dispose();
        Directory.Delete(dir, true);
    }

    /// <summary>The seeded form "Disabled users" (its filter: Account Disabled) showing Name and Logon Name.</summary>
    private TaskDefinition AddTask(Action<TaskDefinition> setup)
    {
        // The connection must be saved first: SaveChanges fills in the Id that the task row refers
        // to.
        var connection = new Connection { Name = "dc", Server = Server, Username = User };
        db.Connections.Add(connection);
        db.SaveChanges();
        // DisplayAttributes is a comma-separated list of field ids. These two are the seeded name
        // and logon-name fields, which become the CSV header checked below.
        var task = new TaskDefinition { Name = "disabled", ConnectionId = connection.Id, ReportFormId = 2, DisplayAttributes = "1180,753", RunAsUsername = "" };
        // The test's own flags are applied before the insert, so they are stored with the row that
        // LoadTask reads back.
        setup(task);
        db.Tasks.Add(task);
        db.SaveChanges();
        return task;
    }

    /// <summary>A loopback SMTP server taking one message; the task gives its DATA text.</summary>
    private Task<string> SmtpSink()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint so
        // parallel runs don't collide.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // UserSettingsHelper is a singleton, so setting the server here changes the instance that
        // App's mailing code resolves.
        var settings = services.GetRequiredService<UserSettingsHelper>();
        settings.SMTPServer = "127.0.0.1";
        settings.SMTPServerPort = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
        settings.SMTPEmailFrom = "reporter@adfr.test";
        // The sink is started before the task runs so a connection is already awaited. Reading
        // Result afterwards blocks until the client sends QUIT or closes the stream.
        return Task.Run(() =>
        {
            using var client = listener.AcceptTcpClient();
            // The listener stops once the first client connects, so only one message is ever
            // taken.
            listener.Stop();
            using var stream = client.GetStream();
            var reader = new StreamReader(stream);
            var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
            var data = new StringBuilder();
            // The client waits for the 220 greeting before sending its first command.
            writer.WriteLine("220 localhost");
            // Every command except DATA and QUIT gets a plain 250, which is enough for a client to
            // send one message.
            for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
            {
                if (line.StartsWith("DATA"))
                {
                    writer.WriteLine("354 go on");
                    // The message body runs up to the line holding a single dot. Those lines are
                    // kept as the DATA text, and the 250 below then acknowledges the message.
                    for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                        data.AppendLine(line);
                }
                writer.WriteLine("250 ok");
            }
            writer.WriteLine("221 bye");
            // Only the DATA text is returned, which holds both the headers and the body the tests
            // look for.
            return data.ToString();
        });
    }

    [Fact]
    public void TaskExportsMailsTextAndWritesReportHistoryAndEvent()
    {
        var mail = SmtpSink();
        var task = AddTask(t =>
        {
            t.SaveInDB = true;
            // The mask puts the form name and the record count in the file name, so three disabled
            // accounts give "Disabled users_3.csv".
            t.ExportToFile = true; t.ExportFormat = ExportFormats.CSV; t.ExportPath = dir; t.FileNameMask = "%REPORT_NAME%_%TOTAL%";
            // CC is given with semicolons; the check further down expects the mail header to list
            // the addresses separated by commas.
            t.SendEmail = true; t.EmailFormat = EmailFormats.SEND_TEXT; t.EmailTo = "admin@adfr.test"; t.EmailCC = "audit@adfr.test;hr@adfr.test";
        });

        // The password is passed to the run rather than stored with the connection row.
        Assert.Equal(App.EXIT_OK, app.RunTask(app.LoadTask(task.Id), Pass));

        // Guest, krbtgt and carol are disabled
        string csv = File.ReadAllText(Path.Combine(dir, "Disabled users_3.csv"));
        // The header row uses the fields' display names, quoted.
        Assert.StartsWith("\"Name\",\"Logon Name (pre-Windows 2000)\"", csv);
        Assert.Contains("\"carol\",\"carol\"", csv);

        // Result waits until the sink has finished the conversation.
        string message = mail.Result;
        Assert.Contains("Subject: 'Disabled users' report results", message);
        Assert.Contains("Cc: audit@adfr.test, hr@adfr.test", message);
        Assert.Contains("Total record count: 3", message);
        Assert.Contains("Logon Name (pre-Windows 2000): krbtgt", message);

        var history = db.TaskHistory.AsNoTracking().Single();
        // Errors is an empty string after a clean run, and ADUsername is the connection's
        // username.
        Assert.Equal((task.Id, 3, "", User), (history.TaskDefinitionId, history.AccountsFound, history.Errors, history.ADUsername));
        Assert.Equal(3, db.GeneratedReports.AsNoTracking().Single().RecordCount);
        // One compliance event is logged for the run, carrying the form name and record count.
        var nis2Event = db.NIS2Events.AsNoTracking().Single();
        Assert.Equal(("Disabled users", 3), (nis2Event.ReportName, nis2Event.RecordCount));
    }

    [Fact]
    public void MailAttachmentIsATemporaryExportAndUnsavedTaskKeepsNoReport()
    {
        var mail = SmtpSink();
        var task = AddTask(t =>
        {
            t.SaveInDB = false;
            t.SendEmail = true; t.EmailFormat = EmailFormats.SEND_EXCEL; t.EmailTo = "admin@adfr.test"; t.EmailSubject = "Disabled";
        });
        // The temporary files are listed before the run so that the check after it can prove the
        // attachment file was removed again.
        var tempFiles = Directory.GetFiles(Path.GetTempPath(), "ADFastReporter_*");

        Assert.Equal(App.EXIT_OK, app.RunTask(app.LoadTask(task.Id), Pass));

        string message = mail.Result;
        Assert.Contains("Subject: Disabled", message);
        Assert.Contains("Report result in attachment.", message);
        // The attachment is named after the form plus eight digits. The quotes around the filename
        // are optional, so either header style matches.
        Assert.Matches("filename=\"?Disabled users\\d{8}\\.xlsx", message);
        Assert.Equal(tempFiles, Directory.GetFiles(Path.GetTempPath(), "ADFastReporter_*"));
        // SaveInDB is off, so no report row is kept, but the history row below is still written.
        Assert.Empty(db.GeneratedReports.AsNoTracking());
        Assert.Equal(3, db.TaskHistory.AsNoTracking().Single().AccountsFound);
    }

    [Fact]
    public void WrongPasswordRecordsTheErrorInHistory()
    {
        var task = AddTask(t => { t.ExportToFile = true; t.ExportPath = dir; });

        // A logon failure ends the run with EXIT_REPORT_FAILED instead of throwing.
        Assert.Equal(App.EXIT_REPORT_FAILED, app.RunTask(app.LoadTask(task.Id), "wrong"));

        // The failure text is recorded in the history row's Errors.
        Assert.NotEqual("", db.TaskHistory.AsNoTracking().Single().Errors);
        // No export file may be left behind after the failed search.
        Assert.Empty(Directory.GetFiles(dir, "*.xlsx"));
    }

    [Fact]
    public void RunPrintsHelpForBadArgumentsAndRefusesUnknownTaskOrMissingLicence()
    {
        var task = AddTask(t => { });
        var output = new StringWriter();
        var errors = new StringWriter();
        // The console writers are saved so the finally block restores them even when an assertion
        // fails, and later output is not captured.
        var (oldOut, oldError) = (Console.Out, Console.Error);
        Console.SetOut(output);
        Console.SetError(errors);
        try
        {
            // An unknown option gives EXIT_BAD_ARGUMENTS, and the help text goes to standard
            // error, as the check on errors shows.
            Assert.Equal(App.EXIT_BAD_ARGUMENTS, app.Run(new[] { "-x" }));
            // No task has Id 999 in the fresh database.
            Assert.Equal(App.EXIT_TASK_NOT_FOUND, app.Run(new[] { "-t", "999" }));
            // The task exists and a password is given, but no licence is registered, so Run
            // refuses before the task starts.
            Assert.Equal(App.EXIT_NO_LICENSE, app.Run(new[] { "-t", task.Id.ToString(), "-p", Pass }));
        }
        finally
        {
            Console.SetOut(oldOut);
            Console.SetError(oldError);
        }

        Assert.Contains("-t, --taskId", errors.ToString());
        Assert.Contains("Task not found with ID = 999", output.ToString());
        Assert.Contains("Automated tasks are not available in the Free version.", output.ToString());
        // No history row proves that none of the three calls got as far as running a task.
        Assert.Empty(db.TaskHistory.AsNoTracking());
    }
}
