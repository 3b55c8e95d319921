/*
 * Carries the locations chosen in the container-selection dialog back to the caller; Paths may be
 * null.
 */
using ADFastReporter.Models;

namespace ADFastReporter.Dialog;

public class SelectContainerDialogResult : DialogResultBase
{
    public List<LocationItem>? Paths { get; set; }
}
