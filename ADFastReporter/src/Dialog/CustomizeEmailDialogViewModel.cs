/*
 * Holds the To, CC, subject and body of an email being edited in a dialog, and each
 * [ObservableProperty] field generates a property that notifies bindings when it changes. One
 * Setup overload copies four given values; the other prefills a test message from email settings.
 */
using static ADFastReporter.Models.EmailHelper;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using System;

namespace ADFastReporter.Dialog;

public partial class CustomizeEmailDialogViewModel : DialogViewModelBase
{
    public CustomizeEmailDialogViewModel(ILogger<DialogViewModelBase> logger) : base(logger)
    {
    }

    [ObservableProperty]
    private string emailTo;

    [ObservableProperty]
    private string emailCC;

    [ObservableProperty]
    private string emailSubject;

    [ObservableProperty]
    private string emailBody;

    public void Setup(string to, string cc, string subject, string body)
    {
        EmailTo = to;
        EmailCC = cc;
        EmailSubject = subject;
        EmailBody = body;
    }

    public void Setup(EmailSettings emailSettings)
    {
        // The test message goes to the settings' own sender address, with no CC.
        EmailTo = emailSettings.FromEmail;
        EmailCC = string.Empty;
        EmailSubject = "Test message from AD FastReporter";
        EmailBody = "Hello!" + Environment.NewLine + "I'm just checking that my email settings are working."
            + Environment.NewLine + "Have a nice day!";
    }
}
