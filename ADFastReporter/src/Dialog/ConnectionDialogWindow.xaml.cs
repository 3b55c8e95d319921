/*
 * Code-behind for the connection dialog; it only moves keyboard focus, to the name box when the
 * window loads and to the server or username box when the matching checkbox is unchecked.
 */
using ADFastReporter.Models;
using AdysTech.CredentialManager;
using System.Reflection.Metadata;
using System.Windows;
using System.Windows.Controls;

namespace ADFastReporter.Dialog
{
    /// <summary>
    /// Interaction logic for ConnectionDialogWindow.xaml
    /// </summary>
    public partial class ConnectionDialogWindow : Window
    {
        public ConnectionDialogWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            nameTxtBox.Focus();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            serverTxtBox.Focus();
        }
        private void CheckBox_Unchecked_1(object sender, RoutedEventArgs e)
        {
            
            usernameTxtBox.Focus();
        }
    }
}
