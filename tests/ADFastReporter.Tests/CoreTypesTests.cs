/*
 * Tests the core's model types and helpers. A stored report row makes a JSON round trip through
 * the dictionary converter. Filter criteria report their local-filter flag and display text. A
 * two-level filter tree is saved to an in-memory SQLite database and turned into text and LDAP
 * filters. The days-since-last-logon processor reads a value cached per domain controller, and the
 * NIS2 access review sets status and due date for a dormant privileged account. Each test builds
 * its own inputs.
 */
using System.Text.Json;
using ADFastReporter.Converters;
using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.FieldProcessor;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Services;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using static ADFastReporterLib.FilterOperations;

namespace ADFastReporter.Tests;

/// <summary>
/// The rules the core's model types carry: stored report rows, filter criteria and the computed
/// NIS2 field.
/// </summary>
public class CoreTypesTests
{
    /// <summary>
    /// Only display name, attribute name and data type vary between tests; every field belongs to
    /// the user report type.
    /// </summary>
    private static BaseReportField Field(string displayName, string name, FieldDataTypes type) =>
        new() { DisplayName = displayName, Name = name, DataType = type, ReportType = ReportTypes.USERS_TYPE_ID };

    [Fact]
    public void ValuesRowReadsBackWithItsTypes()
    {
        // The same options SQLiteDbContext uses for Report.Values.
        var options = new JsonSerializerOptions { Converters = { new DictionaryIntObjectJsonConverter() } };
        // One value of each stored kind: 5000000000 lies outside the int range while 7L fits it,
        // so the row checks that a small long stays a long and is not narrowed to int. The empty
        // string and null must stay distinct.
        var row = new Dictionary<int, object>
        {
            [1] = new DateTime(2024, 5, 1, 10, 30, 0, DateTimeKind.Local), [2] = true, [3] = 42,
            [4] = 5000000000L, [5] = 7L, [6] = "alice", [7] = "", [8] = null
        };

        // The row is wrapped in a list, the shape these options read back, and [0] takes it out
        // again.
        var back = JsonSerializer.Deserialize<List<Dictionary<int, object>>>(JsonSerializer.Serialize(new List<Dictionary<int, object>> { row }, options), options)[0];

        Assert.Equal(row, back);
        // Without the converter, System.Text.Json would give back JsonElement for object values;
        // these checks prove the CLR types are restored.
        Assert.IsType<DateTime>(back[1]);
        Assert.IsType<int>(back[3]);
        Assert.IsType<long>(back[5]);
    }

    /// <summary>
    /// Display text quotes plain values and adds units or wording by type: a relative value
    /// "90;BEFORE" reads as days and direction, a group scope of 4 shows its name, and Between
    /// joins its two semicolon-separated dates with "and". A direct-membership DN shows only its
    /// CN, while a security-membership DN is kept whole.
    /// </summary>
    [Theory]
    [InlineData(FieldDataTypes.STRING_TYPE, Operations.StartsWith, "adm", false, "'adm'")]
    [InlineData(FieldDataTypes.STRING_TYPE, Operations.IsShorterThan, "5", true, "'5' characters")]
    [InlineData(FieldDataTypes.STRING_TYPE, Operations.IsIncludedIn, "/tmp/names.txt", true, "'/tmp/names.txt'")]
    [InlineData(FieldDataTypes.LAST_LOGON, Operations.LessRelative, "90;BEFORE", true, "90 days before today's date")]
    [InlineData(FieldDataTypes.MEMBER_SECURITY, Operations.Contains, "CN=Admins,OU=Groups,DC=adfr,DC=test", true, "'CN=Admins,OU=Groups,DC=adfr,DC=test'")]
    [InlineData(FieldDataTypes.MEMBER_DIRECT, Operations.Contains, "CN=Admins,OU=Groups,DC=adfr,DC=test", false, "'Admins'")]
    [InlineData(FieldDataTypes.GROUP_SCOPE, Operations.Is, "4", false, "'Domain Local'")]
    [InlineData(FieldDataTypes.DATE_TYPE, Operations.Between, "2024-01-01;2024-02-01", false, "'2024-01-01' and '2024-02-01'")]
    public void CriteriaTellsLocalFilteringAndDisplayValue(FieldDataTypes type, Operations operation, string value, bool local, string display)
    {
        var criteria = new FilterCriteria { Field = Field("F", "f", type), Operation = operation, Value = value };

        Assert.Equal(local, criteria.LocalFilter);
        Assert.Equal(display, criteria.DisplayValue);
    }

    [Fact]
    public void FilterTextAndLdapOfTwoLevelTree()
    {
        // The in-memory database exists only while this connection stays open, so both contexts
        // reuse it through the same options.
        using var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        var options = new DbContextOptionsBuilder<SQLiteDbContext>().UseSqlite(connection).Options;
        using var db = new SQLiteDbContext(options);
        // EnsureCreated builds the schema straight from the model, with no migrations.
        db.Database.EnsureCreated();

        var name = Field("Name", "name", FieldDataTypes.STRING_TYPE);
        var disabled = Field("Account disabled", "userAccountControl", FieldDataTypes.ACCOUNTDISABLE);
        var city = Field("City", "l", FieldDataTypes.STRING_TYPE);
        var sub = new FilterGroup { Code = "FG_SUB", Condition = FilterGroupCondition.OR };
        sub.Criterias.Add(new FilterCriteria { Field = disabled, Operation = Operations.Is, Value = "False" });
        sub.Criterias.Add(new FilterCriteria { Field = city, Operation = Operations.IsEmpty, Value = "" });
        var root = new FilterGroup { Code = "FG_ROOT", Condition = FilterGroupCondition.AND };
        root.Criterias.Add(new FilterCriteria { Field = name, Operation = Operations.StartsWith, Value = "adm(1)" });
        root.Criterias.Add(new FilterCriteria { SubFilterGroup = sub });
        var form = new ReportForm { Name = "Active admins", Description = "", Code = "RF_TEST", DisplayAttributes = "", ReportType = ReportTypes.USERS_TYPE_ID, RootFilterGroup = root };
        db.ReportForms.Add(form);
        // The form is saved with its nested groups so the subgroup can be queried back below.
        db.SaveChanges();

        // The readonly context is built over the same options and so sees the rows just saved.
        using var services = new ServiceCollection().AddScoped(_ => new ReadonlySQLiteDBContext(options)).BuildServiceProvider();
        var filterUtils = new FilterUtils(NullLogger<FilterUtils>.Instance, services.GetRequiredService<IServiceScopeFactory>());

        // Each criterion sits in parentheses and the members of a group are joined by that group's
        // condition word. A subgroup nests as one parenthesized term. IsEmpty prints no value.
        Assert.Equal("((Name starts with 'adm(1)') and ((Account disabled is 'False') or (City is empty)))", filterUtils.GetTextFilter(form));
        var ldap = db.FilterGroup.Include(g => g.Criterias).ThenInclude(c => c.Field).AsNoTracking().Single(g => g.Code == "FG_SUB").Criterias
            .Select(c => filterUtils.GetLdapFilter(c, ReportTypes.USERS_TYPE_ID)).ToList();
        // "Not disabled" becomes a negated bitwise-AND match on flag 2, and IsEmpty becomes a
        // negated presence test.
        Assert.Equal(new[] { "(!(userAccountControl:1.2.840.113556.1.4.803:=2))", "(!(l=*))" }, ldap);
        // RFC 4515 escapes "(" and ")" as \28 and \29, and StartsWith adds a trailing wildcard.
        Assert.Equal("(name=adm\\281\\29*)", filterUtils.GetLdapFilter(root.Criterias.First(), ReportTypes.USERS_TYPE_ID));
    }

    [Fact]
    public void DaysSinceLastLogonCountsWholeDays()
    {
        var factory = new FieldProcessorFactory(NullLogger<Generator>.Instance);
        var processor = factory.GetProcessor(FieldDataTypes.DAYS_SINCE_LASTLOGON);
        var field = Field("Days Since Last Logon", "", FieldDataTypes.DAYS_SINCE_LASTLOGON);
        // The third argument names the domain controller, matching the "dc1_" prefix of the cached
        // key.
        var fieldParams = new FieldParams(null, null, "dc1", DNDisplayFormat.DN_CN, false, null, null, null, null, false, null, null);

        // The last logon as an earlier pass over this record cached it for the domain controller.
        var record = new ReportRecord();
        record.ExtraFieldItems["dc1_lastlogon"] = DateTime.Now.AddDays(-10).AddHours(-3);
        // A logon 10 days and 3 hours ago gives 10, because the partial day is dropped.
        Assert.Equal(10, processor.GetValue(field, null, fieldParams, null, record));

        var never = new ReportRecord();
        never.ExtraFieldItems["dc1_lastlogon"] = DateTime.MinValue;
        // DateTime.MinValue marks an account that has never logged on, and it yields an empty
        // value instead of a huge day count.
        Assert.Equal("", processor.GetValue(field, null, fieldParams, null, never));

        // The NIS2 migration's plain text fields carry DataType 0.
        Assert.IsType<StringFieldProcessor>(factory.GetProcessor((FieldDataTypes)0));
    }

    [Fact]
    public async Task ADormantPrivilegedAccountIsDueForItsUrgentReviewInAWeek()
    {
        var dormantAdmin = new NIS2AccountData
        {
            UserPrincipalName = "old.admin@adfr.test", LastLogonTimestamp = DateTime.UtcNow.AddDays(-90),
            MemberOf = { "CN=Domain Admins,CN=Users,DC=adfr,DC=test" }
        };

        // Both constructor arguments are null, so the review must not need them for this input.
        var review = (await new NIS2SecurityService(null, null).GenerateAccessReviewReportAsync(new List<NIS2AccountData> { dormantAdmin })).Single();

        Assert.Equal(("Urgent", "Critical"), (review.Status, review.Priority));
        // The due date is about a week from when it was computed; the 6-to-7-day range allows for
        // time that passes before this check.
        Assert.InRange(review.NextDueDate, DateTime.UtcNow.AddDays(6), DateTime.UtcNow.AddDays(7));
    }
}
