// A stand-in for the paid Syncfusion controls, written from the project's calls:
// the linear progress bar is WPF's own ProgressBar.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.ProgressBar")]

namespace Syncfusion.UI.Xaml.ProgressBar
{
    public class SfLinearProgressBar : System.Windows.Controls.ProgressBar
    {
    }
}
