using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the base class of the items of the <see cref="SfDataForm"/>: one field of the data object, with its label and editor.
    /// </summary>
    public abstract class DataFormItem : DataFormViewItem
    {
        /// <summary>
        /// Identifies the <see cref="FieldName"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FieldNameProperty =
            BindableProperty.Create(nameof(FieldName), typeof(string), typeof(DataFormItem), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="LabelText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="GroupName"/> bindable property.
        /// </summary>
        public static readonly BindableProperty GroupNameProperty =
            BindableProperty.Create(nameof(GroupName), typeof(string), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="PlaceholderText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PlaceholderTextProperty =
            BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="PlaceholderColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ItemsOrderInRow"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsOrderInRowProperty =
            BindableProperty.Create(nameof(ItemsOrderInRow), typeof(int), typeof(DataFormItem), -1, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ShowLabel"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowLabelProperty =
            BindableProperty.Create(nameof(ShowLabel), typeof(bool), typeof(DataFormItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="IsReadOnly"/> bindable property.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(DataFormItem), false, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="Converter"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ConverterProperty =
            BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="EditorHeight"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EditorHeightProperty =
            BindableProperty.Create(nameof(EditorHeight), typeof(double), typeof(DataFormItem), -1d, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="LayoutType"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LayoutTypeProperty =
            BindableProperty.Create(nameof(LayoutType), typeof(DataFormLayoutType?), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="DefaultLayoutSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DefaultLayoutSettingsProperty =
            BindableProperty.Create(nameof(DefaultLayoutSettings), typeof(DataFormDefaultLayoutSettings), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="TextInputLayoutSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextInputLayoutSettingsProperty =
            BindableProperty.Create(nameof(TextInputLayoutSettings), typeof(TextInputLayoutSettings), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="LeadingView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LeadingViewProperty =
            BindableProperty.Create(nameof(LeadingView), typeof(View), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="TrailingView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ShowLeadingView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowLeadingViewProperty =
            BindableProperty.Create(nameof(ShowLeadingView), typeof(bool), typeof(DataFormItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ShowTrailingView"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowTrailingViewProperty =
            BindableProperty.Create(nameof(ShowTrailingView), typeof(bool), typeof(DataFormItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="LeadingViewPosition"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LeadingViewPositionProperty =
            BindableProperty.Create(nameof(LeadingViewPosition), typeof(TextInputLayoutViewPosition), typeof(DataFormItem), TextInputLayoutViewPosition.Inside, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="TrailingViewPosition"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TrailingViewPositionProperty =
            BindableProperty.Create(nameof(TrailingViewPosition), typeof(TextInputLayoutViewPosition), typeof(DataFormItem), TextInputLayoutViewPosition.Inside, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(DataFormItem), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ShowErrorLabel"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowErrorLabelProperty =
            BindableProperty.Create(nameof(ShowErrorLabel), typeof(bool), typeof(DataFormItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ShowValidMessageLabel"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowValidMessageLabelProperty =
            BindableProperty.Create(nameof(ShowValidMessageLabel), typeof(bool), typeof(DataFormItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the name of the property of the data object that the item edits; "Parent.Child" for a property of a nested object.
        /// </summary>
        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text of the label; the field name when not set.
        /// </summary>
        public string? LabelText
        {
            get { return (string?)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the group which holds the item.
        /// </summary>
        public string? GroupName
        {
            get { return (string?)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the placeholder of the editor; in the text input layout it is the helper text.
        /// </summary>
        public string? PlaceholderText
        {
            get { return (string?)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the placeholder.
        /// </summary>
        public Color? PlaceholderColor
        {
            get { return (Color?)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the column order of the item in its row; -1 for the default order.
        /// </summary>
        public int ItemsOrderInRow
        {
            get { return (int)GetValue(ItemsOrderInRowProperty); }
            set { SetValue(ItemsOrderInRowProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the label is shown.
        /// </summary>
        public bool ShowLabel
        {
            get { return (bool)GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the editor is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the converter between the property value and the editor value.
        /// </summary>
        public IValueConverter? Converter
        {
            get { return (IValueConverter?)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the editor type of the item.
        /// </summary>
        public DataFormEditorType EditorType { get; set; }

        /// <summary>
        /// Gets or sets the height of the editor; -1 for the height the editor asks for.
        /// </summary>
        public double EditorHeight
        {
            get { return (double)GetValue(EditorHeightProperty); }
            set { SetValue(EditorHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the layout type of the item; null for the layout type of the data form.
        /// </summary>
        public DataFormLayoutType? LayoutType
        {
            get { return (DataFormLayoutType?)GetValue(LayoutTypeProperty); }
            set { SetValue(LayoutTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default layout settings of the item; null for those of the data form.
        /// </summary>
        public DataFormDefaultLayoutSettings? DefaultLayoutSettings
        {
            get { return (DataFormDefaultLayoutSettings?)GetValue(DefaultLayoutSettingsProperty); }
            set { SetValue(DefaultLayoutSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text input layout settings of the item; null for those of the data form.
        /// </summary>
        public TextInputLayoutSettings? TextInputLayoutSettings
        {
            get { return (TextInputLayoutSettings?)GetValue(TextInputLayoutSettingsProperty); }
            set { SetValue(TextInputLayoutSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view shown before the editor.
        /// </summary>
        public View? LeadingView
        {
            get { return (View?)GetValue(LeadingViewProperty); }
            set { SetValue(LeadingViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view shown after the editor in the text input layout.
        /// </summary>
        public View? TrailingView
        {
            get { return (View?)GetValue(TrailingViewProperty); }
            set { SetValue(TrailingViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the leading view is shown.
        /// </summary>
        public bool ShowLeadingView
        {
            get { return (bool)GetValue(ShowLeadingViewProperty); }
            set { SetValue(ShowLeadingViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the trailing view is shown.
        /// </summary>
        public bool ShowTrailingView
        {
            get { return (bool)GetValue(ShowTrailingViewProperty); }
            set { SetValue(ShowTrailingViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the leading view in the text input layout.
        /// </summary>
        public TextInputLayoutViewPosition LeadingViewPosition
        {
            get { return (TextInputLayoutViewPosition)GetValue(LeadingViewPositionProperty); }
            set { SetValue(LeadingViewPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the trailing view in the text input layout.
        /// </summary>
        public TextInputLayoutViewPosition TrailingViewPosition
        {
            get { return (TextInputLayoutViewPosition)GetValue(TrailingViewPositionProperty); }
            set { SetValue(TrailingViewPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the editor.
        /// </summary>
        public Brush? Background
        {
            get { return (Brush?)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the error message is shown after a failed validation.
        /// </summary>
        public bool ShowErrorLabel
        {
            get { return (bool)GetValue(ShowErrorLabelProperty); }
            set { SetValue(ShowErrorLabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the valid message is shown after a passed validation.
        /// </summary>
        public bool ShowValidMessageLabel
        {
            get { return (bool)GetValue(ShowValidMessageLabelProperty); }
            set { SetValue(ShowValidMessageLabelProperty, value); }
        }

        /// <summary>
        /// Gets the message of the last passed validation.
        /// </summary>
        public string? ValidMessage { get; internal set; }

        /// <summary>
        /// Gets the message of the last failed validation.
        /// </summary>
        public string ErrorMessage { get; internal set; } = string.Empty;

        /// <summary>
        /// Gets a value indicating whether the last validation passed.
        /// </summary>
        public bool IsValid { get; internal set; } = true;

        internal PropertyInfo? PropertyInfo { get; set; }

        internal Label? LabelView { get; set; }

        internal View? DataFormEditorView { get; set; }

        internal IDataFormEditor? DataFormEditorBase { get; set; }

        internal DataFormLayoutType DataFormLayoutType { get; set; }

        /// <summary>
        /// Gets the current value of the editor, which may not be committed yet.
        /// </summary>
        internal object? DataFormEditorValue
        {
            get
            {
                if (this.DataFormEditorBase is IDataFormEditorBase editorBase && this.DataFormEditorView != null)
                {
                    return editorBase.GetEditorValue(this, this.DataFormEditorView);
                }

                return this.GetValue();
            }
        }

        /// <summary>
        /// Gets the data object of the data form.
        /// </summary>
        internal object? DataObject
        {
            get { return this.DataFormInfo?.DataObject; }
        }

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        internal string? Name
        {
            get { return this.FieldName; }
        }

        /// <summary>
        /// Gets the value of the field from the data object.
        /// </summary>
        /// <returns>The value.</returns>
        internal object? GetValue()
        {
            return this.DataFormInfo == null ? null : PropertyInfoHelper.GetValue(this.DataFormInfo, this);
        }

        /// <summary>
        /// Sets the value of the field in the data object.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetValue(object? value)
        {
            if (this.DataFormInfo != null)
            {
                PropertyInfoHelper.SetValue(this.DataFormInfo, value, this);
            }
        }
    }
}
