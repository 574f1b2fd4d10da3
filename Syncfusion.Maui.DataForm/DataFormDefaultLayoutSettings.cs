using Syncfusion.Maui.Core.Internals;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the settings for the default layout of data form items in a <see cref="SfDataForm"/>.
    /// </summary>
    /// <remarks>
    /// The <see cref="DataFormDefaultLayoutSettings"/> class defines the default layout settings for data form items in a <see cref="SfDataForm"/>.
    /// It inherits from <see cref="BindableObject"/> and includes properties to control the label and editor position and width.
    /// </remarks>
    public class DataFormDefaultLayoutSettings : BindableObject
    {
        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="LabelPosition"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="LabelPositionProperty"/> is a bindable property that is backed by the <see cref="LabelPosition"/> property.
        /// You can bind the <see cref="LabelPosition"/> property to a <see cref="DataFormLabelPosition"/> value to set the position of the labels in the data form.
        /// </remarks>
        [UnconditionalSuppressMessage("Trimming", "IL2062:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "<Pending>")]
        public static readonly BindableProperty LabelPositionProperty =
           BindableProperty.Create(nameof(LabelPosition), typeof(DataFormLabelPosition?), typeof(DataFormDefaultLayoutSettings), null, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="LabelWidth"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="LabelWidth"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="LabelWidthProperty"/> is a bindable property that is backed by the <see cref="LabelWidth"/> property.
        /// You can bind the <see cref="LabelWidth"/> property to a string value to set the width of the labels in the data form.
        /// </remarks>
        public static readonly BindableProperty LabelWidthProperty =
         BindableProperty.Create(nameof(LabelWidth), typeof(DataFormItemLength), typeof(DataFormDefaultLayoutSettings), DataFormViewHelper.GetDefaultLabelWidth(), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="EditorWidth"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="EditorWidth"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="EditorWidthProperty"/> is a bindable property that is backed by the <see cref="EditorWidth"/> property.
        /// You can bind the <see cref="EditorWidth"/> property to a string value to set the width of the editors in the data form.
        /// </remarks>
        public static readonly BindableProperty EditorWidthProperty =
         BindableProperty.Create(nameof(EditorWidth), typeof(DataFormItemLength), typeof(DataFormDefaultLayoutSettings), DataFormViewHelper.GetDefaultEditorWidth(), BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the position of the label in the data form.
        /// </summary>
        /// <value>
        /// The `LabelPosition` property represents the position of the label in the data form such as left, top, and right
        /// </value>
        /// <remarks>
        /// The `LabelPosition` property can be used to specify the position of the label in the data form.
        /// The default value is `null`.
        /// </remarks>
        public DataFormLabelPosition? LabelPosition
        {
            get { return (DataFormLabelPosition?)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the label in the data form.
        /// </summary>
        /// <value>
        /// The `LabelWidth` property represents the width of the label in the data form.
        /// The property accepts values such as  "20%", "30%", "100", etc. and the default value is 30%.
        /// </value>
        /// <remarks>
        /// The `LabelWidth` property can be used to specify the width of the label in the data form.
        /// </remarks>
        public DataFormItemLength LabelWidth
        {
            set { SetValue(LabelWidthProperty, value); }
            get { return (DataFormItemLength)GetValue(LabelWidthProperty); }
        }

        /// <summary>
        /// Gets or sets the width of the editor in the data form.
        /// </summary>
        /// <value>
        /// The `EditorWidth` property represents the width of the editor in the data form.
        /// The property accepts values such as  "80%", "50%" , "100" etc. and the default value is 70%.
        /// </value>
        /// <remarks>
        /// The `EditorWidth` property can be used to specify the width of the editor in the data form.
        /// </remarks>
        public DataFormItemLength EditorWidth
        {
            set { SetValue(EditorWidthProperty, value); }
            get { return (DataFormItemLength)GetValue(EditorWidthProperty); }
        }
    }
}
