using System;
using ADFastReporterLib;
using Xunit;

namespace ADFastReporterLib.Tests
{
    [Collection("Lib database")]
    public class LibFilterTests
    {
        private readonly ReportType users = new ReportType(10);

        private string LdapFilter(int fieldId, FilterOperations.Operations operation, string value)
        {
            ReportField field = users.GetFieldById(fieldId);
            return new ReportFilter(0, 0, field._ID, new FilterOperations(operation), value, null, field).GetLdapFilter(null, 10);
        }

        [Fact]
        public void BuildsTheLdapFilterOfAStringAFieldRelativeDateAndAUserAccountControlFlag()
        {
            Assert.Equal("(name=*ali\\2A*)", LdapFilter(1180, FilterOperations.Operations.Contains, "ali*"));
            Assert.Equal("(pwdLastSet<=" + DateTime.Today.AddDays(-30).ToUniversalTime().ToFileTimeUtc() + ")",
                LdapFilter(755, FilterOperations.Operations.LessRelative, "30;BEFORE"));
            Assert.Equal("(userAccountControl:1.2.840.113556.1.4.803:=2)", LdapFilter(994, FilterOperations.Operations.Is, "True"));
            Assert.Equal("(!(userAccountControl:1.2.840.113556.1.4.803:=2))", LdapFilter(994, FilterOperations.Operations.Is, "False"));
        }

        [Fact]
        public void AFilterWithoutAFieldIsNotLocal()
        {
            Assert.False(new ReportFilter().LocalFilter);
        }
    }
}
