/*
 * Links the settings view to SettingsViewModel where XAML binding cannot, because
 * PasswordBox.Password is not bindable. The SMTP password is copied into the view model on every
 * change and filled back in on load. Double-clicking the list runs the connection edit command,
 * with the owning window as its parameter.
 */
using ADFastReporter.ViewModels;
using System.Windows;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for SettingsUserControl.xaml
    /// </summary>
    public partial class SettingsUserControl
    {
        public SettingsUserControl()
        {
            InitializeComponent();
        }

        private void ListBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ((SettingsViewModel)DataContext).EditConnectionCommand.Execute(Window.GetWindow(this));
        }

        private void pwdBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((SettingsViewModel)DataContext).SMTPUserPass = pwdBox.Password;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is SettingsViewModel)
            {
                pwdBox.Password = ((SettingsViewModel)DataContext).SMTPUserPass;
            }
        }
    }
}
