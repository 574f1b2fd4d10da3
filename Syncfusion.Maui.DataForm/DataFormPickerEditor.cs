/*
 * Edits a data-form item through a MAUI Picker whose entries can show display text while a
 * separate value is stored. When the item sets DisplayMemberPath or SelectedValuePath, a helper
 * builds a dictionary from display text to stored value, and the picker lists only the display
 * keys. Reads and writes then translate between keys and values through that dictionary; otherwise
 * the picker holds the source objects themselves. OnInitializeView builds the list and dictionary
 * first, then selects the entry matching the model value, then wires events. A selection change
 * validates and commits unless the matching mode is Manual, while focus changes only refresh the
 * border color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormPickerEditor : DataFormEditor<Picker>
    {
        /// <summary>
        /// Item from the last OnCreateEditorView call. The handlers act on this item and do nothing
        /// while it is null.
        /// </summary>
        private DataFormItem? dataFormItem;

        // Used to store display and value path data values
        private Dictionary<string, object?>? displayValuePair;

        /// <summary>
        /// This class is used to add default implementation for picker item.
        /// </summary>
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormPickerEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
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
            // Settings run first because they fill ItemsSource and displayValuePair, which the
            // next call needs to turn the model value into a display key. Handlers are wired last,
            // so the initial selection does not raise a commit.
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
            // Items that are not picker items are ignored. The value read from the selection is
            // the stored value from the dictionary when a value path is in use, and it passes
            // through ConvertBack before being written.
            var dataFormPickerItem = dataFormItem as DataFormPickerItem;
            if (dataFormPickerItem == null)
            {
                return;
            }

            object? value = this.GetViewValue(view, dataFormPickerItem);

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
            var dataFormPickerItem = dataFormItem as DataFormPickerItem;
            if (dataFormPickerItem == null)
            {
                // An item that is not a picker item is reported invalid without calling the
                // validation helper.
                return false;
            }

            // Validation sees the same mapped value that a commit would write, before any
            // converter is applied.
            object? value = this.GetViewValue(view, dataFormPickerItem);

            return DataFormViewHelper.ValidateView(dataFormItem, value, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem dataFormItem, Picker view)
        {
            if (dataFormItem is DataFormPickerItem dataFormPicker)
            {
                var value = this.GetViewValue(view, dataFormPicker);
                return value;
            }

            return null;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Picker view)
        {
            if (dataFormItem is not DataFormPickerItem dataFormPicker)
            {
                return;
            }

            // The model value is converted toward the property type when a converter and metadata
            // exist, then matched to a picker entry. A null value leaves the current selection as
            // it is.
            var value = dataFormPicker.GetValue();
            if (dataFormItem.Converter != null && dataFormItem.PropertyInfo != null)
            {
                value = dataFormItem.Converter.Convert(value, dataFormItem.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            if (value != null)
            {
                if (string.IsNullOrEmpty(dataFormPicker.SelectedValuePath))
                {
                    // With no value path, the model value is selected directly. Here == compares
                    // object references, so the assignment is skipped only when that very object
                    // is already selected.
                    if (view.SelectedItem == value)
                    {
                        return;
                    }

                    view.SelectedItem = value;
                }
                else
                {
                    // With a value path, the model value's text is compared with the text of each
                    // stored value, and the first matching display key is selected. For a map
                    // {"Red": 1}, a stored 1 gives "1", which selects "Red". When nothing matches,
                    // the selection is left unchanged.
                    KeyValuePair<string, object?>? pair = null;
                    var cellValue = value.ToString();
                    if (!string.IsNullOrEmpty(cellValue) && displayValuePair != null && displayValuePair.Any(v => v.Value != null && v.Value.ToString() == cellValue))
                    {
                        pair = displayValuePair.FirstOrDefault(v => v.Value?.ToString() == cellValue);
                    }

                    if (pair == null || view.SelectedItem == pair.Value.Key)
                    {
                        return;
                    }

                    view.SelectedItem = pair.Value.Key;
                }
            }
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView</param>
        /// <param name="value">Edit Value</param>
        internal override void OnUpdateEditorView(DataFormItem dataFormItem, Picker view, object value)
        {
            // Selects from a value supplied by the caller rather than the model, without applying
            // the converter. With no value path the value, including null, is assigned directly.
            if (dataFormItem is DataFormPickerItem dataFormPicker)
            {
                if (string.IsNullOrEmpty(dataFormPicker.SelectedValuePath))
                {
                    view.SelectedItem = value;
                }
                else
                {
                    KeyValuePair<string, object?>? pair = null;
                    // A null value yields null text, which matches no entry, so with a value path
                    // a null never clears the selection.
                    var cellValue = value != null ? value.ToString() : null;
                    if (!string.IsNullOrEmpty(cellValue) && displayValuePair != null && displayValuePair.Any(v => v.Value != null && v.Value.ToString() == cellValue))
                    {
                        pair = displayValuePair.FirstOrDefault(v => v.Value?.ToString() == cellValue);
                    }

                    if (pair == null || view.SelectedItem == pair.Value.Key)
                    {
                        return;
                    }

                    view.SelectedItem = pair.Value.Key;
                }
            }
        }

        /// <summary>
        /// Read-only is expressed by disabling the whole view through IsEnabled, which also keeps
        /// the user from opening the list. Nothing happens until the item has an editor view.
        /// </summary>
        internal override void OnUpdateEditorReadyOnly(DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null)
            {
                dataFormItem.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(dataFormItem);
            }
        }

        /// <summary>
        /// Only the named style member changes. "Empty" reapplies all four, and any other name does
        /// nothing.
        /// </summary>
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
        /// This method is used to Refresh the view based on underlying data model.
        /// </summary>
        /// <param name="view">Picker View.</param>
        /// <param name="itemsSource">Items Source.</param>
        /// <param name="dataFormItem">DataFormItem.</param>
        internal void RefreshItemSource(View view, IEnumerable? itemsSource, DataFormItem dataFormItem)
        {
            // Replaces the picker's list when the item's source changes. When either path is set
            // and the helper returns a map, the display keys replace the source and the map is
            // kept for later lookups; otherwise the objects are listed as they are. The list is
            // copied with ToList, and a null source empties the picker.
            if (view is Picker picker)
            {
                if (itemsSource != null)
                {
                    if (dataFormItem is DataFormPickerItem dataFormPicker)
                    {
                        if (!string.IsNullOrEmpty(dataFormPicker.DisplayMemberPath) || !string.IsNullOrEmpty(dataFormPicker.SelectedValuePath))
                        {
                            displayValuePair = DataFormViewHelper.GetPickerDisplayValuePair(dataFormPicker, itemsSource.OfType<object>().ToList());
                            if (displayValuePair != null)
                            {
                                itemsSource = displayValuePair.Keys.ToList();
                            }
                        }
                    }

                    picker.ItemsSource = itemsSource.OfType<object>().ToList();
                }
                else
                {
                    picker.ItemsSource = null;
                }

                // The selection is always cleared afterwards, so this method never reselects the
                // model value; the picker shows nothing until a later update selects an entry.
                picker.SelectedItem = null;
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the TextInput.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        /// <param name="view">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem dataFormItem, Picker view)
        {
            // Apply Theme for DataFormView.
            if (dataFormItem.DataFormInfo != null && dataFormItem.DataFormInfo.IsAppliedTheme)
            {
                // When the form uses themes, the view's Style is bound to a dynamic resource whose
                // key is this class name.
                view.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormPickerEditor));
            }

            // Affects the view only if the item already holds an editor view.
            this.OnUpdateEditorReadyOnly(dataFormItem);

            var style = DataFormViewHelper.GetEditorTextStyle(dataFormItem);
            view.TextColor = style.TextColor;
            view.FontSize = style.FontSize;
            view.FontFamily = style.FontFamily;
            view.FontAttributes = style.FontAttributes;
            view.HeightRequest = DataFormViewHelper.GetEditorHeight(dataFormItem);

            if (dataFormItem is DataFormPickerItem dataPickerFormItem)
            {
                // Only an IList source is used at setup. Any other source, or none, leaves the
                // picker empty and returns before the semantic properties at the end are set.
                var itemsSource = dataPickerFormItem.ItemsSource as IList;
                if (itemsSource == null)
                {
                    return;
                }

                // With neither path set, the source list itself becomes ItemsSource without being
                // copied.
                if (string.IsNullOrEmpty(dataPickerFormItem.DisplayMemberPath) && string.IsNullOrEmpty(dataPickerFormItem.SelectedValuePath))
                {
                    view.ItemsSource = itemsSource;
                }
                else
                {
                    // Otherwise the dictionary from display text to stored value is built and the
                    // picker lists its keys. A null result leaves ItemsSource unset and returns
                    // early.
                    this.displayValuePair = DataFormViewHelper.GetPickerDisplayValuePair(dataPickerFormItem, itemsSource);
                    if (this.displayValuePair == null)
                    {
                        return;
                    }

                    view.ItemsSource = this.displayValuePair.Keys.ToList();
                }
            }

            DataFormViewHelper.SetSemanticProperties(view, dataFormItem, "");
        }

        /// <summary>
        /// Here, the events are wired for the DataFormEditorText View.
        /// </summary>
        /// <param name="view">DataFormView.</param>
        private void OnWireEvents(Picker view)
        {
            view.SelectedIndexChanged += this.OnSelectedIndexChanged;
            view.Focused += this.OnViewFocusChange;
            view.Unfocused += this.OnViewUnFocused;
        }

        private object? GetViewValue(Picker picker, DataFormPickerItem pickerItem)
        {
            object? value = null;
            // Maps the selected display key back to its stored value only when a value path is
            // set, the map exists and something is selected; a key missing from the map yields
            // null from TryGetValue. In every other case the selected object is returned as is,
            // which is the display text when only DisplayMemberPath is set.
            if (!string.IsNullOrEmpty(pickerItem.SelectedValuePath) && displayValuePair != null && picker.SelectedItem != null)
            {
                var displayText = picker.SelectedItem.ToString();

                if (!string.IsNullOrEmpty(displayText))
                {
                    displayValuePair.TryGetValue(displayText, out value);
                }
            }
            else
            {
                value = picker.SelectedItem;
            }

            return value;
        }

        /// <summary>
        /// Here, the OnSelectedIndexChanged is used to call Validation and Commit, When the selectedIndex changed event triggered.
        /// </summary>
        /// <param name="sender">PickerView</param>
        /// <param name="e">EventArgs.</param>
        private void OnSelectedIndexChanged(object? sender, EventArgs e)
        {
            // Unlike the numeric editor, both LostFocus and PropertyChanged modes act on a
            // selection change; only a form with both modes Manual skips it. Validation runs
            // before the commit.
            if (DataFormInfo.CommitMode == DataFormCommitMode.Manual && DataFormInfo.ValidationMode == DataFormValidationMode.Manual)
            {
                return;
            }

            if (sender is Picker dataFormEditorText)
            {
                if (dataFormItem != null)
                {
                    if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                    {
                        this.OnValidateValue(dataFormItem, dataFormEditorText);
                    }

                    if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                    {
                        this.OnCommitValue(dataFormItem, dataFormEditorText);
                    }
                }
            }
        }

        /// <summary>
        /// Here, the the OnViewFocusChange is used to update the editor border color, When the View Focused event triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FocusEventArgs</param>
        private void OnViewFocusChange(object? sender, FocusEventArgs e)
        {
            // Gaining focus only refreshes the border color, and only in the default layout.
            if (dataFormItem != null)
            {
                if (dataFormItem.DataFormLayoutType == DataFormLayoutType.Default && sender is View view)
                {
                    DataFormViewHelper.UpdateEditorBorderColor(view, DataFormInfo, dataFormItem);
                }
            }
        }

        /// <summary>
        /// Here, the the OnViewUnFocused is used to update the editor border color, When the View UnFocused event triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FocusEventArgs.</param>
        private void OnViewUnFocused(object? sender, FocusEventArgs e)
        {
            // Losing focus does not validate or commit in this editor; it only refreshes the
            // border color in the default layout.
            if (dataFormItem != null)
            {
                if (dataFormItem.DataFormLayoutType == DataFormLayoutType.Default && sender is View view)
                {
                    DataFormViewHelper.UpdateEditorBorderColor(view, DataFormInfo, dataFormItem);
                }
            }
        }
    }
}
