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
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormComboBoxEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override Picker OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new Picker();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView</param>
        internal override void OnInitializeView(DataFormItem dataFormItem, Picker view)
        {
            this.OnUpdateSettings(dataFormItem, view);
            this.OnUpdateEditorView(dataFormItem, view);
            this.OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem dataFormItem, Picker view)
        {
            object? value = view.SelectedItem;
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem dataFormItem, Picker view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, view.SelectedItem, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, Picker view)
        {
            return view.SelectedItem;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Picker view)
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
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Picker view, object? value)
        {
            // The items are matched by value, or by text when the source holds display texts of the value.
            var item = view.ItemsSource?.OfType<object>().FirstOrDefault(i => Equals(i, value) || (value != null && i.ToString() == value.ToString()));
            if (!Equals(view.SelectedItem, item))
            {
                view.SelectedItem = item;
            }
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null)
            {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, Picker view, string? propertyName)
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
            else if (propertyName == "Empty")
            {
                view.TextColor = style.TextColor;
                view.FontSize = style.FontSize;
                view.FontFamily = style.FontFamily;
                view.FontAttributes = style.FontAttributes;
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the ComboBox.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, Picker view)
        {
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(dataFormItem))
            {
                view.Title = dataFormItem.PlaceholderText;
            }

            // Apply Theme for DataFormView.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                view.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormComboBoxEditor));
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);
            this.OnUpdateEditorTextStyle(dataFormItem, view, "Empty");
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);

            // The items are the enum's values or the source the ItemsSourceProvider gave for the field.
            if (dataFormItem is DataFormListItem dataListFormItem && dataListFormItem.ItemsSource is IEnumerable itemsSource)
            {
                view.ItemsSource = itemsSource.OfType<object>().ToList();
            }

            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, "");
        }

        /// <summary>
        /// Here, the events are wired for the ComboBox View.
        /// </summary>
        /// <param name="view">DataFormView.</param>
        private void OnWireEvents(Picker view)
        {
            view.SelectedIndexChanged += this.OnSelectedIndexChanged;
            view.Focused += this.OnViewFocusChange;
            view.Unfocused += this.OnViewFocusChange;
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
