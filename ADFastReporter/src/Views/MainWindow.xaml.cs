/*
 * Code-behind for the main window, driven by events from MainViewModel, which is its DataContext.
 * The window answers those events by checking the home, explore or settings button, or by adding
 * or removing a tab panel in actionMenuPanel. Each tab panel is named "TAB_" plus the view model
 * id, and removal finds the panel by that name. The tab's buttons bind back to the view model's
 * switch and close commands, passing that id.
 */
using ADFastReporter.Dialog;
using ADFastReporter.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Microsoft.Extensions.Configuration;
using ADFastReporter.Utils;

namespace ADFastReporter.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
            // DataContext must already be a MainViewModel once InitializeComponent returns;
            // otherwise the cast throws.
            MainViewModel mainViewModel = (MainViewModel)DataContext;
            mainViewModel.OnNewTab += MainWindow_OnNewTab;
            mainViewModel.OnRemoveTab += this.MainWindow_OnRemoveTab;
            mainViewModel.OnConnectionManagerOpen += MainWindow_OnConnectionManagerOpen;
            mainViewModel.OnExploreAllOpen += MainWindow_OnExploreAllOpen;
            mainViewModel.OnOpenHomeFromBackend += MainWindow_OnOpenHomeFromBackend;
   
        }

        private void MainWindow_OnOpenHomeFromBackend(object? sender, EventArgs e)
        {
            this.HomeBtn.IsChecked = true;
        }

        private void MainWindow_OnExploreAllOpen(object? sender, EventArgs e)
        {
            this.ExploreReportsBtn.IsChecked = true;
        }

        private void MainWindow_OnConnectionManagerOpen(object? sender, EventArgs e)
        {
            this.SettingsBtn.IsChecked = true;
        }

        private void MainWindow_OnRemoveTab(object? sender, RemoveTabEventArgs e)
        {
            StackPanel? select = null;

            // Every child is cast to StackPanel. The first panel whose name matches is removed; if
            // none matches, the panel is left unchanged.
            foreach (StackPanel item in actionMenuPanel.Children)
            {
                if (item.Name == "TAB_" + e.ActionViewModelId.ToString())
                {
                    select = item;
                    break;
                }
            }

            if (select != null)
            {
                this.actionMenuPanel.Children.Remove(select);
            }
        }

        private void MainWindow_OnNewTab(object? sender, NewTabEventArgs e)
        {
            StackPanel stackPanel = new StackPanel();
            // This name must match the lookup in MainWindow_OnRemoveTab, or closed tabs stay
            // visible.
            stackPanel.Name = "TAB_" + e.ReportCategoryViewModelId.ToString();
            stackPanel.Orientation = Orientation.Horizontal;
            // Sharing GroupName "menu" means checking this tab unchecks every other radio button
            // in that group.
            RadioButton tabButton = new RadioButton
            {
                GroupName = "menu",
                Margin = new Thickness(3, 3, 0, 0),
                BorderBrush = System.Windows.Media.Brushes.Transparent,
                Background = System.Windows.Media.Brushes.Transparent,
                Style = (Style) this.FindResource(typeof(ToggleButton)),
                Width = 70
            };
            
            StackPanel tabContent = new StackPanel();
            // For a new form the icon is new_form.png; otherwise it is the ReportType's ToString
            // plus ".png", so each report type needs a matching image.
            Image image = new Image
            {
                Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ADFastReporter;component/Views/Images/" + (e.NewReportForm ? "new_form" : e.ReportType.ToString()) + ".png", UriKind.Relative)),
                Height = 25
            };
            TextBlock text = new TextBlock { 
                HorizontalAlignment = HorizontalAlignment.Center,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                Text = (e.ReportResultsView || e.NewReportForm) ? e.TabName : e.ReportType.GetDisplayName(),
            };
            tabContent.Children.Add(image);
            tabContent.Children.Add(text);
          
            tabButton.Content = tabContent;
            // The binding names the DataContext as its Source explicitly. The id tells the command
            // which tab to activate; the close button below passes the same id.
            var val = new Binding("SwitchActiveActionsAsyncCommand") { Source = DataContext };
            tabButton.CommandParameter = e.ReportCategoryViewModelId;
            tabButton.SetBinding(ButtonBase.CommandProperty, val);

            Syncfusion.Windows.Tools.Controls.ButtonAdv closeBtn = new Syncfusion.Windows.Tools.Controls.ButtonAdv
            {
                SmallIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ADFastReporter;component/Views/Images/Close2.png", UriKind.Relative)),
                SizeMode = Syncfusion.Windows.Tools.Controls.SizeMode.Small,
                Margin = new Thickness(0, 3, 0, 0),
                Background = System.Windows.Media.Brushes.Transparent,
                BorderBrush = System.Windows.Media.Brushes.Transparent,
                Width = 22
            };

            var closeCommand = new Binding("CloseTabCommand") { Source = this.DataContext };
            closeBtn.CommandParameter = e.ReportCategoryViewModelId;
            closeBtn.SetBinding(ButtonBase.CommandProperty, closeCommand);

            stackPanel.Children.Add(tabButton);
            stackPanel.Children.Add(closeBtn);
            this.actionMenuPanel.Children.Add(stackPanel);
            this.actionMenuScrollViewer.ScrollToBottom();
            tabButton.IsChecked = true;
            tabButton.Focus();
        }

        private void TabControlExt_SelectedItemChangedEvent(object sender, Syncfusion.Windows.Tools.Controls.SelectedItemChangedEventArgs e)
        {
            // IsLoading is cleared only when moving away from an existing selection. The first
            // selection, which has no old item, leaves it unchanged.
            if(e.OldSelectedItem != null)
            {

                MainViewModel? mainViewModel = this.DataContext as MainViewModel;
                if(mainViewModel != null) mainViewModel.IsLoading = false;
            }
        }

      

        private void ListBox_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // ExtentHeightChange is nonzero only when the content height grows or shrinks, so
            // scrolling by the user alone does not jump to the bottom.
            if (e.OriginalSource is ScrollViewer scrollViewer && Math.Abs(e.ExtentHeightChange) > 0)
            {
                scrollViewer.ScrollToBottom();
            }
        }
    }
}
