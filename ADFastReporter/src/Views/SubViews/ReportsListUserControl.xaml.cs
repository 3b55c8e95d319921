/*
 * Code-behind for the reports list view, which only builds the control from its XAML.
 */
using ADFastReporter.Models;
using ADFastReporter.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.TreeView;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for ReportsListUserControl.xaml
    /// </summary>
    public partial class ReportsListUserControl : UserControl
    {
        public ReportsListUserControl()
        {
            InitializeComponent();
        }
    }
}
