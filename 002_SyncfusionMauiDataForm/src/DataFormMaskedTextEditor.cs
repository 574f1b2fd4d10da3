using System.ComponentModel.DataAnnotations;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the editor of a masked text item: an entry whose keyboard suits the data type of the text.
    /// </summary>
    internal class DataFormMaskedTextEditor : DataFormTextEditor
    {
        /// <summary>
        /// This class is used to add default implementation for MaskedTextItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormMaskedTextEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <inheritdoc/>
        internal override void OnInitializeView(DataFormItem c, Entry d)
        {
            base.OnInitializeView(c, d);
            if (c is DataFormTextEditorItem dataTextFormItem && dataTextFormItem.Keyboard == Keyboard.Default)
            {
                // Unless one is set, the keyboard suits the data type the text is masked for.
                var dataType = c.PropertyInfo?.GetCustomAttributes(typeof(DataTypeAttribute), true).OfType<DataTypeAttribute>().FirstOrDefault()?.DataType;
                d.Keyboard = dataType == DataType.PhoneNumber ? Keyboard.Telephone : dataType is DataType.CreditCard or DataType.Currency ? Keyboard.Numeric : Keyboard.Default;
            }
        }
    }
}
