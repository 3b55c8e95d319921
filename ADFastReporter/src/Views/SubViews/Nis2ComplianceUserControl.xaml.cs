/*
 * Code-behind for the NIS2 compliance view; it only builds the control from its XAML.
 */
using System.Windows.Controls;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for Nis2ComplianceUserControl.xaml
    /// </summary>
    public partial class NIS2ComplianceUserControl : UserControl
    {
        public NIS2ComplianceUserControl()
        {
            InitializeComponent();
        }
    }
}
