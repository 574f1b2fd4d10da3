using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the layout of the <see cref="SfDataForm"/>: it places the item views in rows and columns by their row and
    /// column indexes, with the items of collapsed groups left out.
    /// </summary>
    internal class DataFormLayout : SfView
    {
        private readonly SfDataForm dataForm;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormLayout"/> class.
        /// </summary>
        /// <param name="dataForm">The data form.</param>
        internal DataFormLayout(SfDataForm dataForm)
        {
            this.dataForm = dataForm;
        }

        /// <summary>
        /// Gets the item views in the layout.
        /// </summary>
        internal new IList<View> Children => base.Children;

        /// <summary>
        /// Gets or sets the size of the visible part of the layout.
        /// </summary>
        internal Size ViewPortSize { get; set; }

        /// <summary>
        /// Updates the item views in the layout and lays them out again.
        /// </summary>
        internal void UpdateLayout()
        {
            this.AddLayoutChildren(false);
        }

        /// <summary>
        /// Removes an item view from the layout.
        /// </summary>
        /// <param name="view">The item view.</param>
        internal void RemoveLayoutChildren(View view)
        {
            this.Remove(view);
        }

        /// <summary>
        /// Puts the shown item views of the data form into the layout, in row and column order.
        /// </summary>
        /// <param name="reset">True to take every item view out first.</param>
        internal void AddLayoutChildren(bool reset)
        {
            var views = DataFormViewHelper.GetItemViews(this.dataForm)
                .Where(itemView => itemView.DataFormItemBase.RowIndex >= 0)
                .OrderBy(itemView => itemView.DataFormItemBase.RowIndex)
                .ThenBy(itemView => itemView.DataFormItemBase.ColumnIndex)
                .Cast<View>()
                .ToList();

            foreach (var child in this.Children.Where(child => reset || !views.Contains(child)).ToList())
            {
                this.Remove(child);
            }

            foreach (var view in views.Where(view => !this.Children.Contains(view)))
            {
                this.Add(view);
            }

            for (int index = 0; index < views.Count; index++)
            {
                this.Children[index] = views[index];
            }

            this.InvalidateMeasure();
        }

        /// <summary>
        /// Follows the scroll position. Every item view is kept in the layout, so there is nothing to realize.
        /// </summary>
        /// <param name="scrollY">The vertical scroll position.</param>
        internal void UpdateScrollChange(double scrollY)
        {
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double width = double.IsFinite(widthConstraint) ? widthConstraint : this.ViewPortSize.Width;
            foreach (var view in this.Children)
            {
                var item = ((IDataFormItemView)view).DataFormItemBase;
                item.Height = view.IsVisible ? view.Measure(this.GetColumnWidth(item, width) * Math.Max(item.ColumnSpan, 1), double.PositiveInfinity).Height : 0;
            }

            return new Size(width, DataFormViewHelper.GetRowHeights(this.dataForm).Values.Sum());
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            var rows = DataFormViewHelper.GetRowHeights(this.dataForm);
            foreach (var view in this.Children.Where(view => view.IsVisible))
            {
                var item = ((IDataFormItemView)view).DataFormItemBase;
                double columnWidth = this.GetColumnWidth(item, bounds.Width);
                double y = rows.Where(row => row.Key < item.RowIndex).Sum(row => row.Value);
                view.Arrange(new Rect(columnWidth * Math.Max(item.ColumnIndex, 0), y, columnWidth * Math.Max(item.ColumnSpan, 1), item.Height));
            }

            return bounds.Size;
        }

        private double GetColumnWidth(DataFormViewItem item, double width)
        {
            if (item.IsGroup)
            {
                return width;
            }

            var group = DataFormViewHelper.GetDataFormGroupItem(this.dataForm, (item as DataFormItem)?.GroupName);
            return width / Math.Max(group?.ColumnCount ?? this.dataForm.ColumnCount, 1);
        }
    }
}
