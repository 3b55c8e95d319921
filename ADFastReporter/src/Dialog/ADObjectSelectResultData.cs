namespace ADFastReporter.Dialog
{
    /// <summary>
    /// Carries the directory object picked in the select dialog.
    /// </summary>
    public class ADObjectSelectResultData : DialogResultBase
    {
        public string ObjectDN { get; set; }
        public string ObjectName { get; set; }
    }
}
