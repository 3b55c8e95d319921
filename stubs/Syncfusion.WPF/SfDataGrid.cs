// A stand-in for the paid Syncfusion controls, written from the project's calls:
// SfDataGrid is a read-only WPF DataGrid with Syncfusion's sorting switch, column sizer, search helper
// (find next/previous moves to the matching cell; filtering hides the rows without a match) and the
// column types the report view builds, bound through MappingName. AllowFiltering is accepted; there is
// no per-column filter menu. Like Syncfusion's, SelectedItems can be bound to a collection that the
// grid keeps equal to its selected rows.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Syncfusion.Windows.Shared;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridSelectionChangedEventArgs : EventArgs
    {
    }

    public enum GridLengthUnitType
    {
        Auto
    }

    public class SfDataGrid : DataGrid
    {
        private GridLengthUnitType columnSizer;

        public SfDataGrid()
        {
            // Like Syncfusion's grid, rows are not edited and there is no new-row placeholder.
            IsReadOnly = true;
            SearchHelper = new SearchHelper(this);
        }

        public new event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;

        public bool AllowSorting
        {
            get => CanUserSortColumns;
            set => CanUserSortColumns = value;
        }

        public bool AllowFiltering { get; set; }

        public GridLengthUnitType ColumnSizer
        {
            get => columnSizer;
            set
            {
                columnSizer = value;
                foreach (DataGridColumn column in Columns)
                {
                    column.Width = DataGridLength.Auto;
                }
            }
        }

        public SearchHelper SearchHelper { get; }

        public static readonly System.Windows.DependencyProperty SelectedItemsProperty = System.Windows.DependencyProperty.Register(
            nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfDataGrid));

        public new ObservableCollection<object> SelectedItems
        {
            get => (ObservableCollection<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItems != null)
            {
                SelectedItems.Clear();
                foreach (object item in base.SelectedItems)
                {
                    SelectedItems.Add(item);
                }
            }
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
        }
    }

    public class SearchHelper
    {
        private readonly SfDataGrid grid;
        private string searchText;
        private int row = -1;
        private int column = -1;

        public SearchHelper(SfDataGrid grid)
        {
            this.grid = grid;
        }

        public bool AllowFiltering { get; set; }

        public bool AllowCaseSensitiveSearch { get; set; }

        public void Search(string text)
        {
            if (text != searchText)
            {
                row = -1;
                column = -1;
            }
            searchText = text;
            grid.Items.Filter = AllowFiltering ? item => RowMatches(item) : null;
        }

        public bool FindNext(string text)
        {
            return Find(text, 1);
        }

        public bool FindPrevious(string text)
        {
            return Find(text, -1);
        }

        public void ClearSearch()
        {
            searchText = null;
            row = -1;
            column = -1;
            grid.Items.Filter = null;
        }

        // Walks the cells from the last match in the given direction, wrapping round once, and makes
        // the next matching cell the current one.
        private bool Find(string text, int step)
        {
            Search(text);
            int rows = grid.Items.Count;
            int columns = grid.Columns.Count;
            if (rows == 0 || columns == 0)
            {
                return false;
            }
            int cell = row < 0 ? (step > 0 ? -1 : rows * columns) : row * columns + column;
            for (int i = 0; i < rows * columns; i++)
            {
                cell = ((cell + step) % (rows * columns) + rows * columns) % (rows * columns);
                object item = grid.Items[cell / columns];
                DataGridColumn gridColumn = grid.Columns[cell % columns];
                if (CellMatches(item, gridColumn))
                {
                    row = cell / columns;
                    column = cell % columns;
                    grid.SelectedItem = item;
                    grid.CurrentCell = new DataGridCellInfo(item, gridColumn);
                    grid.ScrollIntoView(item, gridColumn);
                    return true;
                }
            }
            return false;
        }

        private bool RowMatches(object item)
        {
            foreach (DataGridColumn gridColumn in grid.Columns)
            {
                if (CellMatches(item, gridColumn))
                {
                    return true;
                }
            }
            return false;
        }

        // The cell's value as the column's binding gives it.
        private bool CellMatches(object item, DataGridColumn gridColumn)
        {
            string value = Convert.ToString(gridColumn.OnCopyingCellClipboardContent(item), CultureInfo.CurrentCulture);
            return value != null && value.Contains(searchText, AllowCaseSensitiveSearch ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
        }
    }

    public class GridTextColumn : DataGridTextColumn
    {
        private string mappingName;

        public string MappingName
        {
            get => mappingName;
            set
            {
                mappingName = value;
                Bind();
            }
        }

        public string HeaderText
        {
            get => Header as string;
            set => Header = value;
        }

        public bool UseBindingValue { get; set; }

        protected virtual string StringFormat => null;

        private void Bind()
        {
            Binding = new Binding(mappingName) { StringFormat = StringFormat, ConverterCulture = CultureInfo.CurrentCulture };
        }
    }

    public class GridNumericColumn : GridTextColumn
    {
    }

    public class GridDateTimeColumn : GridTextColumn
    {
        public DateTimePattern Pattern { get; set; }

        public string CustomPattern { get; set; }

        // ShortDate, the only pattern the project sets, shows the short date; as in Syncfusion's
        // grid, CustomPattern is not used with it.
        protected override string StringFormat => "d";
    }
}
