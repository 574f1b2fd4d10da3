using System;
using System.Collections;
using System.Linq;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormComboBoxEditor : DataFormEditor<Picker>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for ComboBoxItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormComboBoxEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override Picker OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new Picker();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, Picker d)
        {
            this.OnUpdateSettings(c, d);
            this.OnUpdateEditorView(c, d);
            this.OnWireEvents(d);
            DataFormViewHelper.OnInitializeDataEditor(c, d);
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem c, Picker d)
        {
            object? value = d.SelectedItem;
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(value, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, Picker d)
        {
            return DataFormViewHelper.ValidateView(c, d.SelectedItem, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, Picker d)
        {
            return d.SelectedItem;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, Picker d)
        {
            var value = c.GetValue();
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.Convert(value, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            this.OnUpdateEditorView(c, d, value);
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        /// <param name="e">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem c, Picker d, object? e)
        {
            // The items are matched by value, or by text when the source holds display texts of the value.
            var item = d.ItemsSource?.OfType<object>().FirstOrDefault(i => Equals(i, e) || (e != null && i.ToString() == e.ToString()));
            if (!Equals(d.SelectedItem, item))
            {
                d.SelectedItem = item;
            }
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            if (c.DataFormEditorView != null)
            {
                c.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(c);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, Picker d, string? e)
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
            else if (e == "Empty")
            {
                d.TextColor = style.TextColor;
                d.FontSize = style.FontSize;
                d.FontFamily = style.FontFamily;
                d.FontAttributes = style.FontAttributes;
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the ComboBox.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, Picker d)
        {
            if (DataFormViewHelper.GetLayoutType(c) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(c))
            {
                d.Title = c.PlaceholderText;
            }

            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                d.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormComboBoxEditor));
            }

            this.OnUpdateEditorReadyOnly(c);
            this.OnUpdateEditorTextStyle(c, d, "Empty");
            d.HeightRequest = DataFormViewHelper.GetEditorHeight(c);

            // The items are the enum's values or the source the ItemsSourceProvider gave for the field.
            if (c is DataFormListItem dataListFormItem && dataListFormItem.ItemsSource is IEnumerable itemsSource)
            {
                d.ItemsSource = itemsSource.OfType<object>().ToList();
            }

            DataFormViewHelper.SetSemanticProperties(d, c, "");
        }

        /// <summary>
        /// Here, the events are wired for the ComboBox View.
        /// </summary>
        /// <param name="c">DataFormView.</param>
        private void OnWireEvents(Picker c)
        {
            c.SelectedIndexChanged += this.OnSelectedIndexChanged;
            c.Focused += this.OnViewFocusChange;
            c.Unfocused += this.OnViewFocusChange;
        }

        /// <summary>
        /// Here, the OnSelectedIndexChanged is used to call Validation and Commit, When the selectedIndex changed event triggered.
        /// </summary>
        /// <param name="sender">ComboBox View</param>
        /// <param name="e">EventArgs.</param>
        private void OnSelectedIndexChanged(object? sender, EventArgs e)
        {
            if (sender is Picker picker && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                {
                    this.OnValidateValue(dataFormItem, picker);
                }

                if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                {
                    this.OnCommitValue(dataFormItem, picker);
                }
            }
        }

        /// <summary>
        /// Here, the the OnViewFocusChange is used to update the editor border color, When the View focus changes.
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
