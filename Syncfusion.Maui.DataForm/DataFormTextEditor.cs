/*
 * Binds a data form item to a MAUI Entry. The item's value is shown as text, through the item's
 * converter when it has both a converter and PropertyInfo, and typed text goes back through
 * ConvertBack into the item. OnCreateEditorView must run first because it stores the item that the
 * focus and text handlers read. OnInitializeView then fills the text, applies settings and wires
 * those handlers. The data form's ValidationMode and CommitMode decide whether validation and
 * commit run on each text change or on focus loss.
 */
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the editor of a text item: an entry.
    /// </summary>
    internal class DataFormTextEditor : DataFormEditor<Entry>
    {
        /// <summary>
        /// Overwritten on each OnCreateEditorView call, so the event handlers act on the item of
        /// the most recently created view.
        /// </summary>
        private DataFormItem? dataFormItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormTextEditor"/> class.
        /// </summary>
        /// <param name="dataFormInfo">The data form.</param>
        internal DataFormTextEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <inheritdoc/>
        internal override Entry OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new Entry();
        }

        /// <inheritdoc/>
        internal override void OnInitializeView(DataFormItem dataFormItem, Entry view)
        {
            // The text is filled before the handlers are wired below, so the initial text does not
            // trigger validation or commit through OnViewTextChanged.
            this.OnUpdateEditorView(dataFormItem, view);
            this.OnUpdateSettings(dataFormItem, view);
            view.Unfocused += this.OnViewUnFocused;
            view.TextChanged += this.OnViewTextChanged;
            view.Focused += this.OnViewFocusChange;
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <inheritdoc/>
        internal override void OnCommitValue(DataFormItem dataFormItem, Entry view)
        {
            object? value = view.Text;
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(view.Text, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            dataFormItem.SetValue(value);
        }

        /// <inheritdoc/>
        internal override bool OnValidateValue(DataFormItem dataFormItem, Entry view)
        {
            // Validates the raw text, not the converted value. ValidateView stores the outcome on
            // the item and updates the error display of its item view or text input layout.
            return DataFormViewHelper.ValidateView(dataFormItem, view.Text, this.DataFormInfo);
        }

        /// <inheritdoc/>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, Entry view)
        {
            return view.Text;
        }

        /// <inheritdoc/>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Entry view)
        {
            var value = dataFormItem.GetValue();
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            // The converted value goes to the overload below, which turns it into text.
            this.OnUpdateEditorView(dataFormItem, view, value);
        }

        /// <inheritdoc/>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Entry view, object? value)
        {
            // A null value becomes an empty string. Formatting follows the current culture, so 3.5
            // becomes "3,5" in a culture that uses a decimal comma.
            var text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            // Text is assigned only when it differs. A changed text raises TextChanged, and in
            // PropertyChanged mode that validates the text and commits it back to the item.
            if (view.Text != text)
            {
                view.Text = text;
            }
        }

        /// <inheritdoc/>
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            // An Entry is an InputView, so it is made read-only rather than disabled. It is
            // read-only when the item or the whole data form is.
            if (dataFormItem.DataFormEditorView is InputView inputView)
            {
                inputView.IsReadOnly = DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        /// <inheritdoc/>
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, Entry view, string? propertyName)
        {
            var style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            // "Empty" applies all four text properties at once. Placeholder color is applied only
            // when named directly; OnUpdateSettings applies it separately.
            if (propertyName is "TextColor" or "Empty")
            {
                view.TextColor = style.TextColor;
            }

            if (propertyName is "FontSize" or "Empty")
            {
                view.FontSize = style.FontSize;
            }

            if (propertyName is "FontFamily" or "Empty")
            {
                view.FontFamily = style.FontFamily;
            }

            if (propertyName is "FontAttributes" or "Empty")
            {
                view.FontAttributes = style.FontAttributes;
            }

            if (propertyName == "PlaceholderColor")
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }
        }

        private void OnUpdateSettings(DataFormItem dataFormItem, Entry view)
        {
            // The placeholder is set in the default layout, or in the text input layout when
            // helper text is off. With no settings, GetShowHelperText defaults to true.
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(dataFormItem))
            {
                view.Placeholder = dataFormItem.PlaceholderText;
            }

            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                view.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormTextEditor));
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);
            this.OnUpdateEditorTextStyle(dataFormItem, view, "Empty");
            // An EditorHeight of zero or less gives -1, which leaves the Entry at its natural
            // height.
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);
            if (dataFormItem.PlaceholderColor != null)
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            // Only text editor items carry Keyboard and MaxLength. MaxLength defaults to
            // int.MaxValue.
            if (dataFormItem is DataFormTextEditorItem textEditorItem)
            {
                view.Keyboard = textEditorItem.Keyboard;
                view.MaxLength = textEditorItem.MaxLength;
            }

            // The text is already filled here, so the screen reader description is the label plus
            // the text, or just the label for a password.
            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, view.Text);
        }

        private void OnViewFocusChange(object? sender, FocusEventArgs e)
        {
            // Only the default layout's item view border is recolored; this is skipped for the
            // text input layout.
            if (this.dataFormItem != null && this.dataFormItem.DataFormLayoutType == DataFormLayoutType.Default && sender is View view)
            {
                DataFormViewHelper.UpdateEditorBorderColor(view, this.DataFormInfo, this.dataFormItem);
            }
        }

        private void OnViewUnFocused(object? sender, FocusEventArgs e)
        {
            // The border is restored first; then validation runs, then commit. Commit happens
            // whatever the validation outcome.
            this.OnViewFocusChange(sender, e);
            if (sender is Entry view && this.dataFormItem != null)
            {
                if (this.DataFormInfo.ValidationMode == DataFormValidationMode.LostFocus)
                {
                    this.OnValidateValue(this.dataFormItem, view);
                }

                if (this.DataFormInfo.CommitMode == DataFormCommitMode.LostFocus)
                {
                    this.OnCommitValue(this.dataFormItem, view);
                }
            }
        }

        private void OnViewTextChanged(object? sender, TextChangedEventArgs e)
        {
            // Each keystroke reaches this handler, so PropertyChanged mode validates and commits
            // per character.
            if (sender is Entry view && this.dataFormItem != null)
            {
                if (this.DataFormInfo.ValidationMode == DataFormValidationMode.PropertyChanged)
                {
                    this.OnValidateValue(this.dataFormItem, view);
                }

                if (this.DataFormInfo.CommitMode == DataFormCommitMode.PropertyChanged)
                {
                    this.OnCommitValue(this.dataFormItem, view);
                }

                // Keeps the screen reader description in step with the typed text.
                DataFormViewHelper.SetSemanticScreenReader(view.Text, this.dataFormItem);
            }
        }
    }
}
