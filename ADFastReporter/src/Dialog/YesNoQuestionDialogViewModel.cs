/*
 * Holds the message, the visibility of the negative choice and the positive button label for a
 * simple question dialog, with the base class's positive and negative results mapped to Yes and
 * No.
 */
using Microsoft.Extensions.Logging;
using System.Windows;

namespace ADFastReporter.Dialog;

public class YesNoQuestionDialogViewModel : DialogViewModelBase
{
    private string _message;
    private Visibility _showNegative;
    /// <summary>
    /// The positive label stays "Yes" until a caller sets another.
    /// </summary>
    private string _positiveLabel = "Yes";

    public string Message
    {
        get { return _message; }
        set { SetProperty(ref _message, value); }
    }

    public Visibility ShowNegative
    {
        get { return _showNegative; }
        set { SetProperty(ref _showNegative, value); }
    }

    public string PositiveLabel
    {
        get { return _positiveLabel; }
        set { SetProperty(ref _positiveLabel, value); }
    }

    public YesNoQuestionDialogViewModel(ILogger<YesNoQuestionDialogViewModel> logger)
        : base(logger)
    {
        PositiveResult = DialogResult.Yes;
        NegativeResult = DialogResult.No;
    }
}
