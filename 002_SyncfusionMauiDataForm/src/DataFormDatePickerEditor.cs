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
        /// <param name="c">DataFormItem</param>
        internal DataFormDatePickerEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override DatePicker OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new DatePicker();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, DatePicker d)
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
        internal override void OnCommitValue(DataFormItem c, DatePicker d)
        {
            object? value;
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(d.Date, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else
            {
                value = this.OnGetEditorValue(c, d);
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, DatePicker d)
        {
            return DataFormViewHelper.ValidateView(c, this.OnGetEditorValue(c, d), DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, DatePicker d)
        {
            return d.Date;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, DatePicker d)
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
        internal override void OnUpdateEditorView(DataFormItem c, DatePicker d, object? e)
        {
            d.Date = e switch
            {
                DateTime dateTime => dateTime,
                DateTimeOffset dateTimeOffset => dateTimeOffset.DateTime,
                DateOnly dateOnly => dateOnly.ToDateTime(TimeOnly.MinValue),
                string text when DateTime.TryParse(text, CultureInfo.CurrentUICulture, out var parsed) => parsed,
                _ => null,
            };
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            if (c.DataFormEditorView != null)
            {
                c.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(c);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, DatePicker d, string? e)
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
        /// Here, the Settings API is to update the DatePicker.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, DatePicker d)
        {
            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                d.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormDatePickerEditor));
            }

            this.OnUpdateEditorReadyOnly(c);
            this.OnUpdateEditorTextStyle(c, d, "Empty");
            d.HeightRequest = DataFormViewHelper.GetEditorHeight(c);

            if (c is DataFormDateItem dataDateFormItem)
            {
                if (!string.IsNullOrEmpty(dataDateFormItem.Format))
                {
                    d.Format = dataDateFormItem.Format;
                }

                d.MinimumDate = dataDateFormItem.MinimumDisplayDate;
                d.MaximumDate = dataDateFormItem.MaximumDisplayDate;
            }

            DataFormViewHelper.SetSemanticProperties(d, c, "");
        }

        /// <summary>
        /// Here, the events are wired for the DatePicker View.
        /// </summary>
        /// <param name="c">DataFormView.</param>
        private void OnWireEvents(DatePicker c)
        {
            c.DateSelected += this.OnDateSelected;
            c.Focused += this.OnViewFocusChange;
            c.Unfocused += this.OnViewFocusChange;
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
