using System;
using System.Collections;
using System.Linq;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormRadioGroupEditor : DataFormEditor<StackLayout>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for RadioGroupItem.
        /// </summary>
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormRadioGroupEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView, a group of radio buttons.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new StackLayout();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView</param>
        internal override void OnInitializeView(DataFormItem dataFormItem, StackLayout view)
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
        internal override void OnCommitValue(DataFormItem dataFormItem, StackLayout view)
        {
            object? value = this.OnGetEditorValue(dataFormItem, view);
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
        internal override bool OnValidateValue(DataFormItem dataFormItem, StackLayout view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, this.OnGetEditorValue(dataFormItem, view), DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view: the value of the checked radio button.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, StackLayout view)
        {
            return view.Children.OfType<RadioButton>().FirstOrDefault(r => r.IsChecked)?.Value;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, StackLayout view)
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
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, StackLayout view, object? value)
        {
            // The items are matched by value, or by text when the source holds display texts of the value.
            foreach (var radioButton in view.Children.OfType<RadioButton>())
            {
                radioButton.IsChecked = value != null && (Equals(radioButton.Value, value) || radioButton.Value?.ToString() == value.ToString());
            }
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null)
            {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, StackLayout view, string? propertyName)
        {
            DataFormTextStyle? style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            foreach (var radioButton in view.Children.OfType<RadioButton>())
            {
                if (propertyName == "TextColor" || propertyName == "Empty")
                {
                    radioButton.TextColor = style.TextColor;
                }

                if (propertyName == "FontSize" || propertyName == "Empty")
                {
                    radioButton.FontSize = style.FontSize;
                }

                if (propertyName == "FontFamily" || propertyName == "Empty")
                {
                    radioButton.FontFamily = style.FontFamily;
                }

                if (propertyName == "FontAttributes" || propertyName == "Empty")
                {
                    radioButton.FontAttributes = style.FontAttributes;
                }
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the radio group: one radio button for each item of the items source.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, StackLayout view)
        {
            // Apply Theme for DataFormView.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                view.SetDynamicResource(VisualElement.StyleProperty, this.GetType().Name);
            }

            // Each form gets its own group, so the radio buttons of another form are not unchecked.
            var groupName = dataFormItem.FieldName + "_" + Guid.NewGuid();
            if (dataFormItem is DataFormListItem dataListFormItem && dataListFormItem.ItemsSource is IEnumerable itemsSource)
            {
                foreach (var item in itemsSource)
                {
                    view.Children.Add(new RadioButton { Content = item?.ToString(), Value = item, GroupName = groupName });
                }
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);
            this.OnUpdateEditorTextStyle(dataFormItem, view, "Empty");
            view.MinimumHeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);
            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, "");
        }

        /// <summary>
        /// Here, the events are wired for the radio buttons.
        /// </summary>
        /// <param name="view">DataFormView.</param>
        private void OnWireEvents(StackLayout view)
        {
            foreach (var radioButton in view.Children.OfType<RadioButton>())
            {
                radioButton.CheckedChanged += this.OnCheckedChanged;
            }
        }

        /// <summary>
        /// Here, the OnCheckedChanged is used to call Validation and Commit, When a radio button gets checked.
        /// </summary>
        /// <param name="sender">RadioButton.</param>
        /// <param name="e">CheckedChangedEventArgs.</param>
        private void OnCheckedChanged(object? sender, CheckedChangedEventArgs e)
        {
            if (e.Value && sender is RadioButton radioButton && radioButton.Parent is StackLayout stackLayout && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                {
                    this.OnValidateValue(dataFormItem, stackLayout);
                }

                if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                {
                    this.OnCommitValue(dataFormItem, stackLayout);
                }
            }
        }
    }
}
