/*
 * Result of the email customization dialog: the recipients, subject and body.
 */
namespace ADFastReporter.Dialog;

public class CustomizeEmailDialogResult : DialogResultBase
{
    public string EmailTo { get; set; }
    public string EmailCC { get; set; }
    public string EmailSubject { get; set; }
    public string EmailBody { get; set; }
}
