namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the settings of the text input layout of the <see cref="SfDataForm"/> or of one item.
    /// </summary>
    public class TextInputLayoutSettings : BindableObject
    {
        /// <summary>
        /// Identifies the <see cref="ContainerType"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(TextInputLayoutContainerType), typeof(TextInputLayoutSettings), TextInputLayoutContainerType.Outlined, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ShowHelperText"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowHelperTextProperty =
            BindableProperty.Create(nameof(ShowHelperText), typeof(bool), typeof(TextInputLayoutSettings), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="HelperTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HelperTextStyleProperty =
            BindableProperty.Create(nameof(HelperTextStyle), typeof(DataFormTextStyle), typeof(TextInputLayoutSettings), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="IsHintAlwaysFloated"/> bindable property.
        /// </summary>
        public static readonly BindableProperty IsHintAlwaysFloatedProperty =
            BindableProperty.Create(nameof(IsHintAlwaysFloated), typeof(bool), typeof(TextInputLayoutSettings), false, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the container of the text input layout.
        /// </summary>
        public TextInputLayoutContainerType ContainerType
        {
            get { return (TextInputLayoutContainerType)GetValue(ContainerTypeProperty); }
            set { SetValue(ContainerTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the placeholder text of an item is shown as helper text below the editor.
        /// </summary>
        public bool ShowHelperText
        {
            get { return (bool)GetValue(ShowHelperTextProperty); }
            set { SetValue(ShowHelperTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the helper text.
        /// </summary>
        public DataFormTextStyle? HelperTextStyle
        {
            get { return (DataFormTextStyle?)GetValue(HelperTextStyleProperty); }
            set { SetValue(HelperTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the hint stays above the editor even when the editor is empty.
        /// </summary>
        public bool IsHintAlwaysFloated
        {
            get { return (bool)GetValue(IsHintAlwaysFloatedProperty); }
            set { SetValue(IsHintAlwaysFloatedProperty, value); }
        }
    }
}
