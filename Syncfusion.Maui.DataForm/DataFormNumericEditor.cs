/*
 * Edits a numeric property of a data-form item through an SfNumericEntry. OnCreateEditorView
 * stores the item in a field and returns the entry. OnInitializeView then loads the stored value
 * into the entry and applies style, placeholder, read-only state and numeric limits, and only
 * after that attaches the focus and value handlers. A stored double, int, float, decimal or string
 * becomes the entry's double Value, first passing through the item's converter when both a
 * converter and a PropertyInfo exist; commits take the reverse path through ConvertBack. The
 * form's CommitMode and ValidationMode decide whether losing focus or changing the value validates
 * or commits.
 */
using System;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Inputs;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormNumericEditor : DataFormEditor<SfNumericEntry>
    {
        /// <summary>
        /// Item passed to the last OnCreateEditorView call. Both event handlers validate and commit
        /// against this item rather than one looked up from the sender, and they do nothing while
        /// it is null.
        /// </summary>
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
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem dataFormItem)
        {
            this.dataFormItem = dataFormItem;
            return new SfNumericEntry();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView</param>
        internal override void OnInitializeView(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // The stored value is pushed into the entry before the handlers are wired at the next
            // steps, so this first assignment cannot reach OnValueChanged and write the value
            // straight back to the model.
            this.OnUpdateEditorView(dataFormItem, view);
            this.OnUpdateSettings(dataFormItem, view);
            this.OnWireEvents(view);
            DataFormViewHelper.OnInitializeDataEditor(dataFormItem, view);
        }

        /// <summary>
        /// Applies only the style member named by propertyName. "Empty" reapplies the four text
        /// members together, PlaceholderColor comes from the item rather than from the text style,
        /// and any other name changes nothing.
        /// </summary>
        internal override void OnUpdateEditorTextStyle(DataFormItem dataFormItem, SfNumericEntry view, string? propertyName)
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
            else if (propertyName == "PlaceholderColor")
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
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
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // Reads the model value and, when both a converter and property metadata exist,
            // converts it toward the property type with the current UI culture before it reaches
            // the entry.
            var value = dataFormItem.GetValue();
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            if (value != null)
            {
                // Each accepted type ends up as a double in the entry. A decimal is cast
                // explicitly, so digits beyond double precision are rounded; for example, 0.1m
                // becomes the nearest double to 0.1. Values of any other type are not assigned.
                if (value is double)
                {
                    var v = (double)value;
                    view.Value = v;
                }
                else if (value is int)
                {
                    var v = (int)value;
                    view.Value = v;
                }
                else if (value is float)
                {
                    var v = (float)value;
                    view.Value = v;
                }
                else if (value is decimal)
                {
                    var v = (decimal)value;
                    view.Value = (double)v;
                }
                else if (value is string)
                {
                    var v = (string)value;
                    // Strings are parsed with the current UI culture, so under a German culture
                    // "1,5" becomes 1.5. Text that does not parse makes double.Parse throw a
                    // FormatException.
                    view.Value = double.Parse(v, CultureInfo.CurrentUICulture);
                }
            }
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        /// <param name="value">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, SfNumericEntry view, object value)
        {
            // Takes the value from the caller instead of the model and applies no converter.
            // Unlike the overload above, a null value here clears the entry by setting Value to
            // null.
            if (value != null)
            {
                if (value is double)
                {
                    var v = (double)value;
                    view.Value = v;
                }
                else if (value is int)
                {
                    var v = (int)value;
                    view.Value = v;
                }
                else if (value is float)
                {
                    var v = (float)value;
                    view.Value = v;
                }
                else if (value is decimal)
                {
                    var v = (decimal)value;
                    view.Value = (double)v;
                }
                else if (value is string)
                {
                    var v = (string)value;
                    view.Value = double.Parse(v, CultureInfo.CurrentUICulture);
                }
            }
            else
            {
                view.Value = null;
            }
        }

        /// <summary>
        /// Sets IsEditable to the inverse of the item's read-only state, and only when the item's
        /// current editor view is an SfNumericEntry; before such a view is attached the call does
        /// nothing.
        /// </summary>
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null && dataFormItem.DataFormEditorView is SfNumericEntry dataFormEditorText)
            {
                dataFormEditorText.IsEditable = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // The entry's nullable double Value is written to the model. When a converter and
            // property metadata exist, it first goes through ConvertBack toward the property type.
            object? value;
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.ConvertBack(view.Value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
                dataFormItem.SetValue(value);
            }
            else
            {
                value = view.Value;
            }

            dataFormItem.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <param name="view">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // Validation runs on the entry's current Value, the same value a commit without a
            // converter would write, using this editor's form info.
            return DataFormViewHelper.ValidateView(dataFormItem, view.Value, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, SfNumericEntry view)
        {
            return view.Value;
        }

        /// <summary>
        /// Here, the Settings API is to update the TextInput.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, SfNumericEntry view)
        {
            // The placeholder is set only in the default layout or when helper text is hidden;
            // otherwise the entry's Placeholder is left untouched.
            if (DataFormViewHelper.GetLayoutType(dataFormItem) == DataFormLayoutType.Default || !DataFormViewHelper.GetShowHelperText(dataFormItem))
            {
                view.Placeholder = dataFormItem.PlaceholderText;
            }

            this.OnUpdateEditorReadyOnly(dataFormItem);

            var style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            view.TextColor = style.TextColor;
            view.FontSize = style.FontSize;
            view.FontFamily = style.FontFamily;
            view.FontAttributes = style.FontAttributes;
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);
            // Typed text updates Value and raises ValueChanged only when the entry loses focus, so
            // PropertyChanged commit and validation also take effect at that moment rather than on
            // each keystroke.
            view.ValueChangeMode = ValueChangeMode.OnLostFocus;

            // Only a non-null item placeholder color replaces the entry's own default.
            if (dataFormItem.PlaceholderColor != null)
            {
                view.PlaceholderColor = dataFormItem.PlaceholderColor;
            }

            if (dataFormItem is DataFormNumericItem dataNumericFormItem)
            {
                // Limits, step sizes, culture and button settings are copied only when the item is
                // a DataFormNumericItem; other item types keep the entry's defaults.
                view.AllowNull = dataNumericFormItem.AllowNull;
                view.SmallChange = dataNumericFormItem.SmallChange;
                view.LargeChange = dataNumericFormItem.LargeChange;
                view.Background = dataNumericFormItem.Background;
                view.Culture = dataNumericFormItem.Culture;
                view.Maximum = dataNumericFormItem.Maximum;
                view.Minimum = dataNumericFormItem.Minimum;
                view.UpDownPlacementMode = dataNumericFormItem.UpDownPlacementMode;
                view.ShowClearButton = dataNumericFormItem.ShowClearButton;

                // set float precision based on the property type
                if (dataFormItem.PropertyInfo == null)
                {
                    // Without property metadata the method stops here, so the item's CustomFormat
                    // is never copied to the entry.
                    return;
                }

                // IsAssignableFrom is true when the property type is int or a type an int can be
                // assigned to, such as object. The item's CustomFormat is then overwritten with
                // "#0", which shows whole numbers only, so 12.7 displays as "13".
                if (dataFormItem.PropertyInfo.PropertyType.IsAssignableFrom(typeof(int)))
                {
                    dataNumericFormItem.CustomFormat = $"#0";
                }

                // The entry receives the item's format, including the "#0" written just above for
                // int-compatible properties.
                view.CustomFormat = dataNumericFormItem.CustomFormat;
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
            // Returns unless at least one of the two modes is LostFocus. After that, validation
            // and commit each run only when their own mode is LostFocus, with validation first.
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
            // Same gating as the focus handler, but for PropertyChanged. A form with CommitMode
            // PropertyChanged and ValidationMode LostFocus therefore commits here without
            // validating.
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
