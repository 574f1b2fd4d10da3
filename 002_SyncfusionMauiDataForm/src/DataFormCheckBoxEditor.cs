using System;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormCheckBoxEditor : DataFormEditor<CheckBox>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for CheckBoxItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormCheckBoxEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override CheckBox OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new CheckBox();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, CheckBox d)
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
        internal override void OnCommitValue(DataFormItem c, CheckBox d)
        {
            object? value;
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(d.IsChecked, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else
            {
                value = d.IsChecked;
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, CheckBox d)
        {
            return DataFormViewHelper.ValidateView(c, d.IsChecked, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, CheckBox d)
        {
            return d.IsChecked;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, CheckBox d)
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
        internal override void OnUpdateEditorView(DataFormItem c, CheckBox d, object? e)
        {
            d.IsChecked = e is bool isChecked ? isChecked : e is string text && bool.TryParse(text, out isChecked) && isChecked;
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            if (c.DataFormEditorView != null)
            {
                c.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(c);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, CheckBox d, string? e)
        {
            // The check box shows no text, so there is no text style to apply.
        }

        /// <summary>
        /// Here, the Settings API is to update the CheckBox.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, CheckBox d)
        {
            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                d.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormCheckBoxEditor));
            }

            this.OnUpdateEditorReadyOnly(c);
            d.HeightRequest = DataFormViewHelper.GetEditorHeight(c);
            d.HorizontalOptions = LayoutOptions.Start;
            DataFormViewHelper.SetSemanticProperties(d, c, "");
        }

        /// <summary>
        /// Here, the events are wired for the CheckBox View.
        /// </summary>
        /// <param name="c">DataFormView.</param>
        private void OnWireEvents(CheckBox c)
        {
            c.CheckedChanged += this.OnCheckedChanged;
        }

        /// <summary>
        /// Here, the OnCheckedChanged is used to call Validation and Commit, When the checked changed event triggered.
        /// </summary>
        /// <param name="sender">CheckBox View.</param>
        /// <param name="e">CheckedChangedEventArgs.</param>
        private void OnCheckedChanged(object? sender, CheckedChangedEventArgs e)
        {
            if (sender is CheckBox checkBox && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                {
                    this.OnValidateValue(dataFormItem, checkBox);
                }

                if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                {
                    this.OnCommitValue(dataFormItem, checkBox);
                }
            }
        }
    }
}
