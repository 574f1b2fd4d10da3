using System.Linq;
using System.ComponentModel.DataAnnotations;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents a base class that is used to initialize the value for the DataFormItem. 
    /// </summary>
    public abstract class DataFormItemManager
    {
        /// <summary>
        /// Gets the value from the DataFormItem. 
        /// </summary>
        /// <param name="dataFormItem">DataFormItem from which the value to be obtained.</param>
        /// <returns>The value of the DataFormItem.</returns>
        public virtual object GetValue(DataFormItem dataFormItem)
        {
            return dataFormItem.DataObject!.GetPropertyValue(dataFormItem.Name!);
        }

        /// <summary>
        /// Sets the value to the DataFormItem.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem to which the value has to be set.</param>
        /// <param name="value">The value to be set.</param>
        public virtual void SetValue(DataFormItem dataFormItem, object value)
        {
            dataFormItem.DataObject!.SetPropertyValue(dataFormItem.Name!, value);
        }

        /// <summary>
        /// Initializes the DataEditor associated with this DataFormItem.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem whose DataEditor to be initialized.</param>
        /// <param name="edit">The editor view to be initialized.</param>
        public virtual void InitializeDataEditor(DataFormItem dataFormItem, View edit)
        {

        }

        /// <summary>
        /// Initializes the DataLabel associated with this DataFormItem. 
        /// </summary>
        /// <param name="dataFormItem">DataFormItem whose DataLabel to be initialized.</param>
        /// <param name="label">The label to be initialized.</param>
        public virtual void InitializeDataLabel(DataFormItem dataFormItem, Label label)
        {

        }
    }
}
