namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Specifies the editor that the <see cref="SfDataForm"/> creates for a data form item.
    /// </summary>
    public enum DataFormEditorType
    {
        /// <summary>A single line text editor.</summary>
        Text,

        /// <summary>A multi line text editor.</summary>
        MultilineText,

        /// <summary>A password editor.</summary>
        Password,

        /// <summary>A masked text editor.</summary>
        MaskedText,

        /// <summary>A date picker editor.</summary>
        Date,

        /// <summary>A time picker editor.</summary>
        Time,

        /// <summary>A combo box editor.</summary>
        ComboBox,

        /// <summary>An auto complete editor.</summary>
        AutoComplete,

        /// <summary>A picker editor.</summary>
        Picker,

        /// <summary>A radio group editor.</summary>
        RadioGroup,

        /// <summary>A check box editor.</summary>
        CheckBox,

        /// <summary>A switch editor.</summary>
        Switch,

        /// <summary>A numeric editor.</summary>
        Numeric,

        /// <summary>A segment editor.</summary>
        Segment,

        /// <summary>A custom editor, registered with <see cref="SfDataForm.RegisterEditor(string, IDataFormEditor)"/> or given by <see cref="DataFormCustomItem.EditorView"/>.</summary>
        Custom,
    }

    /// <summary>
    /// Specifies how the <see cref="SfDataForm"/> lays out the label and the editor of an item.
    /// </summary>
    public enum DataFormLayoutType
    {
        /// <summary>A label next to (or above) the editor, with the validation message below it.</summary>
        Default,

        /// <summary>A text input layout: the label is the hint of the editor, with helper and error texts below it.</summary>
        TextInputLayout,
    }

    /// <summary>
    /// Specifies the position of the label in the default layout.
    /// </summary>
    public enum DataFormLabelPosition
    {
        /// <summary>The label is on the left of the editor.</summary>
        Left,

        /// <summary>The label is above the editor.</summary>
        Top,
    }

    /// <summary>
    /// Specifies when the value of an editor is committed to the data object.
    /// </summary>
    public enum DataFormCommitMode
    {
        /// <summary>The value is committed when the editor loses focus.</summary>
        LostFocus,

        /// <summary>The value is committed whenever it changes.</summary>
        PropertyChanged,

        /// <summary>The value is committed only by <see cref="SfDataForm.Commit"/>.</summary>
        Manual,
    }

    /// <summary>
    /// Specifies when the value of an editor is validated.
    /// </summary>
    public enum DataFormValidationMode
    {
        /// <summary>The value is validated when the editor loses focus.</summary>
        LostFocus,

        /// <summary>The value is validated whenever it changes.</summary>
        PropertyChanged,

        /// <summary>The value is validated only by <see cref="SfDataForm.Validate()"/>.</summary>
        Manual,
    }

    /// <summary>
    /// Specifies the container of the text input layout.
    /// </summary>
    public enum TextInputLayoutContainerType
    {
        /// <summary>No container.</summary>
        None,

        /// <summary>A filled container.</summary>
        Filled,

        /// <summary>An outlined container.</summary>
        Outlined,
    }

    /// <summary>
    /// Specifies where the leading or trailing view of the text input layout sits.
    /// </summary>
    public enum TextInputLayoutViewPosition
    {
        /// <summary>Inside the container.</summary>
        Inside,

        /// <summary>Outside the container.</summary>
        Outside,
    }

    /// <summary>
    /// Specifies the unit of a <see cref="DataFormItemLength"/>.
    /// </summary>
    public enum DataFormItemLengthUnitType
    {
        /// <summary>A length in device independent units.</summary>
        Absolute,

        /// <summary>A share of the available length, in proportion to the other star lengths.</summary>
        Star,
    }
}
