namespace ADFastReporter.Models
{
    /// <summary>
    /// Names the NIS2 services use for event categories.
    /// </summary>
    public static class NIS2Category
    {
        public const NIS2EventCategory AccessControl = NIS2EventCategory.AccessControl;
        public const NIS2EventCategory Security = NIS2EventCategory.SecurityAudit;
    }
}
