/*
 * Holds the dialog's resulting display field list as a string.
 */
namespace ADFastReporter.Dialog
{
    public class CustomizeFieldsDialogResult : DialogResultBase
    {
        public string NewDisplayFields { get; set; }

        public CustomizeFieldsDialogResult()
        {
        }
    }
}
