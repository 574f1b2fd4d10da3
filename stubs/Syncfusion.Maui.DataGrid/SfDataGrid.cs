// Stand-in for Syncfusion.Maui.DataGrid's SfDataGrid (package Syncfusion.Maui.DataGrid, not served here).
// A read-only grid: a header row of column titles and one row of labels per item, each cell bound to the item through the
// column's MappingName (nested paths such as "TemperatureSystem.SystemAsset" work). It is rebuilt when the items, their
// collection, the columns or the style change.

using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.Maui.DataGrid
{
    /// <summary>
    /// Shows a collection of items as rows, with the given columns.
    /// </summary>
    public class SfDataGrid : ContentView
    {
        /// <summary>Identifies the <see cref="ItemsSource"/> bindable property.</summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid), null,
            propertyChanged: (b, o, n) => ((SfDataGrid)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));

        private readonly Grid grid = new();
        private DataGridStyle defaultStyle = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="SfDataGrid"/> class.
        /// </summary>
        public SfDataGrid()
        {
            Content = grid;
            Columns.CollectionChanged += (s, e) => Refresh();
            defaultStyle.PropertyChanged += OnStyleChanged;
        }

        /// <summary>Gets or sets the items shown as rows.</summary>
        public IEnumerable? ItemsSource { get => (IEnumerable?)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        /// <summary>Gets the columns, in display order.</summary>
        public ObservableCollection<DataGridTextColumn> Columns { get; } = new();

        /// <summary>Gets or sets how columns are generated; only <see cref="AutoGenerateColumnsMode.None"/>: the columns are those in <see cref="Columns"/>.</summary>
        public AutoGenerateColumnsMode AutoGenerateColumnsMode { get; set; }

        /// <summary>Gets or sets which lines are drawn between cells.</summary>
        public GridLinesVisibility GridLinesVisibility { get; set; }

        /// <summary>Gets or sets which lines are drawn between header cells.</summary>
        public GridLinesVisibility HeaderGridLinesVisibility { get; set; }

        /// <summary>Gets or sets the colours and font sizes of the rows.</summary>
        public DataGridStyle DefaultStyle
        {
            get => defaultStyle;
            set
            {
                defaultStyle.PropertyChanged -= OnStyleChanged;
                defaultStyle = value ?? new DataGridStyle();
                defaultStyle.PropertyChanged += OnStyleChanged;
                Refresh();
            }
        }

        private void OnStyleChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => Refresh();

        private void OnItemsSourceChanged(IEnumerable? oldItems, IEnumerable? newItems)
        {
            if (oldItems is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnItemsChanged;
            }

            if (newItems is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnItemsChanged;
            }

            Refresh();
        }

        private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e) => Refresh();

        // Builds the header row and one row per item.
        private void Refresh()
        {
            grid.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
            foreach (var column in Columns)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition(column.ColumnWidthMode == ColumnWidthMode.Auto ? GridLength.Auto : GridLength.Star));
            }

            var style = DefaultStyle;
            AddRow(0, null, style.HeaderRowBackground, style.HeaderRowTextColor, style.HeaderRowFontSize);
            int row = 1;
            foreach (var item in ItemsSource ?? Array.Empty<object>())
            {
                AddRow(row, item, row % 2 == 0 ? style.AlternateRowBackground : style.RowBackground, style.RowTextColor, style.RowFontSize);
                row++;
            }
        }

        // Adds a row of cells: column titles when item is null, else the item's values.
        private void AddRow(int row, object? item, Color background, Color textColor, double fontSize)
        {
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            for (int column = 0; column < Columns.Count; column++)
            {
                var cell = new Label { BackgroundColor = background, TextColor = textColor, FontSize = fontSize, Padding = new Thickness(6, 4) };
                if (item == null)
                {
                    cell.Text = Columns[column].HeaderText;
                    cell.FontAttributes = FontAttributes.Bold;
                }
                else
                {
                    cell.SetBinding(Label.TextProperty, new Binding(Columns[column].MappingName, source: item));
                }

                grid.Add(cell, column, row);
            }
        }
    }

    /// <summary>
    /// A column that shows the item's value as text.
    /// </summary>
    public class DataGridTextColumn
    {
        /// <summary>Gets or sets the column title.</summary>
        public string HeaderText { get; set; } = string.Empty;

        /// <summary>Gets or sets the path of the shown value on the item; a dotted path reads nested properties.</summary>
        public string MappingName { get; set; } = string.Empty;

        /// <summary>Gets or sets how the column's width is found.</summary>
        public ColumnWidthMode ColumnWidthMode { get; set; }
    }

    /// <summary>
    /// How a column's width is found.
    /// </summary>
    public enum ColumnWidthMode
    {
        /// <summary>The column shares the width left over.</summary>
        None,

        /// <summary>The column is as wide as its widest cell.</summary>
        Auto,
    }

    /// <summary>
    /// How columns are generated.
    /// </summary>
    public enum AutoGenerateColumnsMode
    {
        /// <summary>No columns are generated: the grid shows the columns it is given.</summary>
        None,
    }

    /// <summary>
    /// Which grid lines are drawn.
    /// </summary>
    public enum GridLinesVisibility
    {
        /// <summary>No lines.</summary>
        None,
    }
}
