using System;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormDatePickerEditor : DataFormEditor<DatePicker>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for DateItem.
        /// </summary>
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormDatePickerEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override DatePicker OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new DatePicker();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView</param>
        internal override void OnInitializeView(DataFormItem dataFormItem, DatePicker view)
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
        internal override void OnCommitValue(DataFormItem dataFormItem, DatePicker view)
        {
            object? value;
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(view.Date, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else
            {
                value = this.OnGetEditorValue(dataFormItem, view);
            }

            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem dataFormItem, DatePicker view)
        {
            return DataFormViewHelper.ValidateView(dataFormItem, this.OnGetEditorValue(dataFormItem, view), DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, DatePicker view)
        {
            return view.Date;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, DatePicker view)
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
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, DatePicker view, object? value)
        {
            view.Date = value switch
            {
                DateTime dateTime => dateTime,
                DateTimeOffset dateTimeOffset => dateTimeOffset.DateTime,
                DateOnly dateOnly => dateOnly.ToDateTime(TimeOnly.MinValue),
                string text when DateTime.TryParse(text, CultureInfo.CurrentUICulture, out var parsed) => parsed,
                _ => null,
            };
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null)
            {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, DatePicker view, string? propertyName)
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
        /// Here, the Settings API is to update the DatePicker.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, DatePicker view)
        {
            // Apply Theme for DataFormView.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                view.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormDatePickerEditor));
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);
            this.OnUpdateEditorTextStyle(dataFormItem, view, "Empty");
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);

            if (dataFormItem is DataFormDateItem dataDateFormItem)
            {
                if (!string.IsNullOrEmpty(dataDateFormItem.Format))
                {
                    view.Format = dataDateFormItem.Format;
                }

                view.MinimumDate = dataDateFormItem.MinimumDisplayDate;
                view.MaximumDate = dataDateFormItem.MaximumDisplayDate;
            }

            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, "");
        }

        /// <summary>
        /// Here, the events are wired for the DatePicker View.
        /// </summary>
        /// <param name="view">DataFormView.</param>
        private void OnWireEvents(DatePicker view)
        {
            view.DateSelected += this.OnDateSelected;
            view.Focused += this.OnViewFocusChange;
            view.Unfocused += this.OnViewFocusChange;
        }

        /// <summary>
        /// Here, the OnDateSelected is used to call Validation and Commit, When the date selected event triggered.
        /// </summary>
        /// <param name="sender">DatePicker View.</param>
        /// <param name="e">DateChangedEventArgs.</param>
        private void OnDateSelected(object? sender, DateChangedEventArgs e)
        {
            if (sender is DatePicker datePicker && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                {
                    this.OnValidateValue(dataFormItem, datePicker);
                }

                if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                {
                    this.OnCommitValue(dataFormItem, datePicker);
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
