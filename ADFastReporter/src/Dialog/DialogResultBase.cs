/*
 * Holds a dialog's recorded choice; NewFieldDialogResultData extends it.
 */
namespace ADFastReporter.Dialog
{
    public class DialogResultBase
    {
        public DialogResult DialogResult { get; set; }
    }
}
