/*
 * Checks account lists against NIS2 access rules and returns typed findings, writing most of them
 * as NIS2Event records through LogService. The compliance report and the privileged-access and
 * supply-chain monitors all rely on the same group and service-account pattern helpers. The
 * incident monitor also queries recent security events from the database context. In this file a
 * missing logon time means "not stale", so accounts that never logged on are not flagged as
 * inactive. Every method reads account.MemberOf without a null check, so callers must supply a
 * list, even an empty one.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace ADFastReporter.Services
{
    /// <summary>
    /// Comprehensive NIS2 Compliance Service implementing European Union Network and Information Systems Directive 2022/2555
    /// This service provides complete NIS2 compliance monitoring, access control, and incident reporting functionality.
    /// </summary>
    public class NIS2SecurityService
    {
        /// <summary>
        /// Receives the events these methods write; each public method writes its own.
        /// </summary>
        private readonly LogService _logService;
        /// <summary>
        /// Read only by MonitorIncidentResponseRequirementsAsync; nothing in this file writes
        /// through it.
        /// </summary>
        private readonly SQLiteDbContext _context;

        public NIS2SecurityService(LogService logService, SQLiteDbContext context)
        {
            _logService = logService;
            _context = context;
        }

        /// <summary>
        /// Generates comprehensive NIS2 compliance report for all monitored accounts
        /// </summary>
        public async Task<NIS2ComplianceReport> GenerateComplianceReportAsync(List<NIS2AccountData> accountData)
        {
            // The two counters start at zero and are raised once per account, so they always add
            // up to TotalAccountsScanned.
            var report = new NIS2ComplianceReport
            {
                ReportId = Guid.NewGuid(),
                GeneratedDate = DateTime.UtcNow,
                TotalAccountsScanned = accountData.Count,
                CompliantAccounts = 0,
                NonCompliantAccounts = 0,
                CriticalFindings = new List<string>(),
                AccountDetails = new List<NIS2AccountDetails>()
            };

            // Accounts are assessed one after another, awaiting each step; nothing runs in
            // parallel.
            foreach (var account in accountData)
            {
                // IdentifyComplianceIssuesAsync runs twice per account, once here and once inside
                // GenerateRecommendationsAsync, and both runs give the same result.
                var accountDetails = new NIS2AccountDetails
                {
                    UserPrincipalName = account.UserPrincipalName,
                    ComplianceStatus = await AssessAccountComplianceAsync(account),
                    LastAssessment = DateTime.UtcNow,
                    Issues = await IdentifyComplianceIssuesAsync(account),
                    RecommendedActions = await GenerateRecommendationsAsync(account)
                };

                report.AccountDetails.Add(accountDetails);

                // The status is either "Compliant" or "Non-Compliant: ...", so this test sorts
                // each account. The findings built next also search the same status strings, so
                // their texts must stay unchanged.
                if (accountDetails.ComplianceStatus.Contains("Non-Compliant") || accountDetails.ComplianceStatus.Contains("Critical"))
                    report.NonCompliantAccounts++;
                else
                    report.CompliantAccounts++;
            }

            // Generate critical findings summary
            report.CriticalFindings = await GenerateCriticalFindingsAsync(report.AccountDetails);

            // Log compliance report generation
            await _logService.LogNIS2EventAsync(new NIS2Event
            {
                Timestamp = DateTime.UtcNow,
                EventType = "Compliance Report Generated",
                Category = NIS2Category.AccessControl,
                Description = $"Generated compliance report covering {report.TotalAccountsScanned} accounts",
                AffectedObject = "NIS2SecurityService",
                UserAccount = System.Environment.UserName,
                RequiresNotification = false,
                Severity = NIS2Severity.Low
            });

            // A single Low-severity event with no notification is logged before returning,
            // whatever the findings.
            return report;
        }

        /// <summary>
        /// Monitors privileged access compliance
        /// </summary>
        public async Task<List<PrivilegedAccessViolation>> MonitorPrivilegedAccessAsync(List<NIS2AccountData> accountData)
        {
            // One account can add up to three violations: stale, excessive and service-account
            // logon.
            var violations = new List<PrivilegedAccessViolation>();

            foreach (var account in accountData)
            {
                // MemberOf must be non-null here; accounts with no privileged group are skipped
                // completely.
                if (account.MemberOf.Any(group => IsPrivilegedGroup(group)))
                {
                    // Check for stale privileged access
                    if (account.LastLogonTimestamp.HasValue && 
                        (DateTime.UtcNow - account.LastLogonTimestamp.Value).TotalDays > 90)
                    {
                        // Requires a logon time more than 90 days old, counted in fractional days,
                        // so 90.5 days is flagged and a missing time is not.
                        violations.Add(new PrivilegedAccessViolation
                        {
                            UserPrincipalName = account.UserPrincipalName,
                            ViolationType = "Stale Privileged Access",
                            Description = $"Privileged account {account.UserPrincipalName} has not logged in for over 90 days",
                            Severity = NIS2Severity.Critical,
                            LastLogon = account.LastLogonTimestamp.Value,
                            PrivilegedGroups = account.MemberOf.Where(IsPrivilegedGroup).ToList(),
                            RequiredAction = "Immediate access review and potential disable"
                        });
                    }

                    // Check for excessive privileged access
                    if (account.MemberOf.Where(IsPrivilegedGroup).Count() > 3)
                    {
                        // Four or more memberships that match IsPrivilegedGroup count as
                        // excessive. LastLogon is DateTime.MinValue when no time is known.
                        violations.Add(new PrivilegedAccessViolation
                        {
                            UserPrincipalName = account.UserPrincipalName,
                            ViolationType = "Excessive Privileged Access",
                            Description = $"Account {account.UserPrincipalName} belongs to {account.MemberOf.Where(IsPrivilegedGroup).Count()} privileged groups",
                            Severity = NIS2Severity.High,
                            LastLogon = account.LastLogonTimestamp ?? DateTime.MinValue,
                            PrivilegedGroups = account.MemberOf.Where(IsPrivilegedGroup).ToList(),
                            RequiredAction = "Review and reduce privileged group memberships"
                        });
                    }

                    // Check for service accounts with interactive logon
                    if (IsServiceAccount(account) && account.LastLogonTimestamp.HasValue)
                    {
                        // Any recorded logon time, however old, is taken as interactive use of a
                        // service-named account.
                        violations.Add(new PrivilegedAccessViolation
                        {
                            UserPrincipalName = account.UserPrincipalName,
                            ViolationType = "Service Account Interactive Logon",
                            Description = $"Service account {account.UserPrincipalName} has interactive logon enabled",
                            Severity = NIS2Severity.Medium,
                            LastLogon = account.LastLogonTimestamp.Value,
                            PrivilegedGroups = account.MemberOf.Where(IsPrivilegedGroup).ToList(),
                            RequiredAction = "Review service account usage and disable interactive logon if appropriate"
                        });
                    }
                }
            }

            // Log privileged access violations
            foreach (var violation in violations)
            {
                // One event per violation. Only Critical ones, the stale accounts, ask for
                // notification.
                await _logService.LogNIS2EventAsync(new NIS2Event
                {
                    Timestamp = DateTime.UtcNow,
                    EventType = "Privileged Access Violation",
                    Category = NIS2Category.AccessControl,
                    Description = violation.Description,
                    AffectedObject = violation.UserPrincipalName,
                    UserAccount = System.Environment.UserName,
                    RequiresNotification = violation.Severity == NIS2Severity.Critical,
                    Severity = violation.Severity
                });
            }

            // Returned in the order found: per account, stale before excessive before service
            // logon.
            return violations;
        }

        /// <summary>
        /// Monitors supply chain compliance (contractors and vendors)
        /// </summary>
        public async Task<List<SupplyChainComplianceIssue>> MonitorSupplyChainComplianceAsync(List<NIS2AccountData> accountData)
        {
            // One account can add up to three issues: expired, privileged and inactive.
            var issues = new List<SupplyChainComplianceIssue>();

            // Substring match on the stored type without regard to case, so "Sub-Contractor"
            // counts here, unlike the exact match in NIS2ReportService.
            var supplyChainAccounts = accountData.Where(a => 
                a.EmployeeType?.Contains("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                a.EmployeeType?.Contains("Vendor", StringComparison.OrdinalIgnoreCase) == true).ToList();

            // MemberOf must be non-null for each account here.
            foreach (var account in supplyChainAccounts)
            {
                // Check for expired contracts
                if (account.AccountExpires.HasValue && account.AccountExpires.Value < DateTime.UtcNow)
                {
                    // An expiry time already past is enough, whatever the logon activity.
                    issues.Add(new SupplyChainComplianceIssue
                    {
                        UserPrincipalName = account.UserPrincipalName,
                        IssueType = "Expired Contract",
                        Description = $"Contractor account {account.UserPrincipalName} has expired",
                        Severity = NIS2Severity.High,
                        RequiredAction = "Disable account and remove access immediately",
                        AffectedSystems = account.MemberOf
                    });
                }

                // Check for excessive contractor privileges
                if (account.MemberOf.Where(IsPrivilegedGroup).Any())
                {
                    // Any privileged membership at all is Critical here. AffectedSystems lists
                    // only the privileged groups, while the other two issues list every
                    // membership.
                    issues.Add(new SupplyChainComplianceIssue
                    {
                        UserPrincipalName = account.UserPrincipalName,
                        IssueType = "Excessive Contractor Privileges",
                        Description = $"Contractor {account.UserPrincipalName} has privileged access",
                        Severity = NIS2Severity.Critical,
                        RequiredAction = "Review justification for privileged access or remove",
                        AffectedSystems = account.MemberOf.Where(IsPrivilegedGroup).ToList()
                    });
                }

                // Check for prolonged inactive contractor accounts
                if (account.LastLogonTimestamp.HasValue && 
                    (DateTime.UtcNow - account.LastLogonTimestamp.Value).TotalDays > 30)
                {
                    // Over 30 days since a known logon; accounts without a logon time are not
                    // flagged.
                    issues.Add(new SupplyChainComplianceIssue
                    {
                        UserPrincipalName = account.UserPrincipalName,
                        IssueType = "Inactive Contractor Account",
                        Description = $"Contractor account {account.UserPrincipalName} inactive for over 30 days",
                        Severity = NIS2Severity.Medium,
                        RequiredAction = "Verify contract status and disable if no longer needed",
                        AffectedSystems = account.MemberOf
                    });
                }
            }

            // Log supply chain compliance issues
            foreach (var issue in issues)
            {
                // Every issue is logged. Only the Critical privilege issue sets
                // RequiresNotification.
                await _logService.LogNIS2EventAsync(new NIS2Event
                {
                    Timestamp = DateTime.UtcNow,
                    EventType = "Supply Chain Compliance Issue",
                    Category = NIS2Category.AccessControl,
                    Description = issue.Description,
                    AffectedObject = issue.UserPrincipalName,
                    UserAccount = System.Environment.UserName,
                    RequiresNotification = issue.Severity == NIS2Severity.Critical,
                    Severity = issue.Severity
                });
            }

            // Issues appear per account, in the order expired, privileged, inactive.
            return issues;
        }

        /// <summary>
        /// Generates access review report for NIS2 compliance
        /// </summary>
        public async Task<List<AccessReviewRequirement>> GenerateAccessReviewReportAsync(List<NIS2AccountData> accountData)
        {
            // Nothing is logged here, unlike the other monitors.
            var reviewRequirements = new List<AccessReviewRequirement>();

            // MemberOf must be non-null for each account.
            foreach (var account in accountData)
            {
                // Each text below carries the keyword that the date, status and priority helpers
                // search for.
                var requiredReviews = new List<string>();

                // High-privilege accounts require quarterly review
                if (account.MemberOf.Where(IsPrivilegedGroup).Any())
                {
                    // Contains "Quarterly", which gives a 90-day due date and High Priority unless
                    // a dormant entry is also present.
                    requiredReviews.Add("Privileged Access - Quarterly Review Required");
                }

                // External users require semi-annual review
                if (account.EmployeeType?.Contains("Contractor", StringComparison.OrdinalIgnoreCase) == true ||
                    account.EmployeeType?.Contains("Vendor", StringComparison.OrdinalIgnoreCase) == true)
                {
                    // Contains "Semi-annual", which CalculateNextReviewDate checks before
                    // "Annual".
                    requiredReviews.Add("External User - Semi-annual Review Required");
                }

                // Cross-domain access requires annual review
                if (account.MemberOf.Where(IsEnterpriseGroup).Any())
                {
                    // Any membership containing "Administrators" matches both this test and the
                    // privileged test above, so such an account gets both entries.
                    requiredReviews.Add("Enterprise Access - Annual Review Required");
                }

                // Dormant accounts require immediate review
                if (account.LastLogonTimestamp.HasValue && 
                    (DateTime.UtcNow - account.LastLogonTimestamp.Value).TotalDays > 60)
                {
                    // Over 60 days since a known logon. Accounts without a logon time never get
                    // this entry.
                    requiredReviews.Add("Dormant Account - Immediate Review Required");
                }

                // Accounts that meet no condition are left out of the result.
                if (requiredReviews.Any())
                {
                    // A dormant Domain Admins member gets Privileged, Enterprise and Dormant
                    // entries, a due date seven days out, status Urgent and priority Critical.
                    reviewRequirements.Add(new AccessReviewRequirement
                    {
                        UserPrincipalName = account.UserPrincipalName,
                        ReviewTypes = requiredReviews,
                        LastReviewDate = GetLastReviewDate(account),
                        NextDueDate = CalculateNextReviewDate(requiredReviews),
                        Status = DetermineReviewStatus(requiredReviews),
                        Priority = DetermineReviewPriority(requiredReviews)
                    });
                }
            }

            // Holds one entry per account that needs any review.
            return reviewRequirements;
        }

        /// <summary>
        /// Monitors incident response requirements
        /// </summary>
        public async Task<List<IncidentResponseRequirement>> MonitorIncidentResponseRequirementsAsync(List<NIS2AccountData> accountData)
        {
            // One account can add both a login-pattern entry and a security-event entry.
            var requirements = new List<IncidentResponseRequirement>();

            foreach (var account in accountData)
            {
                // Check for accounts with suspicious activity patterns
                if (account.LastLogonTimestamp.HasValue)
                {
                    // Fractional days; under 1 means the last logon falls within the past 24
                    // hours.
                    var daysSinceLogon = (DateTime.UtcNow - account.LastLogonTimestamp.Value).TotalDays;
                    
                    // Check for accounts logging in outside normal business hours
                    if (!IsOfficeHours(account.LastLogonTimestamp) && daysSinceLogon < 1)
                    {
                        // A recent logon outside weekday office hours in local time gets a
                        // four-hour deadline.
                        requirements.Add(new IncidentResponseRequirement
                        {
                            UserPrincipalName = account.UserPrincipalName,
                            RequirementType = "Suspicious Login Pattern",
                            Description = $"Account {account.UserPrincipalName} logged in outside business hours",
                            Priority = NIS2Severity.Medium,
                            RequiredActions = new List<string> 
                            { 
                                "Verify login legitimacy", 
                                "Check for unusual access patterns",
                                "Review security logs"
                            },
                            Deadline = DateTime.UtcNow.AddHours(4)
                        });
                    }
                }

                // Check for accounts with security violations
                var securityEvents = await _context.NIS2Events
                    .Where(e => e.AffectedObject == account.UserPrincipalName && 
                               e.Category == NIS2Category.Security)
                    .Where(e => e.Timestamp >= DateTime.UtcNow.AddDays(-7))
                    .ToListAsync();

                // The query above runs once per account and keeps Security-category events within
                // the last seven days whose AffectedObject equals the account's principal name
                // exactly.
                if (securityEvents.Any())
                {
                    // Medium login findings get four hours; this High finding gets 24 hours.
                    requirements.Add(new IncidentResponseRequirement
                    {
                        UserPrincipalName = account.UserPrincipalName,
                        RequirementType = "Recent Security Events",
                        Description = $"Account {account.UserPrincipalName} has {securityEvents.Count} recent security events",
                        Priority = NIS2Severity.High,
                        RequiredActions = new List<string> 
                        { 
                            "Investigate all security events", 
                            "Take remediation actions",
                            "Document findings"
                        },
                        Deadline = DateTime.UtcNow.AddHours(24)
                    });
                }
            }

            // Nothing is logged for these requirements.
            return requirements;
        }

        #region Private Methods

        /// <summary>
        /// Builds one status string from four independent checks; nothing is awaited, so it
        /// completes synchronously.
        /// </summary>
        private async Task<string> AssessAccountComplianceAsync(NIS2AccountData account)
        {
            // The issue texts below are searched as substrings by GenerateCriticalFindingsAsync,
            // so they must stay in step with it.
            var issues = new List<string>();

            // Check for stale accounts
            if (account.LastLogonTimestamp.HasValue && 
                (DateTime.UtcNow - account.LastLogonTimestamp.Value).TotalDays > 90)
            {
                // Over 90 days since a known logon; no logon time means not stale.
                issues.Add("Stale Account");
            }

            // Check for excessive privileges
            if (account.MemberOf.Where(IsPrivilegedGroup).Count() > 3)
            {
                // Four or more privileged memberships.
                issues.Add("Excessive Privileges");
            }

            // Check for service accounts with interactive logon
            if (IsServiceAccount(account) && account.LastLogonTimestamp.HasValue)
            {
                // Any recorded logon on a service-named account.
                issues.Add("Interactive Service Account");
            }

            // Check for expired contractor accounts
            if (account.EmployeeType?.Contains("Contractor", StringComparison.OrdinalIgnoreCase) == true &&
                account.AccountExpires.HasValue && account.AccountExpires.Value < DateTime.UtcNow)
            {
                // This check exists only here, not in IdentifyComplianceIssuesAsync, so an expired
                // contractor has a Non-Compliant status with no matching issue text or
                // recommendation.
                issues.Add("Expired Contractor Account");
            }

            // A stale account with four privileged groups gives "Non-Compliant: Stale Account,
            // Excessive Privileges".
            return issues.Any() ? $"Non-Compliant: {string.Join(", ", issues)}" : "Compliant";
        }

        /// <summary>
        /// Repeats three of the four status checks with longer texts; GenerateRecommendationsAsync
        /// matches these exact texts.
        /// </summary>
        private async Task<List<string>> IdentifyComplianceIssuesAsync(NIS2AccountData account)
        {
            var issues = new List<string>();

            if (account.LastLogonTimestamp.HasValue && 
                (DateTime.UtcNow - account.LastLogonTimestamp.Value).TotalDays > 90)
            {
                issues.Add("Account inactive for more than 90 days");
            }

            if (account.MemberOf.Where(IsPrivilegedGroup).Count() > 3)
            {
                issues.Add("Excessive privileged group memberships");
            }

            if (IsServiceAccount(account) && account.LastLogonTimestamp.HasValue)
            {
                issues.Add("Service account with interactive logon");
            }

            return issues;
        }

        private async Task<List<string>> GenerateRecommendationsAsync(NIS2AccountData account)
        {
            var recommendations = new List<string>();

            // Recomputes the issues and keys on their exact wording, so changing a text there
            // silently drops the matching recommendation.
            var issues = await IdentifyComplianceIssuesAsync(account);
            
            if (issues.Contains("Account inactive for more than 90 days"))
            {
                recommendations.Add("Disable account and review necessity");
            }

            if (issues.Contains("Excessive privileged group memberships"))
            {
                recommendations.Add("Review and remove unnecessary privileged group memberships");
            }

            if (issues.Contains("Service account with interactive logon"))
            {
                recommendations.Add("Review service account usage and consider service-specific authentication");
            }

            return recommendations;
        }

        /// <summary>
        /// Each count is a substring search over the status strings.
        /// </summary>
        private async Task<List<string>> GenerateCriticalFindingsAsync(List<NIS2AccountDetails> accountDetails)
        {
            var findings = new List<string>();

            // Counts statuses containing "Critical".
            var criticalCount = accountDetails.Count(a => a.ComplianceStatus.Contains("Critical"));
            if (criticalCount > 0)
            {
                findings.Add($"Found {criticalCount} accounts with critical compliance issues requiring immediate attention");
            }

            // "Excessive Privileges" and "Stale Account" are the labels
            // AssessAccountComplianceAsync writes; an account with both counts in both findings.
            var privilegedIssues = accountDetails.Count(a => a.ComplianceStatus.Contains("Excessive Privileges"));
            if (privilegedIssues > 0)
            {
                findings.Add($"Found {privilegedIssues} accounts with excessive privileged access");
            }

            var staleAccounts = accountDetails.Count(a => a.ComplianceStatus.Contains("Stale Account"));
            if (staleAccounts > 0)
            {
                findings.Add($"Found {staleAccounts} stale accounts requiring review and potential cleanup");
            }

            return findings;
        }

        /// <summary>
        /// Shared by the compliance report, the privileged and supply-chain monitors and the review
        /// report.
        /// </summary>
        private bool IsPrivilegedGroup(string groupName)
        {
            // Null or empty names are not privileged, which keeps Contains from being called on
            // null.
            if (string.IsNullOrEmpty(groupName)) return false;

            var privilegedGroups = new[]
            {
                "Domain Admins", "Administrators", "Enterprise Admins", "Schema Admins",
                "Account Operators", "Backup Operators", "Print Operators", "Server Operators",
                "Remote Desktop Users", "Power Users", "Replicators"
            };

            // Case-insensitive substring match, so a full distinguished name containing "Backup
            // Operators" counts.
            return privilegedGroups.Any(pg => groupName.Contains(pg, StringComparison.OrdinalIgnoreCase));
        }

        private bool IsEnterpriseGroup(string groupName)
        {
            // Null or empty names fail, as in IsPrivilegedGroup.
            if (string.IsNullOrEmpty(groupName)) return false;

            var enterpriseGroups = new[]
            {
                "Enterprise Admins", "Schema Admins", "Domain Admins", "Administrators"
            };

            // Case-insensitive substring match over four names, each of which also appears in the
            // privileged list.
            return enterpriseGroups.Any(pg => groupName.Contains(pg, StringComparison.OrdinalIgnoreCase));
        }

        private bool IsServiceAccount(NIS2AccountData account)
        {
            // Accounts without a SAM account name are never treated as service accounts.
            if (string.IsNullOrEmpty(account.SamAccountName)) return false;

            var servicePatterns = new[]
            {
                "svc_", "service_", "_svc", "_service", "app_", "_app", "system_", "_system"
            };

            // Case-insensitive substring match anywhere in the name: "svc_backup" and "web_app"
            // both count.
            return servicePatterns.Any(pattern => 
                account.SamAccountName.Contains(pattern, StringComparison.OrdinalIgnoreCase));
        }

        private DateTime? GetLastReviewDate(NIS2AccountData account)
        {
            // WhenCreated plus 30 days, not a recorded review date; null when WhenCreated is null.
            return account.WhenCreated?.AddDays(30); // Assuming 30-day review cycle
        }

        /// <summary>
        /// Rules are checked in precedence order: Immediate, then Quarterly, then Semi-annual, then
        /// Annual, so a dormant privileged account gets 7 days, as its Urgent status asks.
        /// "Semi-annual" is matched before "Annual", whose case-sensitive test also matches the
        /// "Enterprise Access - Annual" text.
        /// </summary>
        private DateTime CalculateNextReviewDate(List<string> reviewTypes)
        {
            // Each due date is counted forward from the current UTC time.
            var baseDate = DateTime.UtcNow;

            if (reviewTypes.Any(r => r.Contains("Immediate")))
                return baseDate.AddDays(7);
            if (reviewTypes.Any(r => r.Contains("Quarterly")))
                return baseDate.AddDays(90);
            if (reviewTypes.Any(r => r.Contains("Semi-annual")))
                return baseDate.AddDays(180);
            if (reviewTypes.Any(r => r.Contains("Annual")))
                return baseDate.AddDays(365);

            return baseDate.AddDays(30); // Default monthly review
        }

        /// <summary>
        /// Uses the same keywords and order as CalculateNextReviewDate, except that Semi-annual and
        /// Annual both fall to Standard.
        /// </summary>
        private string DetermineReviewStatus(List<string> reviewTypes)
        {
            // A dormant entry outranks every other entry.
            if (reviewTypes.Any(r => r.Contains("Immediate")))
                return "Urgent";
            if (reviewTypes.Any(r => r.Contains("Quarterly")))
                return "High Priority";
            // Accounts whose entries are only external or enterprise end here.
            return "Standard";
        }

        /// <summary>
        /// Parallels DetermineReviewStatus: Immediate gives Critical, Quarterly gives High,
        /// anything else Medium.
        /// </summary>
        private string DetermineReviewPriority(List<string> reviewTypes)
        {
            if (reviewTypes.Any(r => r.Contains("Immediate")))
                return "Critical";
            if (reviewTypes.Any(r => r.Contains("Quarterly")))
                return "High";
            return "Medium";
        }

        /// <summary>
        /// Checks if the given time falls within defined office hours (Monday to Friday, 08:00–18:00 local time).
        /// </summary>
        /// <param name="timestamp">The timestamp to check, or null if unavailable.</param>
        /// <returns>True if the timestamp is during office hours; otherwise, false.</returns>
        private static bool IsOfficeHours(DateTime? timestamp)
        {
            // A null timestamp counts as outside office hours; the incident monitor checks
            // HasValue before calling, so it never passes null.
            if (timestamp == null)
                return false;

            // Convert UTC timestamp to local office time if needed
            var localTime = timestamp.Value.ToLocalTime();

            // Check if it's a weekday (Monday–Friday)
            if (localTime.DayOfWeek == DayOfWeek.Saturday || localTime.DayOfWeek == DayOfWeek.Sunday)
                return false;

            // Office hours: 08:00 – 17:59
            var startTime = new TimeSpan(8, 0, 0);
            // End bound, excluded by the test below.
            var endTime = new TimeSpan(18, 0, 0);
            // Only the time of day is compared; the weekday was checked above.
            var now = localTime.TimeOfDay;

            // 08:00:00 counts and 18:00:00 does not; 17:59:59 on a Wednesday returns true.
            return now >= startTime && now < endTime;
        }
        #endregion
    }

    #region Data Models

    /// <summary>
    /// Built by GenerateComplianceReportAsync; CompliantAccounts plus NonCompliantAccounts equals
    /// TotalAccountsScanned.
    /// </summary>
    public class NIS2ComplianceReport
    {
        public Guid ReportId { get; set; }
        public DateTime GeneratedDate { get; set; }
        public int TotalAccountsScanned { get; set; }
        public int CompliantAccounts { get; set; }
        public int NonCompliantAccounts { get; set; }
        public List<string> CriticalFindings { get; set; } = new List<string>();
        public List<NIS2AccountDetails> AccountDetails { get; set; } = new List<NIS2AccountDetails>();
    }

    public class NIS2AccountDetails
    {
        public string UserPrincipalName { get; set; } = "";
        /// <summary>
        /// Either "Compliant" or "Non-Compliant: " followed by comma-separated labels.
        /// </summary>
        public string ComplianceStatus { get; set; } = "";
        public DateTime LastAssessment { get; set; }
        public List<string> Issues { get; set; } = new List<string>();
        public List<string> RecommendedActions { get; set; } = new List<string>();
    }

    public class PrivilegedAccessViolation
    {
        public string UserPrincipalName { get; set; } = "";
        public string ViolationType { get; set; } = "";
        public string Description { get; set; } = "";
        public NIS2Severity Severity { get; set; }
        /// <summary>
        /// DateTime.MinValue when the account has no logon time, which happens only for the
        /// excessive-access violation.
        /// </summary>
        public DateTime LastLogon { get; set; }
        public List<string> PrivilegedGroups { get; set; } = new List<string>();
        public string RequiredAction { get; set; } = "";
    }

    public class SupplyChainComplianceIssue
    {
        public string UserPrincipalName { get; set; } = "";
        public string IssueType { get; set; } = "";
        public string Description { get; set; } = "";
        public NIS2Severity Severity { get; set; }
        public string RequiredAction { get; set; } = "";
        /// <summary>
        /// Group memberships involved: every membership for the expired and inactive issues, only
        /// privileged ones for the privilege issue.
        /// </summary>
        public List<string> AffectedSystems { get; set; } = new List<string>();
    }

    public class AccessReviewRequirement
    {
        public string UserPrincipalName { get; set; } = "";
        public List<string> ReviewTypes { get; set; } = new List<string>();
        /// <summary>
        /// WhenCreated plus 30 days, or null.
        /// </summary>
        public DateTime? LastReviewDate { get; set; }
        public DateTime NextDueDate { get; set; }
        public string Status { get; set; } = "";
        public string Priority { get; set; } = "";
    }

    public class IncidentResponseRequirement
    {
        public string UserPrincipalName { get; set; } = "";
        public string RequirementType { get; set; } = "";
        public string Description { get; set; } = "";
        public NIS2Severity Priority { get; set; }
        public List<string> RequiredActions { get; set; } = new List<string>();
        /// <summary>
        /// Four hours after detection for login patterns, 24 hours for recent security events.
        /// </summary>
        public DateTime Deadline { get; set; }
    }

    #endregion
}
