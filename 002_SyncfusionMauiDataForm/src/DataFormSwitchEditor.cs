using System;
using Microsoft.Maui.Controls;
using System.Globalization;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormSwitchEditor : DataFormEditor<Switch>
    {
        private DataFormItem? dataFormItem;

        /// <summary>
        /// This class is used to add default implementation for SwitchItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormSwitchEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override Switch OnCreateEditorView(DataFormItem c)
        {
            this.dataFormItem = c;
            return new Switch();
        }

        /// <summary>
        /// This is method to Initialize the view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView</param>
        internal override void OnInitializeView(DataFormItem c, Switch d)
        {
            this.OnUpdateEditorView(c, d);
            this.OnUpdateSettings(c, d);
            this.OnWireEvents(d);
            DataFormViewHelper.OnInitializeDataEditor(c, d);
        }

        /// <summary>
        /// This method is used to commit the value to the underlyinig data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        internal override void OnCommitValue(DataFormItem c, Switch d)
        {
            object? value;
            if (c.Converter != null && c.PropertyInfo != null)
            {
                value = c.Converter.ConvertBack(d.IsToggled, c.PropertyInfo.PropertyType, null, CultureInfo.CurrentUICulture);
            }
            else
            {
                value = d.IsToggled;
            }

            c.SetValue(value);
        }

        /// <summary>
        /// This method is used to validate the current value of a view.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <param name="d">DataFormView.</param>
        internal override bool OnValidateValue(DataFormItem c, Switch d)
        {
            return DataFormViewHelper.ValidateView(c, d.IsToggled, DataFormInfo);
        }

        /// <summary>
        /// This method is used for to get the updated value from editor view.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override object? OnGetEditorValue(DataFormItem c, Switch d)
        {
            return d.IsToggled;
        }

        /// <summary>
        /// This method is used to update the view based on underlying data model.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView</param>
        internal override void OnUpdateEditorView(DataFormItem c, Switch d)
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
        internal override void OnUpdateEditorView(DataFormItem c, Switch d, object? e)
        {
            d.IsToggled = e is bool isToggled ? isToggled : e is string text && bool.TryParse(text, out isToggled) && isToggled;
        }

        internal override void OnUpdateEditorReadyOnly(DataFormItem c)
        {
            if (c.DataFormEditorView != null)
            {
                c.DataFormEditorView.IsEnabled = !DataFormViewHelper.GetItemReadOnly(c);
            }
        }

        internal override void OnUpdateEditorTextStyle(DataFormItem c, Switch d, string? e)
        {
            // The switch shows no text, so there is no text style to apply.
        }

        /// <summary>
        /// Here, the Settings API is to update the Switch.
        /// </summary>
        /// <param name="c">DataFormItem.</param>
        /// <param name="d">DataFormView.</param>
        private void OnUpdateSettings(DataFormItem c, Switch d)
        {
            // Apply Theme for DataFormView.
            if (c.DataFormInfo != null && c.DataFormInfo.IsAppliedTheme)
            {
                d.SetDynamicResource(VisualElement.StyleProperty, nameof(DataFormSwitchEditor));
            }

            this.OnUpdateEditorReadyOnly(c);
            d.HeightRequest = DataFormViewHelper.GetEditorHeight(c);
            d.HorizontalOptions = LayoutOptions.Start;
            DataFormViewHelper.SetSemanticProperties(d, c, "");
        }

        /// <summary>
        /// Here, the events are wired for the Switch View.
        /// </summary>
        /// <param name="c">DataFormView.</param>
        private void OnWireEvents(Switch c)
        {
            c.Toggled += this.OnToggled;
        }

        /// <summary>
        /// Here, the OnToggled is used to call Validation and Commit, When the toggled event triggered.
        /// </summary>
        /// <param name="sender">Switch View.</param>
        /// <param name="e">ToggledEventArgs.</param>
        private void OnToggled(object? sender, ToggledEventArgs e)
        {
            if (sender is Switch toggleSwitch && dataFormItem != null)
            {
                if (DataFormInfo.ValidationMode != DataFormValidationMode.Manual)
                {
                    this.OnValidateValue(dataFormItem, toggleSwitch);
                }

                if (DataFormInfo.CommitMode != DataFormCommitMode.Manual)
                {
                    this.OnCommitValue(dataFormItem, toggleSwitch);
                }
            }
        }
    }
}
