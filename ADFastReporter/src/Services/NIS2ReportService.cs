/*
 * Turns a list of NIS2AccountData into four report shapes: one entry per account, privileged
 * accounts only, external accounts only, and one summary for the whole list. Every value is
 * recomputed from the account by stateless private helpers. Those helpers share the 7, 14, 30, 60
 * and 90-day thresholds and read account.EmployeeType to decide whether an account is external. A
 * missing logon time becomes int.MaxValue days, so such accounts fall into every inactive bucket.
 * No state is held between calls besides the stored logger, so the public methods can be called in
 * any order.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ADFastReporter.Services
{
    /// <summary>
    /// Service for generating NIS2 compliance reports.
    /// Implements NIS2 Directive requirements including:
    /// - Account lifecycle management
    /// - Privileged access monitoring
    /// - Supply chain security
    /// - Access review reporting
    /// </summary>
    public class NIS2ReportService
    {
        /// <summary>
        /// Set once in the constructor; no method below writes to it.
        /// </summary>
        private readonly LogService _logService;

        public NIS2ReportService(LogService logService)
        {
            _logService = logService;
        }

        /// <summary>
        /// Generates a comprehensive NIS2 compliance report
        /// </summary>
        public List<NIS2ReportEntry> GenerateNIS2ComplianceReport(List<NIS2AccountData> accountData)
        {
            // One entry per input account, in input order; an empty input gives an empty list.
            var report = new List<NIS2ReportEntry>();

            // accountData must not be null; the loop reads it directly.
            foreach (var account in accountData)
            {
                // EmployeeType here comes from Title and extensionAttribute1, while the status,
                // risk and action helpers read account.EmployeeType, so an entry can show
                // "Contractor" and still be rated as internal.
                var entry = new NIS2ReportEntry
                {
                    UserPrincipalName = account.UserPrincipalName,
                    DisplayName = account.DisplayName,
                    EmployeeType = ClassifyEmployeeType(account.Title, account.ExtensionAttribute1),
                    DaysSinceLastLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp),
                    HasPrivilegedAccess = IsPrivilegedAccount(account.MemberOf),
                    AccessReviewRequired = RequiresAccessReview(account),
                    ComplianceStatus = DetermineComplianceStatus(account),
                    SecurityRiskLevel = AssessSecurityRisk(account),
                    RequiredActions = GetRequiredActions(account),
                    LastComplianceCheck = DateTime.UtcNow
                };

                // LastComplianceCheck is read per entry, so entries in one report can differ by
                // the time taken to build them.
                report.Add(entry);
            }

            return report;
        }

        /// <summary>
        /// Generates NIS2 privileged access report
        /// </summary>
        public List<NIS2PrivilegedAccessReport> GeneratePrivilegedAccessReport(List<NIS2AccountData> accountData)
        {
            // Holds only privileged accounts, in input order.
            var report = new List<NIS2PrivilegedAccessReport>();

            // Uses the same group list as GetPrivilegedGroups, so every account kept here lists at
            // least one privileged group.
            var privilegedAccounts = accountData.Where(a => IsPrivilegedAccount(a.MemberOf)).ToList();

            // Each account here is privileged, which is why the helpers below do not test
            // privilege again.
            foreach (var account in privilegedAccounts)
            {
                // EmployeeType is copied from the account as stored, with "Unknown" for null,
                // rather than classified from the title.
                var entry = new NIS2PrivilegedAccessReport
                {
                    UserPrincipalName = account.UserPrincipalName,
                    DisplayName = account.DisplayName,
                    PrivilegedGroups = GetPrivilegedGroups(account.MemberOf),
                    DaysSinceLastLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp),
                    EmployeeType = account.EmployeeType ?? "Unknown",
                    AccessReviewStatus = GetAccessReviewStatus(account),
                    RiskLevel = DeterminePrivilegedRiskLevel(account),
                    RequiredActions = GetPrivilegedAccountActions(account)
                };

                // An input with no privileged accounts yields an empty report.
                report.Add(entry);
            }

            // Returned as built; no sorting by risk is done.
            return report;
        }

        /// <summary>
        /// Generates NIS2 supply chain security report
        /// </summary>
        public List<NIS2SupplyChainReport> GenerateSupplyChainReport(List<NIS2AccountData> accountData)
        {
            // Holds only accounts whose stored type marks them as external.
            var report = new List<NIS2SupplyChainReport>();

            // Exact names compared without regard to case, so "contractor" matches but
            // "Sub-Contractor", "External" and null do not.
            var externalAccounts = accountData.Where(a => 
                a.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                a.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true).ToList();

            // Every account here is a contractor or vendor, so the helpers below need not test
            // that again.
            foreach (var account in externalAccounts)
            {
                // ContractEndDate is the account's AccountExpires value as is, which may be null.
                var entry = new NIS2SupplyChainReport
                {
                    UserPrincipalName = account.UserPrincipalName,
                    DisplayName = account.DisplayName,
                    EmployeeType = account.EmployeeType ?? "Unknown",
                    ContractEndDate = account.AccountExpires,
                    DaysSinceLastLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp),
                    AccessLevel = DetermineAccessLevel(account),
                    SecurityClearance = GetSecurityClearance(account),
                    ComplianceStatus = DetermineSupplyChainCompliance(account),
                    RequiredActions = GetSupplyChainActions(account)
                };

                // Input order is kept.
                report.Add(entry);
            }

            // Empty when no contractor or vendor accounts are present.
            return report;
        }

        /// <summary>
        /// Generates NIS2 access control effectiveness report
        /// </summary>
        public NIS2AccessControlReport GenerateAccessControlReport(List<NIS2AccountData> accountData)
        {
            // Each count scans the list separately. InactiveAccounts uses "> 30" days and so
            // includes accounts with no logon time.
            var report = new NIS2AccessControlReport
            {
                ReportDate = DateTime.UtcNow,
                TotalAccounts = accountData.Count,
                PrivilegedAccounts = accountData.Count(a => IsPrivilegedAccount(a.MemberOf)),
                ContractorAccounts = accountData.Count(a => 
                    a.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true),
                VendorAccounts = accountData.Count(a => 
                    a.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true),
                InactiveAccounts = accountData.Count(a => CalculateDaysSinceLastLogon(a.LastLogonTimestamp) > 30),
                ComplianceIssues = GetAccessControlIssues(accountData),
                RiskAssessment = PerformRiskAssessment(accountData),
                Recommendations = GenerateAccessControlRecommendations(accountData)
            };

            // ReportDate is set when the report object is created, before the issue, risk and
            // recommendation lists are built.
            return report;
        }

        /// <summary>
        /// Classifies employee type based on title and extension attributes
        /// </summary>
        private string ClassifyEmployeeType(string title, string extensionAttribute1)
        {
            // The title argument receives the account's Title at the call site; a null or empty value
            // yields "Unknown" before the extension attribute is checked.
            if (string.IsNullOrEmpty(title))
                return "Unknown";

            // All title tests use this lower-cased copy, so case does not matter for the title.
            var titleLower = title.ToLower();
            
            // The order of checks matters: "temp" is tested before the vendor keywords, so the
            // first group that matches wins. Only "service provider" counts as a vendor title.
            if (titleLower.Contains("contractor") || 
                titleLower.Contains("consultant") || 
                titleLower.Contains("temp") ||
                titleLower.Contains("temporary"))
                return "Contractor";
                
            // Reached only when no contractor keyword matched.
            if (titleLower.Contains("vendor") || 
                titleLower.Contains("supplier") || 
                titleLower.Contains("partner") ||
                titleLower.Contains("service provider"))
                return "Vendor";
                
            // Tested after the contractor and vendor groups, so a title containing both "intern"
            // and "consultant" returns Contractor.
            if (titleLower.Contains("intern") || 
                titleLower.Contains("trainee") ||
                titleLower.Contains("student"))
                return "Intern";
                
            // Check extension attributes for external flags
            if (!string.IsNullOrEmpty(extensionAttribute1) && 
                (extensionAttribute1.Contains("EXT") || extensionAttribute1.Contains("EXTERNAL")))
                return "External";
                
            // Here the default class is "FTE"; the extension-attribute test above is
            // case-sensitive, so "EXT" and "EXTERNAL" match but "ext" does not.
            return "FTE";
        }

        /// <summary>
        /// Calculates days since last logon
        /// </summary>
        private int CalculateDaysSinceLastLogon(DateTime? lastLogon)
        {
            // int.MaxValue makes each "more than N days" test true for accounts that never logged
            // on.
            if (!lastLogon.HasValue)
                return int.MaxValue;
                
            // Truncates fractional days: 30.9 days becomes 30. Subtracting from UtcNow expects
            // lastLogon in UTC.
            return (int)(DateTime.UtcNow - lastLogon.Value).TotalDays;
        }

        /// <summary>
        /// Determines if account has privileged access
        /// </summary>
        private bool IsPrivilegedAccount(List<string> memberOf)
        {
            // A null or empty list is treated as not privileged instead of throwing.
            if (memberOf == null || !memberOf.Any())
                return false;

            // Duplicated in GetPrivilegedGroups; the two must stay identical so that a privileged
            // account always reports at least one group.
            var privilegedGroups = new[]
            {
                "Domain Admins",
                "Enterprise Admins",
                "Schema Admins",
                "Account Operators",
                "Backup Operators",
                "Print Operators",
                "Server Operators",
                "Administrators",
                "Network Configuration Operators",
                "Remote Desktop Users",
                "Power Users"
            };

            // Case-insensitive substring match, so "CN=Domain Admins,..." and "domain admins" both
            // count. Elements must be non-null.
            return memberOf.Any(group => 
                privilegedGroups.Any(priv => 
                    group.Contains(priv, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Determines if access review is required
        /// </summary>
        private bool RequiresAccessReview(NIS2AccountData account)
        {
            // Each of the three conditions alone requires a review.
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isPrivileged = IsPrivilegedAccount(account.MemberOf);
            // Only the stored EmployeeType is consulted, compared exactly but without regard to
            // case; a null type counts as internal.
            var isExternal = account.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                           account.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true;

            // A never-logged-on account always returns true through int.MaxValue.
            return daysSinceLogon > 30 || isPrivileged || isExternal;
        }

        /// <summary>
        /// Determines compliance status
        /// </summary>
        private string DetermineComplianceStatus(NIS2AccountData account)
        {
            // The rules below run from most to least severe, and the first match returns.
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isPrivileged = IsPrivilegedAccount(account.MemberOf);
            var isExternal = account.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                           account.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true;

            // Catches every account over 90 days, privileged or not, and every account without a
            // logon time.
            if (daysSinceLogon > 90)
                return "Non-Compliant - Inactive";
                
            // Since values over 90 already returned, this covers privileged accounts idle 61 to 90
            // days; 75 days gives "Non-Compliant - Inactive Privileged".
            if (daysSinceLogon > 60 && isPrivileged)
                return "Non-Compliant - Inactive Privileged";
                
            // External accounts idle 31 to 60 days, or external non-privileged ones up to 90 days,
            // land here.
            if (isExternal && daysSinceLogon > 30)
                return "Non-Compliant - External Inactive";
                
            // Internal accounts idle 31 to 90 days, or privileged ones 31 to 60 days, only need
            // review.
            if (daysSinceLogon > 30)
                return "Review Required";
                
            // Privilege and external status alone never lower the status; a privileged account
            // idle 10 days is Compliant.
            return "Compliant";
        }

        /// <summary>
        /// Assesses security risk level
        /// </summary>
        private string AssessSecurityRisk(NIS2AccountData account)
        {
            // Levels are tested from Critical down, and the first match wins.
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isPrivileged = IsPrivilegedAccount(account.MemberOf);
            var isExternal = account.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                           account.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true;

            // Over 90 days or never logged on, or privileged and idle over 60 days.
            if (daysSinceLogon > 90 || (isPrivileged && daysSinceLogon > 60))
                return "Critical";
                
            // Privilege or external status alone is High even for an account used today.
            if (isPrivileged || isExternal || daysSinceLogon > 30)
                return "High";
                
            // Only internal, non-privileged accounts reach this point. Strictly greater than 7, so
            // exactly 7 days is Low and 8 days is Medium.
            if (daysSinceLogon > 7)
                return "Medium";
                
            return "Low";
        }

        /// <summary>
        /// Gets required actions for the account
        /// </summary>
        private List<string> GetRequiredActions(NIS2AccountData account)
        {
            // The list can hold up to four actions: one logon tier, privilege, external, and
            // confirmation.
            var actions = new List<string>();
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isPrivileged = IsPrivilegedAccount(account.MemberOf);
            var isExternal = account.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                           account.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true;

            // Only one of the three tier actions is added, chosen by the highest threshold
            // exceeded.
            if (daysSinceLogon > 90)
                actions.Add("Disable account immediately");
            else if (daysSinceLogon > 60)
                actions.Add("Initiate account disable process");
            else if (daysSinceLogon > 30)
                actions.Add("Schedule account review");

            if (isPrivileged)
                actions.Add("Review privileged access justification");

            if (isExternal)
                actions.Add("Verify contractor contract status");

            // Separate from the tiers above, so 45 days yields both "Schedule account review" and
            // this request. An account idle 15 to 30 days gets only this one.
            if (daysSinceLogon > 14)
                actions.Add("Request account status confirmation");

            // Empty for an internal, non-privileged account idle 14 days or less.
            return actions;
        }

        /// <summary>
        /// Gets privileged groups for the account
        /// </summary>
        private List<string> GetPrivilegedGroups(List<string> memberOf)
        {
            // Unlike IsPrivilegedAccount, an empty list falls through, and Where then returns an
            // empty list.
            if (memberOf == null)
                return new List<string>();

            // Must match the list in IsPrivilegedAccount, which picks the accounts that reach this
            // method.
            var privilegedGroups = new[]
            {
                "Domain Admins",
                "Enterprise Admins",
                "Schema Admins",
                "Account Operators",
                "Backup Operators",
                "Print Operators",
                "Server Operators",
                "Administrators",
                "Network Configuration Operators",
                "Remote Desktop Users",
                "Power Users"
            };

            // Keeps the matching membership strings themselves, in their original order, so the
            // report shows the names as stored on the account.
            return memberOf.Where(group => 
                privilegedGroups.Any(priv => 
                    group.Contains(priv, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        /// <summary>
        /// Gets access review status for privileged account
        /// </summary>
        private string GetAccessReviewStatus(NIS2AccountData account)
        {
            // Uses the same 30, 60 and 90-day tiers as the other status methods; with no logon
            // time the result is "Overdue - Critical".
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            
            if (daysSinceLogon > 90)
                return "Overdue - Critical";
                
            if (daysSinceLogon > 60)
                return "Overdue - High";
                
            if (daysSinceLogon > 30)
                return "Review Due";
                
            // Only accounts active within the last 30 whole days are Current.
            return "Current";
        }

        /// <summary>
        /// Determines risk level for privileged account
        /// </summary>
        private string DeterminePrivilegedRiskLevel(NIS2AccountData account)
        {
            // Called only for privileged accounts, so the risk depends on inactivity and external
            // status alone.
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isExternal = account.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                           account.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true;

            // External privileged accounts reach Critical at 61 days instead of 91; 65 days
            // external gives Critical and 65 days internal gives High.
            if (daysSinceLogon > 90 || (isExternal && daysSinceLogon > 60))
                return "Critical";
                
            // An external privileged account is at least High even when active today.
            if (daysSinceLogon > 60 || isExternal)
                return "High";
                
            // Internal privileged accounts idle 31 to 60 days.
            if (daysSinceLogon > 30)
                return "Medium";
                
            // Internal privileged accounts active within 30 days.
            return "Low";
        }

        /// <summary>
        /// Gets required actions for privileged account
        /// </summary>
        private List<string> GetPrivilegedAccountActions(NIS2AccountData account)
        {
            // Holds at most one inactivity action, plus optional and fixed extras.
            var actions = new List<string>();
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isExternal = account.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                           account.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true;

            // Only one tier action is added, chosen by the highest threshold exceeded.
            if (daysSinceLogon > 90)
                actions.Add("Immediate access review and potential removal");
            else if (daysSinceLogon > 60)
                actions.Add("Schedule urgent access review");
            else if (daysSinceLogon > 30)
                actions.Add("Conduct privileged access review");

            if (isExternal)
                actions.Add("Verify external contractor justification for privileged access");

            // Always appended, so the list is never empty.
            actions.Add("Update access review documentation");

            return actions;
        }

        /// <summary>
        /// Determines access level for supply chain account
        /// </summary>
        private string DetermineAccessLevel(NIS2AccountData account)
        {
            // Privilege outranks the membership count, so one privileged group is enough for
            // "Privileged".
            if (IsPrivilegedAccount(account.MemberOf))
                return "Privileged";
                
            // A null list counts as zero memberships.
            var memberCount = account.MemberOf?.Count ?? 0;
            
            // 11 or more memberships gives High, 6 to 10 gives Medium, and 5 or fewer gives Low.
            if (memberCount > 10)
                return "High";
                
            if (memberCount > 5)
                return "Medium";
                
            return "Low";
        }

        /// <summary>
        /// Gets security clearance level for account
        /// </summary>
        private string GetSecurityClearance(NIS2AccountData account)
        {
            // A null title becomes empty text, which matches no keyword and ends in Standard.
            var title = account.Title?.ToLower() ?? "";
            
            // Keyword groups are tested from highest to lowest, so "Senior Manager" is Management,
            // not Senior.
            if (title.Contains("executive") || title.Contains("director") || title.Contains("chief"))
                return "Executive";
                
            if (title.Contains("manager") || title.Contains("supervisor"))
                return "Management";
                
            if (title.Contains("senior") || title.Contains("lead"))
                return "Senior";
                
            // Default for titles with none of the keywords.
            return "Standard";
        }

        /// <summary>
        /// Determines supply chain compliance status
        /// </summary>
        private string DetermineSupplyChainCompliance(NIS2AccountData account)
        {
            // Used only for contractor and vendor accounts.
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isPrivileged = IsPrivilegedAccount(account.MemberOf);

            // Privileged and idle over 60 days is High Risk; privileged and idle 45 days falls to
            // the next rule, because inactivity is tested before privilege alone.
            if (daysSinceLogon > 60 && isPrivileged)
                return "Non-Compliant - High Risk";
                
            // Any account idle over 30 days, including one never logged on.
            if (daysSinceLogon > 30)
                return "Non-Compliant - Moderate Risk";
                
            // Active privileged external accounts still need review.
            if (isPrivileged)
                return "Review Required";
                
            // Only active accounts without privileged groups are Compliant.
            return "Compliant";
        }

        /// <summary>
        /// Gets required actions for supply chain account
        /// </summary>
        private List<string> GetSupplyChainActions(NIS2AccountData account)
        {
            // Builds tier, privilege, expiry and fixed actions in that order.
            var actions = new List<string>();
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            var isPrivileged = IsPrivilegedAccount(account.MemberOf);

            // Only one tier action is added, chosen by the highest threshold exceeded; idle 31 to
            // 60 days asks the supplier for confirmation.
            if (daysSinceLogon > 90)
                actions.Add("Disable account immediately");
            else if (daysSinceLogon > 60)
                actions.Add("Initiate account disable process");
            else if (daysSinceLogon > 30)
                actions.Add("Contact supplier for status confirmation");

            if (isPrivileged)
                actions.Add("Review privileged access justification");

            // Independent of logon activity; an expiry time before now adds this action even for
            // an account used today. A null expiry never triggers it.
            if (account.AccountExpires.HasValue && account.AccountExpires.Value < DateTime.UtcNow)
                actions.Add("Account expired - disable immediately");

            // Always appended, so the list is never empty.
            actions.Add("Verify supplier security requirements compliance");

            return actions;
        }

        /// <summary>
        /// Gets access control issues
        /// </summary>
        private List<string> GetAccessControlIssues(List<NIS2AccountData> accountData)
        {
            // Lists only categories with a non-zero count; an empty input gives an empty list.
            var issues = new List<string>();
            
            // Counts accounts idle over 30 whole days, including those without a logon time.
            var inactiveAccounts = accountData.Count(a => CalculateDaysSinceLastLogon(a.LastLogonTimestamp) > 30);
            if (inactiveAccounts > 0)
                issues.Add($"{inactiveAccounts} accounts inactive for more than 30 days");
                
            // Counted separately, so one account can appear in several of these counts.
            var privilegedAccounts = accountData.Count(a => IsPrivilegedAccount(a.MemberOf));
            if (privilegedAccounts > 0)
                issues.Add($"{privilegedAccounts} privileged accounts require regular review");
                
            // Uses the stored type with exact names compared without regard to case, as in
            // GenerateSupplyChainReport.
            var externalAccounts = accountData.Count(a => 
                a.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                a.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true);
            if (externalAccounts > 0)
                issues.Add($"{externalAccounts} external accounts require contract verification");

            // At most three messages, in the order inactive, privileged, external.
            return issues;
        }

        /// <summary>
        /// Performs risk assessment
        /// </summary>
        private string PerformRiskAssessment(List<NIS2AccountData> accountData)
        {
            // Same rule as the Critical branch of AssessSecurityRisk: over 90 days, or privileged
            // and over 60.
            var criticalAccounts = accountData.Count(a => 
                CalculateDaysSinceLastLogon(a.LastLogonTimestamp) > 90 ||
                (IsPrivilegedAccount(a.MemberOf) && CalculateDaysSinceLastLogon(a.LastLogonTimestamp) > 60));
                
            // Here only Contractor counts as an external type; vendors add to this count only
            // through privilege or inactivity.
            var highRiskAccounts = accountData.Count(a => 
                IsPrivilegedAccount(a.MemberOf) || 
                a.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                CalculateDaysSinceLastLogon(a.LastLogonTimestamp) > 30);

            // A single critical account makes the whole set Critical, whatever its size.
            if (criticalAccounts > 0)
                return "Critical";
            // High when high-risk accounts exceed 10% of the list: with 50 accounts the limit is
            // 5.0, so 6 gives High and 5 gives Medium.
            if (highRiskAccounts > accountData.Count * 0.1)
                return "High";
            if (highRiskAccounts > 0)
                return "Medium";
            // Reached only when no account is high-risk, which includes an empty input.
            return "Low";
        }

        /// <summary>
        /// Generates access control recommendations
        /// </summary>
        private List<string> GenerateAccessControlRecommendations(List<NIS2AccountData> accountData)
        {
            // Each recommendation is added only when its count is non-zero.
            var recommendations = new List<string>();
            
            // Same inactivity rule as GetAccessControlIssues, so both texts carry the same number.
            var inactiveCount = accountData.Count(a => CalculateDaysSinceLastLogon(a.LastLogonTimestamp) > 30);
            if (inactiveCount > 0)
                recommendations.Add($"Implement automated account lifecycle management for {inactiveCount} inactive accounts");
            
            var privilegedCount = accountData.Count(a => IsPrivilegedAccount(a.MemberOf));
            if (privilegedCount > 0)
                recommendations.Add($"Conduct quarterly review of {privilegedCount} privileged accounts");
            
            // Contractors and vendors, compared without regard to case, as elsewhere in the
            // summary.
            var externalCount = accountData.Count(a => 
                a.EmployeeType?.Equals("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                a.EmployeeType?.Equals("Vendor", StringComparison.OrdinalIgnoreCase) == true);
            if (externalCount > 0)
                recommendations.Add($"Implement contractor lifecycle management for {externalCount} external accounts");
                
            // Flags accounts whose EmployeeType is null or empty; it does not check whether a
            // non-empty value is recognised.
            if (accountData.Any(a => string.IsNullOrEmpty(a.EmployeeType)))
                recommendations.Add("Standardize employee type classification in Active Directory");

            // Empty for an empty input, because every test needs at least one account.
            return recommendations;
        }
    }

    /// <summary>
    /// NIS2 compliance report entry
    /// </summary>
    public class NIS2ReportEntry
    {
        public string UserPrincipalName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string EmployeeType { get; set; } = string.Empty;
        /// <summary>
        /// int.MaxValue when the account has no logon time.
        /// </summary>
        public int DaysSinceLastLogon { get; set; }
        public bool HasPrivilegedAccess { get; set; }
        public bool AccessReviewRequired { get; set; }
        public string ComplianceStatus { get; set; } = string.Empty;
        public string SecurityRiskLevel { get; set; } = string.Empty;
        public List<string> RequiredActions { get; set; } = new();
        public DateTime LastComplianceCheck { get; set; }
    }

    /// <summary>
    /// NIS2 privileged access report entry
    /// </summary>
    public class NIS2PrivilegedAccessReport
    {
        public string UserPrincipalName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public List<string> PrivilegedGroups { get; set; } = new();
        /// <summary>
        /// Same meaning as in NIS2ReportEntry: int.MaxValue for an account without a logon time.
        /// </summary>
        public int DaysSinceLastLogon { get; set; }
        public string EmployeeType { get; set; } = string.Empty;
        public string AccessReviewStatus { get; set; } = string.Empty;
        public string RiskLevel { get; set; } = string.Empty;
        public List<string> RequiredActions { get; set; } = new();
    }

    /// <summary>
    /// NIS2 supply chain security report entry
    /// </summary>
    public class NIS2SupplyChainReport
    {
        public string UserPrincipalName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string EmployeeType { get; set; } = string.Empty;
        /// <summary>
        /// The account's AccountExpires value; null when none is set.
        /// </summary>
        public DateTime? ContractEndDate { get; set; }
        public int DaysSinceLastLogon { get; set; }
        public string AccessLevel { get; set; } = string.Empty;
        public string SecurityClearance { get; set; } = string.Empty;
        public string ComplianceStatus { get; set; } = string.Empty;
        public List<string> RequiredActions { get; set; } = new();
    }

    /// <summary>
    /// NIS2 access control effectiveness report
    /// </summary>
    public class NIS2AccessControlReport
    {
        public DateTime ReportDate { get; set; }
        public int TotalAccounts { get; set; }
        public int PrivilegedAccounts { get; set; }
        public int ContractorAccounts { get; set; }
        public int VendorAccounts { get; set; }
        /// <summary>
        /// Counts accounts idle over 30 whole days, including those with no logon time.
        /// </summary>
        public int InactiveAccounts { get; set; }
        public List<string> ComplianceIssues { get; set; } = new();
        public string RiskAssessment { get; set; } = string.Empty;
        public List<string> Recommendations { get; set; } = new();
    }
}
