using System;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormTimePickerEditor : DataFormEditor<TimePicker>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for TimeItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormTimePickerEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override TimePicker OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new TimePicker();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, TimePicker d)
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
        internal override void OnCommitValue(DataFormItem c, TimePicker d)
        {
            object? value;
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(d.Time, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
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
        internal override bool OnValidateValue(DataFormItem c, TimePicker d)
        {
            return DataFormViewHelper.ValidateView(c, this.OnGetEditorValue(c, d), DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view, in the type of the property.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, TimePicker d)
        {
            if (d.Time is not TimeSpan time || c.PropertyInfo == null)
            {
                return d.Time;
            }

            var type = Nullable.GetUnderlyingType(c.PropertyInfo.PropertyType) ?? c.PropertyInfo.PropertyType;
            if (type == typeof(DateTime))
            {
                // A date and time property keeps its date and takes the chosen time.
                return (c.GetValue() is DateTime dateTime ? dateTime.Date : DateTime.Today).Add(time);
            }

            return time;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, TimePicker d)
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
        internal override void OnUpdateEditorView(DataFormItem c, TimePicker d, object? e)
        {
            d.Time = e switch
            {
                TimeSpan timeSpan => timeSpan,
                TimeOnly timeOnly => timeOnly.ToTimeSpan(),
                DateTime dateTime => dateTime.TimeOfDay,
                string text when TimeSpan.TryParse(text, CultureInfo.CurrentUICulture, out var parsed) => parsed,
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

        internal override void OnUpdateEditorTextStyle(DataFormItem c, TimePicker d, string? e)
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
        /// Here, the Settings API is to update the TimePicker.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, TimePicker d)
        {
            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                d.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormTimePickerEditor));
            }

            this.OnUpdateEditorReadyOnly(c);
            this.OnUpdateEditorTextStyle(c, d, "Empty");
            d.HeightRequest = DataFormViewHelper.GetEditorHeight(c);

            DataFormViewHelper.SetSemanticProperties(d, c, "");
        }

        /// <summary>
        /// Here, the events are wired for the TimePicker View.
        /// </summary>
        /// <param name="c">DataFormView.</param>
        private void OnWireEvents(TimePicker c)
        {
            c.TimeSelected += this.OnTimeSelected;
            c.Focused += this.OnViewFocusChange;
            c.Unfocused += this.OnViewFocusChange;
        }

        /// <summary>
        /// Here, the OnTimeSelected is used to call Validation and Commit, When the time selected event triggered.
        /// </summary>
        /// <param name="sender">TimePicker View.</param>
        /// <param name="e">TimeChangedEventArgs.</param>
        private void OnTimeSelected(object? sender, TimeChangedEventArgs e)
        {
            if (sender is TimePicker timePicker && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                {
                    this.OnValidateValue(dataFormItem, timePicker);
                }

                if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                {
                    this.OnCommitValue(dataFormItem, timePicker);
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
