// A stand-in for the paid Syncfusion controls, written from the project's calls:
// ChartsUserControl.xaml places an SfChart and uses none of its members.
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Charts
{
    public class SfChart : Control
    {
    }
}
