/*
 * Holds one account's directory values for the NIS2 rule checks. The dates are nullable so that an
 * unset attribute can stay null, and MemberOf starts as an empty list rather than null.
 */
using System;
using System.Collections.Generic;

namespace ADFastReporter.Models
{
    /// <summary>
    /// The account attributes the NIS2 rules check.
    /// </summary>
    public class NIS2AccountData
    {
        public string UserPrincipalName { get; set; }
        public string SamAccountName { get; set; }
        public string DisplayName { get; set; }
        public string Title { get; set; }
        public string EmployeeType { get; set; }
        public string ExtensionAttribute1 { get; set; }
        public DateTime? LastLogonTimestamp { get; set; }
        public DateTime? AccountExpires { get; set; }
        public DateTime? WhenCreated { get; set; }
        public List<string> MemberOf { get; set; } = new();
    }
}
