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
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormMaskedTextEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <inheritdoc/>
        internal override void OnInitializeView(DataFormItem dataFormItem, Entry view)
        {
            base.OnInitializeView(dataFormItem, view);
            if (dataFormItem is DataFormTextEditorItem dataTextFormItem && dataTextFormItem.Keyboard == Keyboard.Default)
            {
                // Unless one is set, the keyboard suits the data type the text is masked for.
                var dataType = dataFormItem.PropertyInfo?.GetCustomAttributes(typeof(DataTypeAttribute), true).OfType<DataTypeAttribute>().FirstOrDefault()?.DataType;
                view.Keyboard = dataType == DataType.PhoneNumber ? Keyboard.Telephone : dataType is DataType.CreditCard or DataType.Currency ? Keyboard.Numeric : Keyboard.Default;
            }
        }
    }
}
