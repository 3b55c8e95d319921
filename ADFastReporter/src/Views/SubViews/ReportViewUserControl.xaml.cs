/*
 * Shows report results in a Syncfusion SfDataGrid and searches them. Columns are rebuilt from the
 * view model's SourceFields each time the DataContext changes. The grid's SearchHelper is driven
 * from a text box, next/previous buttons, find commands, the Enter key and a filter checkbox. The
 * next/previous paths share one pattern: non-empty text takes filtering from the checkbox, turns
 * off case sensitivity and moves to a match, showing the "nothing found" text when no match turns
 * up. Empty text clears the search and hides that text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.ViewModels;
using System;
using ADFastReporter.Core;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.Windows.Shared;
using System.Collections.Generic;
using Syncfusion.Windows.Tools.Controls;
using System.Globalization;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for ReportViewUserControl.xaml
    /// </summary>
    public partial class ReportViewUserControl : UserControl
    {
        public ReportViewUserControl()
        {
            InitializeComponent();
            // Subscribing in the constructor makes the columns follow every later DataContext
            // assignment, not just the first one.
            this.DataContextChanged += ReportViewUserControl_DataContextChanged;
        }

        /// <summary>
        /// Columns are built from the view model's SourceFields whenever the view gets a view model:
        /// the tab host keeps this view when it switches from one report to another. If the
        /// DataContext is not a ReportViewViewModel, the grid keeps no columns, because
        /// AutoGenerateColumns is off in the XAML.
        /// </summary>
        private void ReportViewUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing first keeps a second view model from adding its columns after the previous
            // report's columns. It also leaves the grid without columns when the new DataContext
            // is null or another type.
            resultGrid.Columns.Clear();
            if (DataContext is ReportViewViewModel)
            {
                this.GenerateColumns((DataContext as ReportViewViewModel).SourceFields);
            }
        }

        private void OnFindExecuted(Object sender, ExecutedRoutedEventArgs e)
        {
            // The find command reuses the forward-search handler, so F-style commands and the
            // button behave the same.
            searchButton_Click(sender, e);
        }

        private void OnFindPreviousExecuted(Object sender, ExecutedRoutedEventArgs e)
        {
            searchPrevButton_Click(sender, e);
        }

        private void OnExpandButtonClick(object sender, RoutedEventArgs e)
        {
            // Nothing in this control sets ColumnSizer back, so auto sizing stays on once the
            // button is clicked.
            resultGrid.ColumnSizer = GridLengthUnitType.Auto;
        }

        private void searchButton_Click(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(searchTextBox.Text))
            {
                // GetValueOrDefault treats an indeterminate (null) checkbox as unchecked, so no
                // filtering is applied.
                this.resultGrid.SearchHelper.AllowFiltering = (this.filterCB.IsChecked.GetValueOrDefault());
                this.resultGrid.SearchHelper.AllowCaseSensitiveSearch = false;
                // FindNext's boolean result decides visibility: false (no match) shows the
                // "nothing found" text.
                this.nothingFoundTxtBox.Visibility = (this.resultGrid.SearchHelper.FindNext(this.searchTextBox.Text) ? Visibility.Collapsed : Visibility.Visible);
            }
            else
            {
                this.resultGrid.SearchHelper.ClearSearch();
                this.nothingFoundTxtBox.Visibility = Visibility.Collapsed;
            }
        }

        private void searchPrevButton_Click(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(searchTextBox.Text))
            {
                this.resultGrid.SearchHelper.AllowFiltering = (this.filterCB.IsChecked.GetValueOrDefault());
                this.resultGrid.SearchHelper.AllowCaseSensitiveSearch = false;
                // This mirrors the forward search but steps backwards with FindPrevious.
                this.nothingFoundTxtBox.Visibility = (this.resultGrid.SearchHelper.FindPrevious(this.searchTextBox.Text) ? Visibility.Collapsed : Visibility.Visible);
            }
            else
            {
                this.resultGrid.SearchHelper.ClearSearch();
                this.nothingFoundTxtBox.Visibility = Visibility.Collapsed;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(searchTextBox.Text))
            {
                // Checking the box re-runs the text as a filtered Search rather than stepping with
                // FindNext, and leaves the "nothing found" text as it was. With empty text,
                // checking does nothing.
                this.resultGrid.SearchHelper.AllowFiltering = true;
                this.resultGrid.SearchHelper.AllowCaseSensitiveSearch = false;
                this.resultGrid.SearchHelper.Search(this.searchTextBox.Text);
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking clears the whole search, highlights included, not just the filter, so the
            // user must search again.
            this.resultGrid.SearchHelper.ClearSearch();
            this.nothingFoundTxtBox.Visibility = Visibility.Collapsed;
        }

        private void GenerateColumns(List<BaseReportField> displayReportFields)
        {
            foreach (var reportField in displayReportFields)
            {
                // Fields default to text, and the date test runs before the int test, so a data
                // type that passes both becomes a date column.
                var type = typeof(string);
                if (FieldUtils.IsDateTime(reportField.DataType))
                {
                    type = typeof(DateTime);
                }
                else if (FieldUtils.IsInt(reportField.DataType))
                {
                    type = typeof(int);
                }
                if (type == typeof(DateTime))
                {
                    // The pattern joins the current UI culture's short date and short time with a
                    // space, e.g. "M/d/yyyy" + " " + "h:mm tt" under en-US.
                    resultGrid.Columns.Add(new GridDateTimeColumn() { MappingName = "[" + reportField.Id + "]", HeaderText = reportField.DisplayName, Pattern = DateTimePattern.CustomPattern, CustomPattern = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern, UseBindingValue = true });
                }
                else if (type == typeof(int))
                {
                    // The MappingName is an indexer path built from the field Id, e.g. Id "cn"
                    // gives "[cn]", so each row value is looked up by that key.
                    resultGrid.Columns.Add(new GridNumericColumn() { MappingName = "[" + reportField.Id + "]", HeaderText = reportField.DisplayName, UseBindingValue = true });
                }
                else
                {
                    resultGrid.Columns.Add(new GridTextColumn() { MappingName = "[" + reportField.Id + "]", HeaderText = reportField.DisplayName, UseBindingValue = true });
                }
            }
        }

        private void searchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter only searches forward; KeyEventArgs is a RoutedEventArgs, so it can be
                // passed straight through.
                this.searchButton_Click(sender, e);
            }
        }
    }
}
