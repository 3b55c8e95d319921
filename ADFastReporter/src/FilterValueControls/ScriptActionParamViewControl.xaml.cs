/*
 * Code-behind and view model for a script action parameter: the path and the argument string are
 * bound properties, and a browse command fills the path from a file dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using System.Windows.Controls;

namespace ADFastReporter.FilterValueControls;

public partial class ScriptActionParamViewControl : UserControl
{
    public ScriptActionParamViewControl()
    {
        InitializeComponent();
    }
}

public partial class ScriptActionParamViewModel : ObservableObject
{
    [ObservableProperty]
    private string paramValue;

    [ObservableProperty]
    private string argumentValues;

    [RelayCommand]
    private void BrowseFilePath()
    {
        OpenFileDialog fileDialog = new OpenFileDialog();
        // Cancelling the dialog leaves ParamValue unchanged.
        if (fileDialog.ShowDialog() == true)
        {
            ParamValue = fileDialog.FileName;
        }
    }
}
