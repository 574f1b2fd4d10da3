namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the base class of the items edited by typing text.
    /// </summary>
    public abstract class DataFormTextEditorItem : DataFormItem
    {
        /// <summary>
        /// Identifies the <see cref="Keyboard"/> bindable property.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(DataFormTextEditorItem), Keyboard.Default, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="MaxLength"/> bindable property.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(DataFormTextEditorItem), int.MaxValue, BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the keyboard of the editor.
        /// </summary>
        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        /// <summary>
        /// Gets or sets the largest number of characters the editor takes.
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
    }

    /// <summary>
    /// Represents an item edited by a single line text editor.
    /// </summary>
    public class DataFormTextItem : DataFormTextEditorItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormTextItem"/> class.
        /// </summary>
        public DataFormTextItem()
        {
            EditorType = DataFormEditorType.Text;
        }
    }

    /// <summary>
    /// Represents an item edited by a password editor.
    /// </summary>
    public class DataFormPasswordItem : DataFormTextEditorItem
    {
        /// <summary>
        /// Identifies the <see cref="EnablePasswordVisibilityToggle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
            BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(DataFormPasswordItem), false, BindingMode.TwoWay);

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormPasswordItem"/> class.
        /// </summary>
        public DataFormPasswordItem()
        {
            EditorType = DataFormEditorType.Password;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text input layout shows a toggle that shows or hides the password.
        /// </summary>
        public bool EnablePasswordVisibilityToggle
        {
            get { return (bool)GetValue(EnablePasswordVisibilityToggleProperty); }
            set { SetValue(EnablePasswordVisibilityToggleProperty, value); }
        }
    }

    /// <summary>
    /// Represents an item edited by a multi line text editor.
    /// </summary>
    public class DataFormMultilineItem : DataFormTextEditorItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormMultilineItem"/> class.
        /// </summary>
        public DataFormMultilineItem()
        {
            EditorType = DataFormEditorType.MultilineText;
        }
    }

    /// <summary>
    /// Represents an item edited by a masked text editor.
    /// </summary>
    public class DataFormMaskedTextItem : DataFormTextEditorItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormMaskedTextItem"/> class.
        /// </summary>
        public DataFormMaskedTextItem()
        {
            EditorType = DataFormEditorType.MaskedText;
        }
    }
}
