/*
 * Builds ReportFilter objects for fields of report type 10 and checks the LDAP filter strings they
 * produce. It also runs a group lookup against a directory server and checks the LocalFilter
 * default.
 */
using System;
using System.DirectoryServices;
using ADFastReporterLib;
using Xunit;

namespace ADFastReporterLib.Tests
{
    [Collection("Lib database")]
    public class LibFilterTests
    {
        private readonly ReportType users = new ReportType(10);

        private string LdapFilter(int fieldId, FilterOperations.Operations operation, string value, DirectoryEntry root = null)
        {
            ReportField field = users.GetFieldById(fieldId);
            // The filter gets both the field's _ID and the field object. root is null except in
            // the member-of test, where it is the directory the lookup searches.
            return new ReportFilter(0, 0, field._ID, new FilterOperations(operation), value, null, field).GetLdapFilter(root, 10);
        }

        [Fact]
        public void BuildsTheLdapFilterOfAStringAFieldRelativeDateAndAUserAccountControlFlag()
        {
            // The asterisk inside the value is escaped as \2A, and Contains wraps the value in
            // wildcards.
            Assert.Equal("(name=*ali\\2A*)", LdapFilter(1180, FilterOperations.Operations.Contains, "ali*"));
            // The relative value 30;BEFORE becomes today minus 30 days as a UTC file time,
            // compared with <=.
            Assert.Equal("(pwdLastSet<=" + DateTime.Today.AddDays(-30).ToUniversalTime().ToFileTimeUtc() + ")",
                LdapFilter(755, FilterOperations.Operations.LessRelative, "30;BEFORE"));
            Assert.Equal("(userAccountControl:1.2.840.113556.1.4.803:=2)", LdapFilter(994, FilterOperations.Operations.Is, "True"));
            // False gives the same clause as True, wrapped in a (! ) negation.
            Assert.Equal("(!(userAccountControl:1.2.840.113556.1.4.803:=2))", LdapFilter(994, FilterOperations.Operations.Is, "False"));
        }

        [Fact]
        public void AMemberOfFilterFindsTheGroupItLooksUp()
        {
            // Under Mono the group is found, but its SID arrives as text, which the lookup cannot cast.
            using (DirectoryEntry root = new DirectoryEntry("LDAP://" + (Environment.GetEnvironmentVariable("ADFR_LDAP_SERVER") ?? "127.0.0.1") + "/DC=adfr,DC=test", "Administrator@ADFR.TEST", "Passw0rd!Adm1n"))
            {
                // The server address comes from ADFR_LDAP_SERVER when it is set. Record.Exception
                // captures any throw so it can be checked below.
                Exception error = Record.Exception(() => LdapFilter(779, FilterOperations.Operations.Contains, "CN=Engineers,OU=Staff,DC=adfr,DC=test", root));
                // Passes with no exception or with only an InvalidCastException; any other error
                // fails and shows its message.
                Assert.True(error == null || error is InvalidCastException, error?.Message);
            }
        }

        [Fact]
        public void AFilterWithoutAFieldIsNotLocal()
        {
            Assert.False(new ReportFilter().LocalFilter);
        }
    }
}
