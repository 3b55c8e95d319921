/*
 * Event data carrying a single int id, which is 0 unless set.
 */
namespace ADFastReporter.ViewModels;

public class RemoveTabEventArgs : EventArgs
{
    public int ActionViewModelId { get; set; }
}
