/*
 * Tests the directory-reading helpers directly against a live domain controller. The constructor
 * binds to the domain root through the connection's context and builds the FieldParams that the
 * field processors take. Read runs one DirectorySearcher search and passes the result through the
 * processor chosen for each field's data type. Tests read user and group values, find a computer,
 * and check the connection test's logon error text.
 */
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using ADFastReporter.Core;
using ADFastReporter.FieldProcessor;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using static ADFastReporter.Core.FieldDataTypes;

namespace ADFastReporter.Tests;

/// <summary>
/// Directory jobs against the Samba AD DC that scripts/ad-dc.sh provisions and seeds
/// (server from ADFR_LDAP_SERVER, default 127.0.0.1).
/// </summary>
public class DirectoryTests
{
    private static readonly string Server = Environment.GetEnvironmentVariable("ADFR_LDAP_SERVER") ?? "127.0.0.1";
    private const string User = "Administrator@ADFR.TEST";
    private const string Pass = "Passw0rd!Adm1n";

    /// <summary>
    /// The credentials sit on the connection, whose GetContext gives the domain context bound in
    /// the constructor.
    /// </summary>
    private readonly Connection connection = new() { Name = "test", Server = Server, Username = User, CmdPassword = Pass };
    private readonly DirectoryEntry root;
    private readonly FieldParams fieldParams;

    public DirectoryTests()
    {
        root = Domain.GetDomain(connection.GetContext()).GetDirectoryEntry();
        // The global catalog is addressed on port 3268, and DN values are shown in the DN_CN
        // format that the expected names below assume.
        fieldParams = new FieldParams(new(), connection, Server, DNDisplayFormat.DN_CN, false, root, Server + ":3268", new(), new(), true, null, null);
    }

    /// <summary>Reads one object's fields as a report does: each field's attributes loaded, then its processor.</summary>
    private Dictionary<FieldDataTypes, object> Read(string filter, params (string name, FieldDataTypes type)[] fields)
    {
        // The fields are built in memory rather than read from the database; only the attribute
        // name and data type are set.
        var reportFields = fields.Select(f => new BaseReportField { Name = f.name, DataType = f.type }).ToList();
        using var searcher = new DirectorySearcher(root, filter);
        foreach (var field in reportFields)
        {
            searcher.PropertiesToLoad.Add(field.Name);
            // Some fields carry extra attribute names their processor needs. ExtraNames may be
            // null, so an empty array stands in.
            searcher.PropertiesToLoad.AddRange(field.ExtraNames ?? Array.Empty<string>());
        }
        var result = searcher.FindOne();
        var record = new ReportRecord();
        var factory = new FieldProcessorFactory(NullLogger<Generator>.Instance);
        // Results are keyed by data type, so one call can't hold two fields of the same type. That
        // is why the group test can read "member" twice under different types.
        return reportFields.ToDictionary(f => f.DataType, f => factory.GetProcessor(f.DataType).GetValue(f, result, fieldParams, root, record));
    }

    [Fact]
    public void ReadsSeededUsers()
    {
        // All five attributes come from one search of the same object.
        var alice = Read("(sAMAccountName=alice)", ("sAMAccountName", STRING_TYPE), ("objectSid", SID_TYPE),
            ("memberOf", MEMBER_DIRECT), ("whenCreated", DATE_TYPE), ("pwdLastSet", ADDATE_TYPE));
        Assert.Equal("alice", alice[STRING_TYPE]);
        Assert.Matches(@"^S-1-5-21-\d+-\d+-\d+-\d+$", (string)alice[SID_TYPE]);
        // the RID that filters by group use is the SID's last part
        Assert.EndsWith("-" + ADHelper.GetSidFromDN("CN=Alice Smith,OU=Staff,DC=adfr,DC=test", root), (string)alice[SID_TYPE]);
        // memberOf plus the primary group
        Assert.Equal("Domain Users;" + Environment.NewLine + "Engineers", alice[MEMBER_DIRECT]);
        // the password was set when the account was made
        Assert.InRange(((DateTime)alice[ADDATE_TYPE] - (DateTime)alice[DATE_TYPE]).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));

        // carol is disabled (userAccountControl 514)
        Assert.Equal(true, Read("(sAMAccountName=carol)", ("userAccountControl", ACCOUNTDISABLE))[ACCOUNTDISABLE]);
        // must change the password at next logon: pwdLastSet 0, shown empty
        Assert.Equal("", Read("(sAMAccountName=bob)", ("pwdLastSet", ADDATE_TYPE))[ADDATE_TYPE]);
    }

    [Fact]
    public void ReadsGroupMembersThroughNestedGroup()
    {
        // The same attribute is read twice, once for direct members and once for members including
        // nested groups.
        var engineers = Read("(sAMAccountName=Engineers)", ("member", GROUP_MEMBERS), ("member", GROUP_MEMBERS_ALL));
        Assert.Equal("Alice Smith;" + Environment.NewLine + "SalesTeam", engineers[GROUP_MEMBERS]);
        Assert.Equal(string.Join(";" + Environment.NewLine, "Alice Smith", "Bob Jones", "carol", "SalesTeam"), engineers[GROUP_MEMBERS_ALL]);
    }

    [Fact]
    public void FindsComputerByFilter()
    {
        // FindObjects returns the matches with lower-case attribute names, so the single
        // computer's values are read by those keys.
        var found = ADHelper.FindObjects(connection, "(&(objectCategory=computer)(cn=WS001))").Values.Single();
        Assert.Equal("CN=WS001,OU=Workstations,DC=adfr,DC=test", found["distinguishedname"]);
        Assert.Equal("Workstation 1", found["description"]);
    }

    [Fact]
    public void TestConnectionReportsWrongPassword()
    {
        // The same out variable is reused; after the failing call it holds that call's message.
        Assert.True(Connection.TestConnection(User, Pass, Server, out string errors));
        Assert.False(Connection.TestConnection(User, "wrong", Server, out errors));
        // A wrong password yields this exact message rather than the raw exception text.
        Assert.Equal("Logon failed. Check your credentials.", errors);
    }
}
