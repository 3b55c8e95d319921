using ADFastReporter.FilterValueControls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.Windows;

namespace ADFastReporter.Dialog;

/// <summary>
/// Lets the user pick one of several directory objects that matched a search.
/// </summary>
public partial class ADObjectSelectDialogViewModel : DialogViewModelBase
{
    private ObservableCollection<ADObjectItem> _adObjectList;

    public ObservableCollection<ADObjectItem> ADObjectList
    {
        get => _adObjectList;
        set => SetProperty(ref _adObjectList, value);
    }

    [ObservableProperty]
    private ADObjectItem selectedADObject;

    public string ObjectDN { get; set; }
    public string ObjectName { get; set; }

    public ADObjectSelectDialogViewModel(ILogger<DialogViewModelBase> logger) : base(logger)
    {
    }

    /// <summary>
    /// Takes the selected object and closes the dialog with Save; without a selection it does
    /// nothing.
    /// </summary>
    [RelayCommand]
    private void SelectItem(object window)
    {
        if (SelectedADObject != null)
        {
            ObjectDN = SelectedADObject.DistinguishedName;
            ObjectName = SelectedADObject.Name;
            CloseDialogWithResult((Window)window, DialogResult.Save);
        }
    }
}
