/*
 * Mirrors the report type chosen in a ReportFormViewModel onto a set of radio buttons. When the
 * DataContext becomes that view model, the control subscribes to its report type change event and
 * then calls RefreshUI on it. Each type ID the event carries checks the matching radio button.
 */
using ADFastReporter.Models;
using ADFastReporter.ViewModels;
using System.Windows.Controls;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for ReportFormUserControl.xaml
    /// </summary>
    public partial class ReportFormUserControl : UserControl
    {
        public ReportFormUserControl()
        {
            InitializeComponent();
        }

        private void ReportFormUserControl_OnSelectedReportTypeChange(object sender, ReportTypeArgs e)
        {
            switch (e.NewReportType)
            {
                case ReportFields.ReportTypes.USERS_TYPE_ID:
                    usersRB.IsChecked = true;
                    break;
                case ReportFields.ReportTypes.PC_TYPE_ID:
                    pcRB.IsChecked = true;
                    break;
                // The combined users-and-computers value is matched on purpose and checks no
                // button, since no single radio button stands for it. Any value not listed also
                // changes nothing.
                case ReportFields.ReportTypes.USERS_TYPE_ID | ReportFields.ReportTypes.PC_TYPE_ID:
                    break;
                case ReportFields.ReportTypes.GROUPS_TYPE_ID:
                    groupRB.IsChecked = true;
                    break;
                case ReportFields.ReportTypes.EX_TYPE_ID:
                    exRB.IsChecked = true;
                    break;
                case ReportFields.ReportTypes.CONTACTS_TYPE_ID:
                    contactsRB.IsChecked = true;
                    break;
                case ReportFields.ReportTypes.PRINTERS_TYPE_ID:
                    printersRB.IsChecked = true;
                    break;
                case ReportFields.ReportTypes.GPO_TYPE_ID:
                    gpoRB.IsChecked = true;
                    break;
                case ReportFields.ReportTypes.OU_TYPE_ID:
                    ouRB.IsChecked = true;
                    break;
            }
        }

        private void UserControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Subscribing before RefreshUI means any type change raised during the refresh already
            // reaches the radio buttons.
            if (DataContext is ReportFormViewModel)
            {
                ((ReportFormViewModel)DataContext).OnSelectedReportTypeChange += ReportFormUserControl_OnSelectedReportTypeChange;
                ((ReportFormViewModel)DataContext).RefreshUI();
            }
        }
    }
}
