using System.ComponentModel;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Provides data for the <see cref="SfDataForm.GenerateDataFormItem"/> event.
    /// </summary>
    /// <remarks>
    /// The <see cref="GenerateDataFormItemEventArgs"/> class contains information about the data form item that is being generated.
    /// Use this event argument to create and configure custom data form items in the <see cref="SfDataForm"/> control.
    /// </remarks>
    public class GenerateDataFormItemEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the data form group item.
        /// </summary>
        /// <value>
        /// Specifies a <see cref="DataFormGroupItem"/>.
        /// </value>
        /// <remarks>
        /// The <see cref="DataFormGroupItem"/> property provides access to the data form group item that is being generated.
        /// You can use this property to customize the data form group item in the <see cref="SfDataForm"/> control.
        /// </remarks>
        public DataFormGroupItem? DataFormGroupItem { get; internal set; }

        /// <summary>
        /// Gets the data form item.
        /// </summary>
        /// <value>
        /// The data form item.
        /// </value>
        public DataFormItem? DataFormItem { get; internal set; }

    }
}
