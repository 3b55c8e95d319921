/*
 * Runs the report Generator against a live domain controller, with services registered as the
 * programs do and the seeded forms and fields from a migrated SQLite file. CoreServices owns the
 * provider and gives each database job its own scope, so no context outlives the job it serves.
 * GeneratorTests saves one connection in the constructor, then sets its password only on the
 * in-memory object. Each test calls Run or Generate and checks the returned ReportDoneArgs:
 * records keyed by field id, error text, filter description, and sometimes the report row that was
 * saved.
 */
using System.DirectoryServices;
using System.Net;
using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static ADFastReporterLib.FilterOperations;
using Ldap = System.DirectoryServices.Protocols;

namespace ADFastReporter.Tests;

/// <summary>
/// The core's services as the programs register them, over an empty SQLite file migrated to the
/// latest migration. Scope validation proves that no singleton holds a database context.
/// </summary>
internal sealed class CoreServices : IDisposable
{
    private readonly string dbFile = Path.Combine(Path.GetTempPath(), "adfr-gen-" + Guid.NewGuid().ToString("N") + ".db");
    public ServiceProvider Provider { get; }

    public CoreServices()
    {
        string dbLocation = "Data Source=" + dbFile + ";Pooling=False";
        // With scope validation on, resolving a scoped context from the root, or a singleton that
        // depends on one, throws instead of silently sharing a context.
        Provider = new ServiceCollection()
            .AddLogging()
            .AddDbContext<SQLiteDbContext>(options => options.UseSqlite(dbLocation), ServiceLifetime.Scoped, ServiceLifetime.Scoped)
            .AddDbContext<ReadonlySQLiteDBContext>(options => options.UseSqlite(dbLocation), ServiceLifetime.Scoped, ServiceLifetime.Scoped)
            .AddSingleton<FilterUtils>()
            .AddSingleton<UserSettingsHelper>()
            .AddSingleton<LicenseHelper>()
            .AddTransient<Generator>()
            .BuildServiceProvider(validateScopes: true);
        // Migration runs in its own scope, like any other job.
        Use(db => db.Database.Migrate());
    }

    /// <summary>
    /// The context is disposed with the scope when the job returns, so the result must not need the
    /// context afterwards; hence the AsNoTracking reads in the tests.
    /// </summary>
    public T Use<T>(Func<SQLiteDbContext, T> job)
    {
        using var scope = Provider.CreateScope();
        return job(scope.ServiceProvider.GetRequiredService<SQLiteDbContext>());
    }

    /// <summary>
    /// The Action overload wraps the job in a Func that returns a dummy 0.
    /// </summary>
    public void Use(Action<SQLiteDbContext> job) => Use(db => { job(db); return 0; });

    public void Dispose()
    {
        Provider.Dispose();
        File.Delete(dbFile);
    }
}

/// <summary>
/// Reports through the Generator against the Samba AD DC that scripts/ad-dc.sh provisions and
/// seeds (server from ADFR_LDAP_SERVER, default 127.0.0.1), with forms and fields of the seeded
/// database. Runs with Pro-only fields start behind the licence check (Run).
/// </summary>
public sealed class GeneratorTests : IDisposable
{
    private static readonly string Server = Environment.GetEnvironmentVariable("ADFR_LDAP_SERVER") ?? "127.0.0.1";
    private const string User = "Administrator@ADFR.TEST";
    private const string Pass = "Passw0rd!Adm1n";
    private const string Engineers = "CN=Engineers,OU=Staff,DC=adfr,DC=test";

    private readonly CoreServices core = new();
    private readonly Connection connection;

    public GeneratorTests()
    {
        connection = new Connection { Name = "test", Server = Server, Username = User, SearchLevel = SearchScope.Subtree };
        // Saving fills in connection.Id, which the report rows later refer to.
        core.Use(db => { db.Connections.Add(connection); db.SaveChanges(); });
        // The password is set after the save, so the stored row doesn't carry it; only the object
        // passed to the Generator does.
        connection.CmdPassword = Pass;
        // UserSettingsHelper is a singleton, so the Generator sees this DN_CN display format,
        // which gives CN names like those the assertions expect.
        core.Provider.GetRequiredService<UserSettingsHelper>().DNFormat = DNDisplayFormat.DN_CN;
    }

    public void Dispose() => core.Dispose();

    /// <summary>
    /// Generator is transient, so each use gets a fresh instance.
    /// </summary>
    private Generator Generator => core.Provider.GetRequiredService<Generator>();

    private ReportForm Form(string code) => core.Use(db => db.ReportForms.AsNoTracking().Single(f => f.Code == code));

    private List<BaseReportField> Fields(params int[] ids) =>
        core.Use(db => db.Fields.AsNoTracking().Where(f => ids.Contains(f.Id)).ToList()).OrderBy(f => Array.IndexOf(ids, f.Id)).ToList();

    /// <summary>A saved users form whose filter is one criteria.</summary>
    private ReportForm FilterForm(int fieldId, Operations operation, string value)
    {
        // GUID codes keep several forms made in one test from clashing.
        var group = new FilterGroup { Code = "FG_" + Guid.NewGuid().ToString("N"), Condition = FilterGroupCondition.AND };
        group.Criterias.Add(new FilterCriteria { FieldId = fieldId, Operation = operation, Value = value });
        var form = new ReportForm { Name = "test", Description = "", DisplayAttributes = "", Code = "RF_" + Guid.NewGuid().ToString("N"),
            ReportType = ReportTypes.USERS_TYPE_ID, RootFilterGroup = group, IsBuiltInReportForm = false };
        core.Use(db => { db.ReportForms.Add(form); db.SaveChanges(); });
        return form;
    }

    /// <summary>
    /// Casting to string and sorting makes the comparisons independent of the order the search
    /// returns records in.
    /// </summary>
    private static List<string> Column(Generator.ReportDoneArgs done, int fieldId) =>
        done.Results.Select(r => (string)r.FieldItems[fieldId]).Order().ToList();

    [Fact]
    public void UsersReportReadsSeededUsersAndSavesTheReport()
    {
        var form = Form("RF_001");
        // name, logon name, account disabled, member of, member of (inherited; Pro-only), last logon timestamp
        var done = Generator.Run(connection, form, Fields(1180, 753, 994, 779, 766, 1375));

        Assert.Equal("", done.Errors);
        var users = done.Results.ToDictionary(r => (string)r.FieldItems[753]);
        // The seeded accounts must be among the results; other built-in accounts may appear too.
        Assert.Subset(users.Keys.ToHashSet(), new HashSet<string> { "alice", "bob", "carol", "Administrator" });
        Assert.Equal("Alice Smith", users["alice"].FieldItems[1180]);
        Assert.Equal(false, users["alice"].FieldItems[994]);
        Assert.Equal(true, users["carol"].FieldItems[994]);
        Assert.Equal("Domain Users;" + Environment.NewLine + "Engineers", users["alice"].FieldItems[779]);
        // bob is in Engineers through SalesTeam
        Assert.Contains("Engineers", (string)users["bob"].FieldItems[766]);
        Assert.Equal("", users["alice"].FieldItems[1375]);

        var report = core.Use(db => db.GeneratedReports.AsNoTracking().Single(r => r.Id == done.GeneratedReportId));
        // The saved report points at the form and the connection and counts every returned record.
        Assert.Equal((form.Id, connection.Id, done.Results.Count, "<empty>"), (report.ReportFormId, report.ConnectionId, report.RecordCount, report.FilterDesc));
        // The report stores the same field dictionaries the run returned.
        Assert.Equal(done.Results.Select(r => r.FieldItems), report.Values);
    }

    [Fact]
    public void NIS2ComputedFieldsGetTheirAttributes()
    {
        // days since last logon, has privileged access, access review required: no attribute of their own
        var nis2 = core.Use(db => db.Fields.AsNoTracking().Where(f => f.DataType >= FieldDataTypes.DAYS_SINCE_LASTLOGON).OrderBy(f => f.DataType).ToList());
        var users = Generator.Run(connection, Form("RF_001"), Fields(753).Concat(nis2).ToList()).Results.ToDictionary(r => (string)r.FieldItems[753]);

        // Administrator has adminCount 1 and a last logon (the tests bind as it); alice has neither
        Assert.IsType<int>(users["Administrator"].FieldItems[nis2[0].Id]);
        Assert.Equal(new object[] { true, true }, new[] { users["Administrator"].FieldItems[nis2[1].Id], users["Administrator"].FieldItems[nis2[2].Id] });
        // With no last logon and no admin flag, every computed field is empty or false.
        Assert.Equal(new object[] { "", false, false }, nis2.Select(f => users["alice"].FieldItems[f.Id]));
    }

    [Fact]
    public void FiltersNarrowTheResult()
    {
        var fields = Fields(753, 994);

        // the seeded "Disabled users" form filters on the account disabled flag in LDAP
        var disabled = Generator.Generate(connection, Form("RF_002"), fields);
        Assert.Contains("carol", Column(disabled, 753));
        Assert.DoesNotContain("alice", Column(disabled, 753));
        Assert.All(disabled.Results, r => Assert.Equal(true, r.FieldItems[994]));
        // The filter description spells out the form's criteria in brackets.
        Assert.Equal("((Account Disabled is 'TRUE'))", disabled.FilterDesc);

        // direct members of a group, in LDAP
        Assert.Equal(new[] { "alice" }, Column(Generator.Run(connection, FilterForm(779, Operations.Contains, Engineers), fields), 753));
        // inherited members, checked on each record after the search; the filter field is not shown
        var inherited = Generator.Run(connection, FilterForm(766, Operations.Contains, Engineers), fields);
        Assert.Equal(new[] { "bob", "carol" }, Column(inherited, 753));
        Assert.All(inherited.Results, r => Assert.False(r.FieldItems.ContainsKey(766)));
    }

    [Fact]
    public void NIS2InactiveFormsKeepWhatOnlyTheLocalCriteriaOfTheirOrGroupKeeps()
    {
        // last logon timestamp before 90 days (LDAP) or last logon empty (checked after the search)
        var users = Generator.Generate(connection, Form("RF_NIS2_002"), Fields(753, 758));
        // Notes stays empty for this form.
        Assert.Equal("", users.Notes);
        Assert.Subset(Column(users, 753).ToHashSet(), new HashSet<string> { "alice", "bob", "carol" });
        Assert.DoesNotContain("Administrator", Column(users, 753));
        // Every record kept has an empty last logon, so the criterion checked after the search
        // decided what was kept.
        Assert.All(users.Results, r => Assert.Equal("", r.FieldItems[758]));

        // The inactive-computers form keeps both seeded machines.
        Assert.Subset(Column(Generator.Generate(connection, Form("RF_NIS2_009"), Fields(819, 794)), 819).ToHashSet(), new HashSet<string> { "WS001", "SRV001" });
    }

    [Fact]
    public void NIS2PrivilegedGroupsMatchTheNameOrATextOfTheirMemberships()
    {
        // SalesDist is made a direct member of Schema Admins for this test
        const string schemaAdmins = "CN=Schema Admins,CN=Users,DC=adfr,DC=test", salesDist = "CN=SalesDist,OU=Sales,OU=Staff,DC=adfr,DC=test";
        // A direct LDAP connection with basic authentication changes the group outside the
        // Generator.
        using var ldap = new Ldap.LdapConnection(new Ldap.LdapDirectoryIdentifier(Server), new NetworkCredential(User, Pass), Ldap.AuthType.Basic);
        ldap.SendRequest(new Ldap.ModifyRequest(schemaAdmins, Ldap.DirectoryAttributeOperation.Add, "member", salesDist));
        // The membership is removed in finally, so the domain is left as seeded even when an
        // assertion fails.
        try
        {
            var done = Generator.Generate(connection, Form("RF_NIS2_005"), Fields(826));
            Assert.Equal("", done.Errors);
            var names = Column(done, 826);
            Assert.Subset(names.ToHashSet(), new HashSet<string> { "Domain Admins", "Schema Admins", "SalesDist" });
            // SalesDist matches through its membership; every other group found must have "Admin"
            // in its name.
            Assert.All(names.Where(name => name != "SalesDist"), name => Assert.Contains("Admin", name));
        }
        finally
        {
            ldap.SendRequest(new Ldap.ModifyRequest(schemaAdmins, Ldap.DirectoryAttributeOperation.Delete, "member", salesDist));
        }
    }

    [Fact]
    public void GroupsReportListsMembersAndComputersReportRuns()
    {
        // name, members, members (all; Pro-only)
        var groups = Generator.Run(connection, Form("RF_005"), Fields(826, 1127, 1246)).Results.ToDictionary(r => (string)r.FieldItems[826]);
        Assert.Equal("Alice Smith;" + Environment.NewLine + "SalesTeam", groups["Engineers"].FieldItems[1127]);
        Assert.Equal(string.Join(";" + Environment.NewLine, "Alice Smith", "Bob Jones", "carol", "SalesTeam"), groups["Engineers"].FieldItems[1246]);

        var form = Form("RF_003");
        // Every display attribute of the seeded computers form is requested.
        var computers = Generator.Generate(connection, form, Fields(form.DisplayAttributes.Split(',').Select(int.Parse).ToArray()));
        Assert.Equal("", computers.Errors);
        Assert.Subset(Column(computers, 819).ToHashSet(), new HashSet<string> { "WS001", "SRV001" });
    }

    [Fact]
    public void BadPasswordAndProOnlyFilterEndTheRun()
    {
        // The same connection Id with a wrong password, so only the logon fails.
        var bad = new Connection { Id = connection.Id, Name = "test", Server = Server, Username = User, CmdPassword = "wrong", SearchLevel = SearchScope.Subtree };
        var failed = Generator.Generate(bad, Form("RF_001"), Fields(753));
        Assert.NotEqual("", failed.Errors);
        // A failed logon returns an error and no records.
        Assert.Empty(failed.Results);

        // the inherited memberships field is Pro-only, and no licence is registered
        var proOnly = Generator.Generate(connection, FilterForm(766, Operations.Contains, Engineers), Fields(753));
        // The Pro-only field in the filter is flagged, and the run ends with an error before any
        // search.
        Assert.True(proOnly.ContainsProOnlyFields);
        Assert.Contains("can only be used by AD FastReporter Pro", proOnly.Errors);
        Assert.Empty(proOnly.Results);

        // Neither failed run left a report row.
        Assert.Equal(0, core.Use(db => db.GeneratedReports.Count()));
    }
}
