using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// This class is used to add default implementation for SegmentItem: the radio group laid out in a row, one segment for each item.
    /// </summary>
    internal class DataFormSegementEditor : DataFormRadioGroupEditor
    {
        /// <summary>
        /// This class is used to add default implementation for SegmentItem.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        internal DataFormSegementEditor(IDataFormItemInfo c) : base(c)
        {
        }

        /// <summary>
        /// This is method where implement to create DataFormView, a row of segments.
        /// </summary>
        /// <param name="c">DataFormItem</param>
        /// <returns>DataFormView.</returns>
        internal override View OnCreateEditorView(DataFormItem c)
        {
            var view = (StackLayout)base.OnCreateEditorView(c);
            view.Orientation = StackOrientation.Horizontal;
            return view;
        }
    }
}
