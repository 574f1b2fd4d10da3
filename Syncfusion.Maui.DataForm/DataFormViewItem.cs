using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the base class for view items in the <see cref="SfDataForm"/>.
    /// </summary>
    /// <remarks>
    /// The <see cref="DataFormViewItem"/> class provides the base functionality for view items in the <see cref="SfDataForm"/>.
    /// It inherits from <see cref="Element"/> in .NET MAUI and includes properties to control the layout and visibility of the view items.
    /// </remarks>
    public abstract class DataFormViewItem : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormViewItem"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor sets the initial row and column index for the data form view item.
        /// </remarks>
        protected DataFormViewItem()
        {
            RowIndex = -1;
            ColumnIndex = -1;
        }

        /// <summary>
        /// Gets or sets the row span value of the data form view item.
        /// </summary>
        /// <value>
        /// The row span value for the data form view item.
        /// </value>
        public int RowSpan
        {
            get { return (int)GetValue(RowSpanProperty); }
            set { SetValue(RowSpanProperty, value); }
        }

        /// <summary>
        /// Gets or sets the column span value of the data form view item.
        /// </summary>
        /// <value>
        /// The column span value for the data form view item.
        /// </value>
        public int ColumnSpan
        {
            get { return (int)GetValue(ColumnSpanProperty); }
            set { SetValue(ColumnSpanProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the data form view item.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the data form view item is visible.
        /// </value>
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the data form item row.
        /// </summary>
        /// <value>
        /// The index of the data form item row.
        /// </value>
        public int RowOrder
        {
            get { return (int)GetValue(RowOrderProperty); }
            set { SetValue(RowOrderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the padding of the data form view item.
        /// </summary>
        /// <value>
        /// The padding of the data form view item (in density-independent units).
        /// </value>
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="RowSpan"/> bindable property.
        /// </summary>
        public static readonly BindableProperty RowSpanProperty =
            BindableProperty.Create(nameof(RowSpan), typeof(int), typeof(DataFormViewItem), 1, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ColumnSpan"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ColumnSpanProperty =
            BindableProperty.Create(nameof(ColumnSpan), typeof(int), typeof(DataFormViewItem), 1, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="IsVisible"/> bindable property.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(DataFormViewItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="RowOrder"/> bindable property.
        /// </summary>
        public static readonly BindableProperty RowOrderProperty =
            BindableProperty.Create(nameof(RowOrder), typeof(int), typeof(DataFormViewItem), -1, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="Padding"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(DataFormViewItem), new Thickness(-1), BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets a value indicating whether the data form view item is a group.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the data form view item is a group.
        /// </value>
        internal bool IsGroup { get; set; }

        internal int RowIndex { get; set; }

        internal int ColumnIndex { get; set; }

        internal IDataFormInfo? DataFormInfo { get; set; }

        internal double Height { get; set; }

        /// <inheritdoc/>
        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
