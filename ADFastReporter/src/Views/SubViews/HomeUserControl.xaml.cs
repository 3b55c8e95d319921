using System.Windows.Controls;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for HomeUserControl.xaml
    /// </summary>
    public partial class HomeUserControl : UserControl
    {
        /// <summary>
        /// Home view with no code-behind logic.
        /// </summary>
        public HomeUserControl()
        {
            InitializeComponent();
        }
    }
}
