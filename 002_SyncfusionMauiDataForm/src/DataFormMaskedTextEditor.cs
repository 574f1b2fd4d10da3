using System;
using Microsoft.Maui.Controls;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormMaskedTextEditor : DataFormEditor<Entry>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for MaskedTextItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormMaskedTextEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override Entry OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new Entry();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, Entry d)
        {
            this.OnUpdateEditorView(c, d);
            this.OnUpdateSettings(c, d);
            this.OnWireEvents(d);
            DataFormViewHelper.OnInitializeDataEditor(c, d);
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem c, Entry d)
        {
            object? value;
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(d.Text, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else
            {
                value = d.Text;
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, Entry d)
        {
            return DataFormViewHelper.ValidateView(c, d.Text, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, Entry d)
        {
            return d.Text;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, Entry d)
        {
            var value = c.GetValue();
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.Convert(value, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            if (value != null && d.Text == value.ToString())
            {
                return;
            }

            d.Text = value != null ? value.ToString() : string.Empty;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        /// <param name="e">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem c, Entry d, object? e)
        {
            d.Text = e != null ? e.ToString() : string.Empty;
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            if (c.DataFormEditorView != null && c.DataFormEditorView is InputView dataFormEditorText)
            {
                dataFormEditorText.IsReadOnly = DataFormViewHelper.GetItemReadOnly(c);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, Entry d, string? e)
        {
            DataFormTextStyle? style = DataFormViewHelper.GetEditorTextStyle(c);
            if (e == "TextColor")
            {
                d.TextColor = style.TextColor;
            }
            else if (e == "FontSize")
            {
                d.FontSize = style.FontSize;
            }
            else if (e == "FontFamily")
            {
                d.FontFamily = style.FontFamily;
            }
            else if (e == "FontAttributes")
            {
                d.FontAttributes = style.FontAttributes;
            }
            else if (e == "PlaceholderColor")
            {
                d.PlaceholderColor = c.PlaceholderColor;
            }
            else if (e == "Empty")
            {
                d.TextColor = style.TextColor;
                d.FontSize = style.FontSize;
                d.FontFamily = style.FontFamily;
                d.FontAttributes = style.FontAttributes;
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the TextInput.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, Entry d)
        {
            if (DataFormViewHelper.GetLayoutType(c) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(c))
            {
                d.Placeholder = c.PlaceholderText;
            }

            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                d.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormMaskedTextEditor));
            }

            this.OnUpdateEditorReadyOnly(c);

            var style = DataFormViewHelper.GetEditorTextStyle(c);
            d.TextColor = style.TextColor;
            d.FontSize = style.FontSize;
            d.FontFamily = style.FontFamily;
            d.FontAttributes = style.FontAttributes;
            d.HeightRequest = DataFormViewHelper.GetEditorHeight(c);

            if (c.PlaceholderColor != null)
            {
                d.PlaceholderColor = c.PlaceholderColor;
            }

            if (c is DataFormTextEditorItem dataTextFormItem)
            {
                // Unless one is set, the keyboard suits the data type the text is masked for.
                var dataType = c.PropertyInfo?.GetCustomAttributes(typeof(DataTypeAttribute), true).OfType<DataTypeAttribute>().FirstOrDefault()?.DataType;
                d.Keyboard = dataTextFormItem.Keyboard != Keyboard.Default ? dataTextFormItem.Keyboard : dataType == DataType.PhoneNumber ? Keyboard.Telephone : dataType is DataType.CreditCard or DataType.Currency ? Keyboard.Numeric : Keyboard.Default;
                d.MaxLength = dataTextFormItem.MaxLength;
            }

            DataFormViewHelper.SetSemanticProperties(d, c, d.Text);
        }

        /// <summary>
        /// Here, the events are wired for the  View.
        /// </summary>
        /// <param name="c">DataFormView.</param>
        private void OnWireEvents(Entry c)
        {
            c.Unfocused += this.OnViewUnFocused;
            c.TextChanged += this.OnViewTextChanged;
            c.Focused += this.OnViewFocusChange;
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

            if (sender is Entry dataFormEditorText && dataFormItem != null)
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

            if (sender is Entry dataFormEditorText && dataFormItem != null)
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
