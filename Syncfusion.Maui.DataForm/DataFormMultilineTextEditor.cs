using System;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormMultilineTextEditor : DataFormEditor<Editor>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for MultilineItem.
        /// </summary>
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormMultilineTextEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override Editor OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            var view = new Editor();
            view.AutoSize = EditorAutoSizeOption.TextChanges;
            return view;
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView</param>
        internal override void OnInitializeView(DataFormItem dataFormItem, Editor view)
        {
            this.OnUpdateEditorView(dataFormItem, view);
            this.OnUpdateSettings(dataFormItem, view);
            this.OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem dataFormItem, Editor view)
        {
            object? value;
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(view.Text, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else
            {
                value = view.Text;
            }

            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem dataFormItem, Editor view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, view.Text, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, Editor view)
        {
            return view.Text;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Editor view)
        {
            var value = dataFormItem.GetValue();
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            if (value != null && view.Text == value.ToString())
            {
                return;
            }

            view.Text = value != null ? value.ToString() : string.Empty;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        /// <param name="value">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Editor view, object? value)
        {
            view.Text = value != null ? value.ToString() : string.Empty;
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null && dataFormItem.DataFormEditorView is InputView dataFormEditorText)
            {
                dataFormEditorText.IsReadOnly = DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, Editor view, string? propertyName)
        {
            DataFormTextStyle? style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            if (propertyName == "TextColor")
            {
                view.TextColor = style.TextColor;
            }
            else if (propertyName == "FontSize")
            {
                view.FontSize = style.FontSize;
            }
            else if (propertyName == "FontFamily")
            {
                view.FontFamily = style.FontFamily;
            }
            else if (propertyName == "FontAttributes")
            {
                view.FontAttributes = style.FontAttributes;
            }
            else if (propertyName == "PlaceholderColor")
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }
            else if (propertyName == "Empty")
            {
                view.TextColor = style.TextColor;
                view.FontSize = style.FontSize;
                view.FontFamily = style.FontFamily;
                view.FontAttributes = style.FontAttributes;
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the TextInput.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, Editor view)
        {
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(dataFormItem))
            {
                view.Placeholder = dataFormItem.PlaceholderText;
            }

            // Apply Theme for DataFormView.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                view.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormMultilineTextEditor));
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);

            var style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            view.TextColor = style.TextColor;
            view.FontSize = style.FontSize;
            view.FontFamily = style.FontFamily;
            view.FontAttributes = style.FontAttributes;
            view.MinimumHeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);

            if (dataFormItem.PlaceholderColor != null)
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            if (dataFormItem is DataFormTextEditorItem dataTextFormItem)
            {
                view.Keyboard = dataTextFormItem.Keyboard;
                view.MaxLength = dataTextFormItem.MaxLength;
            }

            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, view.Text);
        }

        /// <summary>
        /// Here, the events are wired for the  View.
        /// </summary>
        /// <param name="view">DataFormView.</param>
        private void OnWireEvents(Editor view)
        {
            view.Unfocused += this.OnViewUnFocused;
            view.TextChanged += this.OnViewTextChanged;
            view.Focused += this.OnViewFocusChange;
        }

        /// <summary>
        /// Here, the the OnViewUnFocused is used to call Validation and Commit, When the View UnFocused event triggered.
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

            if (sender is Editor dataFormEditorText && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.LostFocus)
                {
                    this.OnValidateValue(dataFormItem, dataFormEditorText);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.LostFocus)
                {
                    this.OnCommitValue(dataFormItem, dataFormEditorText);
                }
            }
        }

        /// <summary>
        /// Here, the the OnViewTextChanged is used to call Validation and Commit, When the View text changed event triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void OnViewTextChanged(object? sender, TextChangedEventArgs e)
        {
            if (DataFormInfo.CommitMode != DataFormCommitMode.PropertyChanged && DataFormInfo.ValidationMode != DataFormValidationMode.PropertyChanged)
            {
                return;
            }

            if (sender is Editor dataFormEditorText && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.PropertyChanged)
                {
                    this.OnValidateValue(dataFormItem, dataFormEditorText);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.PropertyChanged)
                {
                    this.OnCommitValue(dataFormItem, dataFormEditorText);
                }

                DataFormViewHelper.SetSemanticScreenReader(dataFormEditorText.Text, this.dataFormItem);
            }
        }

        /// <summary>
        /// Here, the the OnViewFocusChange is used to update the editor border color, When the View Focused event triggered.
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
