/*
 * Declares two enumerations: eight event categories, and four severity levels listed from Low to
 * Critical.
 */
namespace ADFastReporter.Models
{
    public enum NIS2EventCategory
    {
        AccessControl,
        IncidentResponse,
        UserManagement,
        PrivilegedAccess,
        ConfigurationChange,
        SecurityAudit,
        ComplianceCheck,
        SupplyChainAccess
    }

    /// <summary>
    /// With default values, Low is 0 and Critical is 3, so the numbers rise in declared order.
    /// </summary>
    public enum NIS2Severity
    {
        Low,
        Medium, 
        High,
        Critical
    }
}
