/*
 * Event data holding four bool flags and a message. Every property has a public setter, so any
 * code holding the instance can change it.
 */
namespace ADFastReporter.ViewModels;

public class ProOnlyEventArgs : EventArgs
{
    public bool CanContinue { get; set; }
    public bool IsFreeVersion { get; set; }
    public string ProOnlyMessage { get; set; }
    public bool ContainsProOnly { get; set; }
    public bool CheckIsFreeVersion { get; set; }
}
