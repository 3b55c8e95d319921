/*
 * Bindable state for one string parameter input: an info text, a watermark hint and the entered
 * value.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;

namespace ADFastReporter.FilterValueControls;

public partial class StringActionParamViewModel : ObservableObject
{
    [ObservableProperty]
    private string infoText;
    [ObservableProperty]
    private string watermarkText;
    [ObservableProperty]
    private string paramValue;
    /// <summary>
    /// The info text is hidden when InfoText is null or empty.
    /// </summary>
    public Visibility HaveInfoText => string.IsNullOrEmpty(InfoText) ? Visibility.Collapsed : Visibility.Visible;
}
