/*
 * Keeps the report-field lists that callers bind to and refreshes the NIS2 slice of the modified
 * list from the database. It also runs single-account NIS2 checks. ADFields and ModifiedFields
 * expose the same collection objects for the controller's whole lifetime, so the UI sees changes
 * in place rather than through replaced lists. InjectNIS2FieldsFromDatabase replaces every
 * NIS2-category entry in modifiedFields with the rows now stored under that category.
 * AuditNIS2Compliance and GetAccessReviewJustification build their text from three private
 * helpers: title-based classification, substring group matching and whole days since last logon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Services;
using System.DirectoryServices;
using System.Text.Json;

namespace ADFastReporter.Core
{
    /// <summary>
    /// Holds field collections, a default filter group and a logger; nothing here synchronises
    /// access, so calls are expected from one thread.
    /// </summary>
    public class UserDataController
    {
        private FilterGroup? defaultFilterGroup;
        /// <summary>
        /// Created once in the constructor and never reassigned, so references handed out through
        /// ADFields stay valid.
        /// </summary>
        private ObservableCollection<BaseReportField> adFields;
        /// <summary>
        /// Mixes fields of every category; the NIS2 entries in it are owned by
        /// InjectNIS2FieldsFromDatabase, which removes and re-adds them as a group.
        /// </summary>
        private ObservableCollection<BaseReportField> modifiedFields;
        private LogService logService;

        public UserDataController(LogService logService)
        {
            adFields = new ObservableCollection<BaseReportField>();
            modifiedFields = new ObservableCollection<BaseReportField>();
            this.logService = logService;
        }

        public ObservableCollection<BaseReportField> ADFields
        {
            get => adFields;
        }

        public ObservableCollection<BaseReportField> ModifiedFields
        {
            get => modifiedFields;
        }

        /// <summary>
        /// Compares both sides lower-cased, so "EmployeeType" finds "employeeType". Returns null
        /// when nothing matches and the first entry when names repeat. name must not be null, since
        /// name.ToLower() is called on it.
        /// </summary>
        internal BaseReportField FindModifiedFieldByName(string name)
        {
            return modifiedFields.Where(o => o.Name.ToLower().Equals(name.ToLower())).FirstOrDefault();
        }
        public void SetDefaultFilterGroup(FilterGroup defaultFilterGroup)
        {
            // Only stored here; the value may be null until this is called.
            this.defaultFilterGroup = defaultFilterGroup;
        }
        
        // =====================================================
        // NIS2 FIELDS SUPPORT - Following Domain Controller Pattern
        // =====================================================
        public void InjectNIS2FieldsFromDatabase(SQLiteDbContext context)
        {
            // Clear existing NIS2 fields
            var fieldsToRemove = modifiedFields.Where(f => f.FieldCategory == FieldCategory.NIS2).ToList();
            // The matches are copied to a list first because removing items from modifiedFields
            // while its own Where query is being enumerated would throw. Each Remove raises its
            // own change notification.
            foreach (var field in fieldsToRemove)
            {
                modifiedFields.Remove(field);
            }

            // Load NIS2 fields from database (matching FieldCategory.NIS2 = 200)
            var nis2Fields = context.Fields.Where(f => f.FieldCategory == FieldCategory.NIS2).ToList();
            // Clearing before loading means repeated calls leave one copy of each database row
            // rather than stacking duplicates.
            int inserted = 0;
            
            // Insert all NIS2 fields to ModifiedFields collection
            foreach (var field in nis2Fields)
            {
                // Appended after any non-NIS2 fields already present, so the NIS2 fields end up at
                // the end in database query order.
                modifiedFields.Add(field);
                inserted++;
            }
            
            // inserted always equals nis2Fields.Count; zero is logged when the table holds no NIS2
            // rows.
            logService.LogToConsole($"Injected {inserted} NIS2 fields from database");
        }

        #region NIS2 Compliance Methods

        /// <summary>
        /// Classifies employee type using NIS2 categories
        /// </summary>
        private string ClassifyEmployeeType(string title, string extensionAttribute1)
        {
            // Null or empty titles stop here, so extensionAttribute1 is never examined for them.
            if (string.IsNullOrEmpty(title))
                return "Unknown";

            // All title keywords are compared against this lower-cased copy, so matching ignores
            // case.
            var titleLower = title.ToLower();
            
            // Check for contractor patterns
            if (titleLower.Contains("contractor") || 
                titleLower.Contains("consultant") || 
                titleLower.Contains("temp") ||
                titleLower.Contains("temporary"))
                return "Contractor";
                
            // Only "service provider" is matched, so titles such as "Customer Service" are not
            // classified as Vendor.
            if (titleLower.Contains("vendor") || 
                titleLower.Contains("supplier") || 
                titleLower.Contains("partner") ||
                titleLower.Contains("service provider"))
                return "Vendor";
                
            // Title groups are tried in order and the first match wins, so an "Intern" title
            // returns Intern even when extensionAttribute1 says "external".
            if (titleLower.Contains("intern") || 
                titleLower.Contains("trainee") ||
                titleLower.Contains("student"))
                return "Intern";

            // Check extension attributes for external identification
            if (!string.IsNullOrEmpty(extensionAttribute1) && 
                (extensionAttribute1.ToLower().Contains("external") ||
                 extensionAttribute1.ToLower().Contains("contractor") ||
                 extensionAttribute1.ToLower().Contains("vendor")))
                return "External";

            // Reached only when no title keyword matched and extensionAttribute1 held none of its
            // three keywords. A title "Engineer" with extensionAttribute1 "EXTERNAL-01" returns
            // External instead, because that attribute is lower-cased before testing.
            return "Employee";
        }

        /// <summary>
        /// Checks if account has privileged access
        /// </summary>
        private bool HasPrivilegedAccess(List<string> memberOf)
        {
            // A null or empty membership list means not privileged, so the loop below never sees a
            // null list.
            if (memberOf == null || !memberOf.Any())
                return false;

            // Names are matched as substrings, so any membership string that contains one of them
            // counts, whatever surrounds it.
            var privilegedGroups = new[]
            {
                "Domain Admins", "Administrators", "Enterprise Admins",
                "Server Operators", "Account Operators", "Backup Operators",
                "Print Operators", "Schema Admins", "Certificate Service",
                "Network Configuration", "Remote Desktop Users"
            };

            // Both sides are lower-cased, so "domain admins" matches "Domain Admins". Each element
            // of memberOf must be non-null, or ToLower throws.
            return memberOf.Any(group => 
                privilegedGroups.Any(priv => 
                    group.ToLower().Contains(priv.ToLower())));
        }

        /// <summary>
        /// Audits NIS2 compliance for an account
        /// </summary>
        public string AuditNIS2Compliance(NIS2AccountData account)
        {
            // Findings are collected in check order and joined at the end, so one account can
            // carry several.
            var issues = new List<string>();

            // Check for inactive privileged accounts
            if (HasPrivilegedAccess(account.MemberOf))
            {
                // A missing timestamp yields int.MaxValue, so a privileged account that never
                // logged on always counts as inactive.
                var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
                // 30 days is the limit for privileged accounts; the general 90-day check below is
                // separate. A privileged account idle for 100 days therefore gets both messages.
                if (daysSinceLogon > 30)
                    issues.Add("Privileged account inactive > 30 days");
            }

            // Check for external accounts with privileges
            var employeeType = ClassifyEmployeeType(account.Title, account.ExtensionAttribute1);
            // Intern, Employee and Unknown are treated as internal; only these three classes raise
            // the external-privilege finding.
            if ((employeeType == "Contractor" || employeeType == "Vendor" || employeeType == "External") &&
                HasPrivilegedAccess(account.MemberOf))
            {
                issues.Add("External contractor/vendor has privileged access");
            }

            // Check for accounts with no recent access
            var inactiveDays = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            // Applies to every account. A never-logged-on account also trips it through
            // int.MaxValue.
            if (inactiveDays > 90)
                issues.Add("Account inactive > 90 days");

            // Issues are separated by "; ", e.g. "Privileged account inactive > 30 days; Account
            // inactive > 90 days".
            if (issues.Any())
                return string.Join("; ", issues);

            // Returned only when no check added an issue.
            return "NIS2 Compliant";
        }

        /// <summary>
        /// Generates NIS2 access review justification
        /// </summary>
        public string GetAccessReviewJustification(NIS2AccountData account)
        {
            // Unlike AuditNIS2Compliance there is no fallback text; an account that meets no
            // condition gets an empty string.
            var justifications = new List<string>();

            // Privilege alone triggers a review entry, whatever the account's activity.
            if (HasPrivilegedAccess(account.MemberOf))
                justifications.Add("Privileged access requires NIS2 compliance review");

            var employeeType = ClassifyEmployeeType(account.Title, account.ExtensionAttribute1);
            if (employeeType == "Contractor" || employeeType == "Vendor" || employeeType == "External")
                justifications.Add("External access requires NIS2 compliance review");

            // For a never-logged-on account the message reads "Account inactive for 2147483647
            // days", because the helper returns int.MaxValue.
            var daysSinceLogon = CalculateDaysSinceLastLogon(account.LastLogonTimestamp);
            if (daysSinceLogon > 30)
                justifications.Add($"Account inactive for {daysSinceLogon} days");

            return string.Join("; ", justifications);
        }

        /// <summary>
        /// Calculates days since last logon
        /// </summary>
        private int CalculateDaysSinceLastLogon(DateTime? lastLogon)
        {
            // int.MaxValue makes every "more than N days" comparison true for accounts without a
            // logon time.
            if (!lastLogon.HasValue)
                return int.MaxValue; // Never logged in

            // Subtracts from the current UTC time without checking DateTime.Kind, so lastLogon is
            // expected to hold UTC.
            var timeSpan = DateTime.UtcNow - lastLogon.Value;
            // The cast truncates toward zero, so 30.9 days gives 30 and does not pass a "> 30"
            // test. A future timestamp gives zero or a negative count.
            return (int)timeSpan.TotalDays;
        }

        #endregion
    }
}
