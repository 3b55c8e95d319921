/*
 * Plain data row pairing a feature name with free and pro values plus info text; every string
 * starts null until set.
 */
namespace ADFastReporter.ViewModels;

public class FreeVsProFeature
{
    public string Feature { get; set; }
    public string Free { get; set; }
    public string FreeInfo { get; set; }
    public string Pro { get; set; }
    public string ProInfo { get; set; }
}
