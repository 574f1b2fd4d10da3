using System;
using System.Collections;
using System.Linq;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormAutoCompleteEditor : DataFormEditor<VerticalStackLayout>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// The entry where the text is typed.
        /// </summary>
        private Entry entry = new Entry();

        /// <summary>
        /// The suggestions for the typed text, one button for each matching item of the items source.
        /// </summary>
        private VerticalStackLayout suggestions = new VerticalStackLayout();

        /// <summary>
        /// This class is used to add default implementation for AutoCompleteItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormAutoCompleteEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView: the entry with its suggestions below it.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new VerticalStackLayout { this.entry, this.suggestions };
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, VerticalStackLayout d)
        {
            this.OnUpdateEditorView(c, d);
            this.OnUpdateSettings(c, d);
            this.OnWireEvents();
            DataFormViewHelper.OnInitializeDataEditor(c, d);
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem c, VerticalStackLayout d)
        {
            object? value = this.OnGetEditorValue(c, d);
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(this.entry.Text, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, VerticalStackLayout d)
        {
            return DataFormViewHelper.ValidateView(c, this.OnGetEditorValue(c, d), DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view: the item whose text was typed, else the typed text.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, VerticalStackLayout d)
        {
            return this.GetItems(c).OfType<object>().FirstOrDefault(i => i.ToString() == this.entry.Text) ?? this.entry.Text;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, VerticalStackLayout d)
        {
            var value = c.GetValue();
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.Convert(value, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            if (value != null && this.entry.Text == value.ToString())
            {
                return;
            }

            this.OnUpdateEditorView(c, d, value);
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        /// <param name="e">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem c, VerticalStackLayout d, object? e)
        {
            this.entry.Text = e != null ? e.ToString() : string.Empty;
            this.suggestions.Clear();
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            this.entry.IsReadOnly = DataFormViewHelper.GetItemReadOnly(c);
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, VerticalStackLayout d, string? e)
        {
            DataFormTextStyle? style = DataFormViewHelper.GetEditorTextStyle(c);
            if (e == "TextColor")
            {
                this.entry.TextColor = style.TextColor;
            }
            else if (e == "FontSize")
            {
                this.entry.FontSize = style.FontSize;
            }
            else if (e == "FontFamily")
            {
                this.entry.FontFamily = style.FontFamily;
            }
            else if (e == "FontAttributes")
            {
                this.entry.FontAttributes = style.FontAttributes;
            }
            else if (e == "PlaceholderColor")
            {
                this.entry.PlaceholderColor = c.PlaceholderColor;
            }
            else if (e == "Empty")
            {
                this.entry.TextColor = style.TextColor;
                this.entry.FontSize = style.FontSize;
                this.entry.FontFamily = style.FontFamily;
                this.entry.FontAttributes = style.FontAttributes;
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the entry.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, VerticalStackLayout d)
        {
            if (DataFormViewHelper.GetLayoutType(c) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(c))
            {
                this.entry.Placeholder = c.PlaceholderText;
            }

            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                this.entry.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormAutoCompleteEditor));
            }

            this.OnUpdateEditorReadyOnly(c);
            this.OnUpdateEditorTextStyle(c, d, "Empty");
            this.entry.HeightRequest = DataFormViewHelper.GetEditorHeight(c);

            if (c.PlaceholderColor != null)
            {
                this.entry.PlaceholderColor = c.PlaceholderColor;
            }

            DataFormViewHelper.SetSemanticProperties(this.entry, c, this.entry.Text);
        }

        /// <summary>
        /// Here, the events are wired for the entry.
        /// </summary>
        private void OnWireEvents()
        {
            this.entry.Unfocused += this.OnViewUnFocused;
            this.entry.TextChanged += this.OnViewTextChanged;
            this.entry.Focused += this.OnViewFocusChange;
        }

        /// <summary>
        /// Gets the items of the items source.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <returns>The items.</returns>
        private IEnumerable GetItems(DataFormItem c)
        {
            return (c as DataFormListItem)?.ItemsSource as IEnumerable ?? Array.Empty<object>();
        }

        /// <summary>
        /// Here, the suggestions are shown for the typed text: the items whose text starts with it.
        /// </summary>
        /// <param name="text">The typed text.</param>
        private void UpdateSuggestions(string? text)
        {
            this.suggestions.Clear();
            if (string.IsNullOrEmpty(text) || this.entry.IsReadOnly || this.dataFormItem == null)
            {
                return;
            }

            foreach (var item in this.GetItems(this.dataFormItem).OfType<object>())
            {
                var itemText = item.ToString();
                if (itemText != null && itemText != text && itemText.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                {
                    var suggestion = new Button { Text = itemText };
                    suggestion.Clicked += this.OnSuggestionClicked;
                    this.suggestions.Add(suggestion);
                }
            }
        }

        /// <summary>
        /// Here, the OnSuggestionClicked puts the chosen suggestion in the entry and calls Validation and Commit.
        /// </summary>
        /// <param name="sender">Suggestion button.</param>
        /// <param name="e">EventArgs.</param>
        private void OnSuggestionClicked(object? sender, EventArgs e)
        {
            if (sender is Button suggestion && this.dataFormItem != null && this.entry.Parent is VerticalStackLayout view)
            {
                this.entry.Text = suggestion.Text;
                this.suggestions.Clear();

                if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                {
                    this.OnValidateValue(this.dataFormItem, view);
                }

                if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                {
                    this.OnCommitValue(this.dataFormItem, view);
                }
            }
        }

        /// <summary>
        /// Here, the the OnViewUnFocused is used to call Validation and Commit, When the entry UnFocused event triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FocusEventArgs.</param>
        private void OnViewUnFocused(object? sender, FocusEventArgs e)
        {
            this.OnViewFocusChange(sender, e);
            if (DataFormInfo.CommitMode != DataFormCommitMode.LostFocus && DataFormInfo.ValidationMode != DataFormValidationMode.LostFocus)
            {
                return;
            }

            if (this.dataFormItem != null && this.entry.Parent is VerticalStackLayout view)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.LostFocus)
                {
                    this.OnValidateValue(this.dataFormItem, view);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.LostFocus)
                {
                    this.OnCommitValue(this.dataFormItem, view);
                }
            }
        }

        /// <summary>
        /// Here, the the OnViewTextChanged shows the suggestions and calls Validation and Commit, When the entry text changed event triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void OnViewTextChanged(object? sender, TextChangedEventArgs e)
        {
            this.UpdateSuggestions(e.NewTextValue);
            if (DataFormInfo.CommitMode != DataFormCommitMode.PropertyChanged && DataFormInfo.ValidationMode != DataFormValidationMode.PropertyChanged)
            {
                return;
            }

            if (this.dataFormItem != null && this.entry.Parent is VerticalStackLayout view)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.PropertyChanged)
                {
                    this.OnValidateValue(this.dataFormItem, view);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.PropertyChanged)
                {
                    this.OnCommitValue(this.dataFormItem, view);
                }

                DataFormViewHelper.SetSemanticScreenReader(this.entry.Text, this.dataFormItem);
            }
        }

        /// <summary>
        /// Here, the the OnViewFocusChange is used to update the editor border color, When the entry focus changes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FocusEventArgs</param>
        private void OnViewFocusChange(object? sender, FocusEventArgs e)
        {
            if (dataFormItem != null && dataFormItem.DataFormLayoutType == DataFormLayoutType.Default && sender is View view)
            {
                DataFormViewHelper.UpdateEditorBorderColor(view, DataFormInfo, dataFormItem);
            }
        }
    }
}
