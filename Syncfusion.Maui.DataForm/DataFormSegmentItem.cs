using System.IO;
using System.Linq;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents a segment item in the <see cref="SfDataForm"/>.
    /// </summary>
    /// <remarks>
    /// Use this item to present a segmented selection control inside a data form. The class inherits
    /// from <see cref="DataFormListItem"/> and initializes the editor type to <see cref="DataFormEditorType.Segment"/>.
    /// The <see cref="VisibleCount"/> property controls how many segments are displayed at once.
    /// </remarks>
    public class DataFormSegmentItem : DataFormListItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormSegmentItem"/> class.
        /// </summary>
        /// <remarks>
        /// Theme resource initialization, default editor type, and default editor height are configured for segment layout.
        /// </remarks>
        public DataFormSegmentItem()
        {
            ThemeElement.InitializeThemeResources(this, "SfDataFormTheme");
            EditorType = DataFormEditorType.Segment;
            EditorHeight = 46;
        }

        /// <summary>
        /// Gets or sets the number of segments that are visible simultaneously.
        /// </summary>
        /// <value>
        /// The number of visible segments. The default value is <c>-1</c>.
        /// </value>
        public int VisibleCount
        {
            get { return (int)GetValue(VisibleCountProperty); }
            set { SetValue(VisibleCountProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="VisibleCount"/> bindable property.
        /// </summary>
        public static readonly BindableProperty VisibleCountProperty =
            BindableProperty.Create(nameof(VisibleCount), typeof(int), typeof(DataFormSegmentItem), -1, BindingMode.TwoWay);
    }
}
