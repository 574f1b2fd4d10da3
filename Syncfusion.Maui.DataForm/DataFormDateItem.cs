namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents an item edited by a date picker.
    /// </summary>
    public class DataFormDateItem : DataFormItem
    {
        /// <summary>
        /// Identifies the <see cref="Format"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FormatProperty =
            BindableProperty.Create(nameof(Format), typeof(string), typeof(DataFormDateItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="MinimumDisplayDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MinimumDisplayDateProperty =
            BindableProperty.Create(nameof(MinimumDisplayDate), typeof(DateTime), typeof(DataFormDateItem), new DateTime(1900, 1, 1), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="MaximumDisplayDate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MaximumDisplayDateProperty =
            BindableProperty.Create(nameof(MaximumDisplayDate), typeof(DateTime), typeof(DataFormDateItem), new DateTime(2100, 12, 31), BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormDateItem"/> class.
        /// </summary>
        public DataFormDateItem()
        {
            EditorType = DataFormEditorType.Date;
        }

        /// <summary>
        /// Gets or sets the format of the shown date; null for the short date format.
        /// </summary>
        public string? Format
        {
            get { return (string?)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the earliest date that can be picked.
        /// </summary>
        public DateTime MinimumDisplayDate
        {
            get { return (DateTime)GetValue(MinimumDisplayDateProperty); }
            set { SetValue(MinimumDisplayDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the latest date that can be picked.
        /// </summary>
        public DateTime MaximumDisplayDate
        {
            get { return (DateTime)GetValue(MaximumDisplayDateProperty); }
            set { SetValue(MaximumDisplayDateProperty, value); }
        }
    }

    /// <summary>
    /// Represents an item edited by a time picker.
    /// </summary>
    public class DataFormTimeItem : DataFormItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormTimeItem"/> class.
        /// </summary>
        public DataFormTimeItem()
        {
            EditorType = DataFormEditorType.Time;
        }
    }

    /// <summary>
    /// Represents an item edited by a check box.
    /// </summary>
    public class DataFormCheckBoxItem : DataFormItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormCheckBoxItem"/> class.
        /// </summary>
        public DataFormCheckBoxItem()
        {
            EditorType = DataFormEditorType.CheckBox;
        }
    }

    /// <summary>
    /// Represents an item edited by a switch.
    /// </summary>
    public class DataFormSwitchItem : DataFormItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormSwitchItem"/> class.
        /// </summary>
        public DataFormSwitchItem()
        {
            EditorType = DataFormEditorType.Switch;
        }
    }

    /// <summary>
    /// Represents an item whose editor is a view of the app's own, or the editor registered for its field.
    /// </summary>
    public class DataFormCustomItem : DataFormItem
    {
        /// <summary>
        /// Identifies the <see cref="EditorView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EditorViewProperty =
            BindableProperty.Create(nameof(EditorView), typeof(View), typeof(DataFormCustomItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormCustomItem"/> class.
        /// </summary>
        public DataFormCustomItem()
        {
            EditorType = DataFormEditorType.Custom;
        }

        /// <summary>
        /// Gets or sets the editor view, used when no editor is registered for the field.
        /// </summary>
        public View? EditorView
        {
            get { return (View?)GetValue(EditorViewProperty); }
            set { SetValue(EditorViewProperty, value); }
        }
    }
}
