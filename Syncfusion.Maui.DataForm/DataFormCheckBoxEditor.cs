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
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormCheckBoxEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override CheckBox OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new CheckBox();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView</param>
        internal override void OnInitializeView(DataFormItem dataFormItem, CheckBox view)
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
        internal override void OnCommitValue(DataFormItem dataFormItem, CheckBox view)
        {
            object? value;
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(view.IsChecked, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else
            {
                value = view.IsChecked;
            }

            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem dataFormItem, CheckBox view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, view.IsChecked, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, CheckBox view)
        {
            return view.IsChecked;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, CheckBox view)
        {
            var value = dataFormItem.GetValue();
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            this.OnUpdateEditorView(dataFormItem, view, value);
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        /// <param name="value">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, CheckBox view, object? value)
        {
            view.IsChecked = value is bool isChecked ? isChecked : value is string text && bool.TryParse(text, out isChecked) && isChecked;
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null)
            {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, CheckBox view, string? propertyName)
        {
            // The check box shows no text, so there is no text style to apply.
        }

        /// <summary>
        /// Here, the Settings API is to update the CheckBox.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, CheckBox view)
        {
            // Apply Theme for DataFormView.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                view.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormCheckBoxEditor));
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);
            view.HorizontalOptions = LayoutOptions.Start;
            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, "");
        }

        /// <summary>
        /// Here, the events are wired for the CheckBox View.
        /// </summary>
        /// <param name="view">DataFormView.</param>
        private void OnWireEvents(CheckBox view)
        {
            view.CheckedChanged += this.OnCheckedChanged;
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
