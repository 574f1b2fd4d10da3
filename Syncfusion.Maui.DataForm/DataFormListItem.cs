namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the base class of the items whose editor picks a value from a list.
    /// </summary>
    public abstract class DataFormListItem : DataFormItem
    {
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(DataFormListItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the list to pick from; for an enum property the enum values, or the source of <see cref="SfDataForm.ItemsSourceProvider"/>, when not set.
        /// </summary>
        public object? ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }

    /// <summary>
    /// Represents an item edited by a picker.
    /// </summary>
    public class DataFormPickerItem : DataFormListItem
    {
        /// <summary>
        /// Identifies the <see cref="DisplayMemberPath"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(DataFormPickerItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SelectedValuePath"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedValuePathProperty =
            BindableProperty.Create(nameof(SelectedValuePath), typeof(string), typeof(DataFormPickerItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormPickerItem"/> class.
        /// </summary>
        public DataFormPickerItem()
        {
            EditorType = DataFormEditorType.Picker;
        }

        /// <summary>
        /// Gets or sets the property of a list entry that the picker shows.
        /// </summary>
        public string? DisplayMemberPath
        {
            get { return (string?)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property of a list entry that is committed as the value.
        /// </summary>
        public string? SelectedValuePath
        {
            get { return (string?)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }
    }

    /// <summary>
    /// Represents an item edited by a combo box.
    /// </summary>
    public class DataFormComboBoxItem : DataFormListItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormComboBoxItem"/> class.
        /// </summary>
        public DataFormComboBoxItem()
        {
            EditorType = DataFormEditorType.ComboBox;
        }
    }

    /// <summary>
    /// Represents an item edited by an auto complete box.
    /// </summary>
    public class DataFormAutoCompleteItem : DataFormListItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormAutoCompleteItem"/> class.
        /// </summary>
        public DataFormAutoCompleteItem()
        {
            EditorType = DataFormEditorType.AutoComplete;
        }
    }

    /// <summary>
    /// Represents an item edited by a group of radio buttons.
    /// </summary>
    public class DataFormRadioGroupItem : DataFormListItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormRadioGroupItem"/> class.
        /// </summary>
        public DataFormRadioGroupItem()
        {
            EditorType = DataFormEditorType.RadioGroup;
        }
    }
}
