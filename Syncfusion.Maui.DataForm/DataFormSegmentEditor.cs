using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// This class is used to add default implementation for SegmentItem: the radio group laid out in a row, one segment for each item.
    /// </summary>
    internal class DataFormSegmentEditor : DataFormRadioGroupEditor
    {
        /// <summary>
        /// This class is used to add default implementation for SegmentItem.
        /// </summary>
        /// <param name="dataFormInfo">DataFormItem</param>
        internal DataFormSegmentEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView, a row of segments.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem dataFormItem)
        {
            var view = (StackLayout)base.OnCreateEditorView(dataFormItem);
            view.Orientation = StackOrientation.Horizontal;
            return view;
        }
    }
}
