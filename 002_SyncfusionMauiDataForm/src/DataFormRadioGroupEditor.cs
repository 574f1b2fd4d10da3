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
        /// <param name="c">DataFormItem</param>
        internal DataFormRadioGroupEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView, a group of radio buttons.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new StackLayout();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, StackLayout d)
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
        internal override void OnCommitValue(DataFormItem c, StackLayout d)
        {
            object? value = this.OnGetEditorValue(c, d);
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(value, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, StackLayout d)
        {
            return DataFormViewHelper.ValidateView(c, this.OnGetEditorValue(c, d), DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view: the value of the checked radio button.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, StackLayout d)
        {
            return d.Children.OfType<RadioButton>().FirstOrDefault(r => r.IsChecked)?.Value;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, StackLayout d)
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
        internal override void OnUpdateEditorView(DataFormItem c, StackLayout d, object? e)
        {
            // The items are matched by value, or by text when the source holds display texts of the value.
            foreach (var radioButton in d.Children.OfType<RadioButton>())
            {
                radioButton.IsChecked = e != null && (Equals(radioButton.Value, e) || radioButton.Value?.ToString() == e.ToString());
            }
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            if (c.DataFormEditorView != null)
            {
                c.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(c);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, StackLayout d, string? e)
        {
            DataFormTextStyle? style = DataFormViewHelper.GetEditorTextStyle(c);
            foreach (var radioButton in d.Children.OfType<RadioButton>())
            {
                if (e == "TextColor" || e == "Empty")
                {
                    radioButton.TextColor = style.TextColor;
                }

                if (e == "FontSize" || e == "Empty")
                {
                    radioButton.FontSize = style.FontSize;
                }

                if (e == "FontFamily" || e == "Empty")
                {
                    radioButton.FontFamily = style.FontFamily;
                }

                if (e == "FontAttributes" || e == "Empty")
                {
                    radioButton.FontAttributes = style.FontAttributes;
                }
            }
        }

        /// <summary>
        /// Here, the Settings API is to update the radio group: one radio button for each item of the items source.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, StackLayout d)
        {
            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                d.SetDynamicResource(VisualElement.StyleProperty, this.GetType().Name);
            }

            // Each form gets its own group, so the radio buttons of another form are not unchecked.
            var groupName = c.FieldName + "_" + Guid.NewGuid();
            if (c is DataFormListItem dataListFormItem && dataListFormItem.ItemsSource is IEnumerable itemsSource)
            {
                foreach (var item in itemsSource)
                {
                    d.Children.Add(new RadioButton { Content = item?.ToString(), Value = item, GroupName = groupName });
                }
            }

            this.OnUpdateEditorReadyOnly(c);
            this.OnUpdateEditorTextStyle(c, d, "Empty");
            d.MinimumHeightRequest = DataFormViewHelper.GetEditorHeight(c);
            DataFormViewHelper.SetSemanticProperties(d, c, "");
        }

        /// <summary>
        /// Here, the events are wired for the radio buttons.
        /// </summary>
        /// <param name="c">DataFormView.</param>
        private void OnWireEvents(StackLayout c)
        {
            foreach (var radioButton in c.Children.OfType<RadioButton>())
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
