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
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormAutoCompleteEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView: the entry with its suggestions below it.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new VerticalStackLayout { this.entry, this.suggestions };
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView</param>
        internal override void OnInitializeView(DataFormItem dataFormItem, VerticalStackLayout view)
        {
            this.OnUpdateEditorView(dataFormItem, view);
            this.OnUpdateSettings(dataFormItem, view);
            this.OnWireEvents();
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem dataFormItem, VerticalStackLayout view)
        {
            object? value = this.OnGetEditorValue(dataFormItem, view);
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(this.entry.Text, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem dataFormItem, VerticalStackLayout view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, this.OnGetEditorValue(dataFormItem, view), DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view: the item whose text was typed, else the typed text.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, VerticalStackLayout view)
        {
            return this.GetItems(dataFormItem).OfType<object>().FirstOrDefault(i => i.ToString() == this.entry.Text) ?? this.entry.Text;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, VerticalStackLayout view)
        {
            var value = dataFormItem.GetValue();
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            if (value != null && this.entry.Text == value.ToString())
            {
                return;
            }

            this.OnUpdateEditorView(dataFormItem, view, value);
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        /// <param name="value">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, VerticalStackLayout view, object? value)
        {
            this.entry.Text = value != null ? value.ToString() : string.Empty;
            this.suggestions.Clear();
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            this.entry.IsReadOnly = DataFormViewHelper.GetItemReadOnly(dataFormItem);
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, VerticalStackLayout view, string? propertyName)
        {
            DataFormTextStyle? style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            if (propertyName == "TextColor")
            {
                this.entry.TextColor = style.TextColor;
            }
            else if (propertyName == "FontSize")
            {
                this.entry.FontSize = style.FontSize;
            }
            else if (propertyName == "FontFamily")
            {
                this.entry.FontFamily = style.FontFamily;
            }
            else if (propertyName == "FontAttributes")
            {
                this.entry.FontAttributes = style.FontAttributes;
            }
            else if (propertyName == "PlaceholderColor")
            {
                this.entry.PlaceholderColor = dataFormItem.PlaceholderColor;
            }
            else if (propertyName == "Empty")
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
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, VerticalStackLayout view)
        {
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(dataFormItem))
            {
                this.entry.Placeholder = dataFormItem.PlaceholderText;
            }

            // Apply Theme for DataFormView.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                this.entry.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormAutoCompleteEditor));
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);
            this.OnUpdateEditorTextStyle(dataFormItem, view, "Empty");
            this.entry.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);

            if (dataFormItem.PlaceholderColor != null)
            {
                this.entry.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            DataFormViewHelper.SetSemanticProperties(this.entry, dataFormItem, this.entry.Text);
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
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <returns>The items.</returns>
        private IEnumerable GetItems(DataFormItem dataFormItem)
        {
            return (dataFormItem as DataFormListItem)?.ItemsSource as IEnumerable ?? Array.Empty<object>();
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
