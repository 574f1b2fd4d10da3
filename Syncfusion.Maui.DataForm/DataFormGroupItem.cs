using System.Collections.ObjectModel;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents a group of items in the <see cref="SfDataForm"/>, shown under a header that expands or collapses the group.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class DataFormGroupItem : DataFormViewItem
    {
        /// <summary>
        /// Identifies the <see cref="Name"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(nameof(Name), typeof(string), typeof(DataFormGroupItem), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> bindable property.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(DataFormGroupItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ColumnCount"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(DataFormGroupItem), 1, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderBackgroundProperty =
            BindableProperty.Create(nameof(HeaderBackground), typeof(Brush), typeof(DataFormGroupItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="HeaderTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderTextStyleProperty =
            BindableProperty.Create(nameof(HeaderTextStyle), typeof(DataFormTextStyle), typeof(DataFormGroupItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormGroupItem"/> class.
        /// </summary>
        public DataFormGroupItem()
        {
            this.IsGroup = true;
            this.Items = new ObservableCollection<DataFormItem>();
        }

        /// <summary>
        /// Gets or sets the name of the group, shown in its header.
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Gets the items of the group.
        /// </summary>
        public ObservableCollection<DataFormItem> Items { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the items of the group are shown.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of columns of the group.
        /// </summary>
        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set { SetValue(ColumnCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the group header.
        /// </summary>
        public Brush? HeaderBackground
        {
            get { return (Brush?)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the group header; null for the label text style of the data form.
        /// </summary>
        public DataFormTextStyle? HeaderTextStyle
        {
            get { return (DataFormTextStyle?)GetValue(HeaderTextStyleProperty); }
            set { SetValue(HeaderTextStyleProperty, value); }
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName is nameof(HeaderBackground) or nameof(HeaderTextStyle))
            {
                this.DataFormInfo?.UpdateGroupHeaderChanged(this, propertyName);
            }
        }
    }
}
