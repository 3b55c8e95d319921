using System;

namespace ADFastReporter.Models
{
    /// <summary>
    /// The licence state the program shows and checks: the mode and, when a licence is
    /// registered, its holder and end date.
    /// </summary>
    public class LicenseInfo
    {
        public enum LicenseMode
        {
            Free,
            Pro,
            Trial,
            Expired
        }

        public LicenseMode Mode { get; set; }
        public bool HaveLicenseData { get; set; }
        public bool HaveLicenseEndData { get; set; }
        public DateTime LicenseEndDate { get; set; }
        public string License { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public string OrderNumber { get; set; }
    }
}
