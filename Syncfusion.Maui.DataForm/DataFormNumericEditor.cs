using System;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Inputs;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormNumericEditor : DataFormEditor<SfNumericEntry>
    {
        private DataFormItem dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for NumericItem.
        /// </summary>
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormNumericEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new SfNumericEntry();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, SfNumericEntry d)
        {
            this.OnUpdateEditorView(c, d);
            this.OnUpdateSettings(c, d);
            this.OnWireEvents(d);
            DataFormViewHelper.OnInitializeDataEditor(c, d);
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, SfNumericEntry d, string? e)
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
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, SfNumericEntry d)
        {
            var value = c.GetValue();
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.Convert(value, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            if (value != null)
            {
                if (value is double)
                {
                    var v = (double)value;
                    d.Value = v;
                }
                else if (value is int)
                {
                    var v = (int)value;
                    d.Value = v;
                }
                else if (value is float)
                {
                    var v = (float)value;
                    d.Value = v;
                }
                else if (value is decimal)
                {
                    var v = (decimal)value;
                    d.Value = (double)v;
                }
                else if (value is string)
                {
                    var v = (string)value;
                    d.Value = double.Parse(v, CultureInfo.CurrentUICulture);
                }
            }
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        /// <param name="e">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem c, SfNumericEntry d, object e)
        {
            if (e != null)
            {
                if (e is double)
                {
                    var v = (double)e;
                    d.Value = v;
                }
                else if (e is int)
                {
                    var v = (int)e;
                    d.Value = v;
                }
                else if (e is float)
                {
                    var v = (float)e;
                    d.Value = v;
                }
                else if (e is decimal)
                {
                    var v = (decimal)e;
                    d.Value = (double)v;
                }
                else if (e is string)
                {
                    var v = (string)e;
                    d.Value = double.Parse(v, CultureInfo.CurrentUICulture);
                }
            }
            else
            {
                d.Value = null;
            }
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            if (c.DataFormEditorView != null && c.DataFormEditorView is SfNumericEntry dataFormEditorText)
            {
                dataFormEditorText.IsEditable = !DataFormViewHelper.GetItemReadOnly(c);
            }
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem c, SfNumericEntry d)
        {
            object? value;
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(d.Value, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
                c.SetValue(value);
            }
            else
            {
                value = d.Value;
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, SfNumericEntry d)
        {
            return DataFormViewHelper.ValidateView(c, d.Value, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, SfNumericEntry d)
        {
            return d.Value;
        }

        /// <summary>
        /// Here, the Settings API is to update the TextInput.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, SfNumericEntry d)
        {
            if (DataFormViewHelper.GetLayoutType(c) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(c))
            {
                d.Placeholder = c.PlaceholderText;
            }

            this.OnUpdateEditorReadyOnly(c);

            var style = DataFormViewHelper.GetEditorTextStyle(c);
            d.TextColor = style.TextColor;
            d.FontSize = style.FontSize;
            d.FontFamily = style.FontFamily;
            d.FontAttributes = style.FontAttributes;
            d.HeightRequest = DataFormViewHelper.GetEditorHeight(c);
            d.ValueChangeMode = ValueChangeMode.OnLostFocus;

            if (c.PlaceholderColor != null)
            {
                d.PlaceholderColor = c.PlaceholderColor;
            }

            if (c is DataFormNumericItem dataNumericFormItem)
            {
                d.AllowNull = dataNumericFormItem.AllowNull;
                d.SmallChange = dataNumericFormItem.SmallChange;
                d.LargeChange = dataNumericFormItem.LargeChange;
                d.Background = dataNumericFormItem.Background;
                d.Culture = dataNumericFormItem.Culture;
                d.Maximum = dataNumericFormItem.Maximum;
                d.Minimum = dataNumericFormItem.Minimum;
                d.UpDownPlacementMode = dataNumericFormItem.UpDownPlacementMode;
                d.ShowClearButton = dataNumericFormItem.ShowClearButton;

                // set float precision based on the property type
                if (c.PropertyInfo == null)
                {
                    return;
                }

                if (c.PropertyInfo.PropertyType.IsAssignableFrom(typeof(int)))
                {
                    dataNumericFormItem.CustomFormat = $"#0";
                }

                d.CustomFormat = dataNumericFormItem.CustomFormat;
            }
        }

        /// <summary>
        /// Here, the events are wired for the  View.
        /// </summary>
        /// <param name="view">DataFormView.</param>
        private void OnWireEvents(SfNumericEntry view)
        {
            view.Unfocused += this.OnViewUnFocused;
            view.ValueChanged += this.OnValueChanged;
        }

        /// <summary>
        /// Here, the the OnViewUnFocused is used to call Validation and Commit, When the View UnFocused event triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FocusEventArgs.</param>
        private void OnViewUnFocused(object? sender, FocusEventArgs e)
        {
            if (DataFormInfo.CommitMode != DataFormCommitMode.LostFocus && DataFormInfo.ValidationMode != DataFormValidationMode.LostFocus)
            {
                return;
            }

            if (sender is SfNumericEntry dataFormEditorText && dataFormItem!=null)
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
        /// Here, the the OnValueChanged is used to call Validation and Commit, When the View value changed event triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">NumericEntryValueChangedEventArgs</param>
        private void OnValueChanged(object? sender, NumericEntryValueChangedEventArgs e)
        {
            if (DataFormInfo.CommitMode != DataFormCommitMode.PropertyChanged && DataFormInfo.ValidationMode != DataFormValidationMode.PropertyChanged)
            {
                return;
            }

            if (sender is SfNumericEntry dataFormEditorText && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode == DataFormValidationMode.PropertyChanged)
                {
                    this.OnValidateValue(dataFormItem, dataFormEditorText);
                }

                if (DataFormInfo.CommitMode == DataFormCommitMode.PropertyChanged)
                {
                    this.OnCommitValue(dataFormItem, dataFormEditorText);
                }
            }
        }

    }
}
