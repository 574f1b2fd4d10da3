/*
 * Lays out one data form item as its label, an optional leading view, the editor, a one-unit
 * underline and a validation message, or else a group header that asks the data form to expand or
 * collapse the group when tapped. Callers add and remove the editor, the leading view and the
 * label through AddView, Remove, AddLabelView and RemoveLabelView. The layout then checks
 * Children.Contains to decide which parts take space. InvalidateDrawable copies the current texts
 * and styles from the item. MeasureContent and ArrangeContent both run LayoutChildren, so
 * measuring and arranging compute the same geometry.
 */
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the view of an item in the default layout (its label, editor and validation message),
    /// or the header of a group, which expands or collapses the group when tapped.
    /// </summary>
    internal class DataFormItemView : SfView, IDataFormItemView
    {
        /// <summary>
        /// Used by the header's tap handler, and for the LabelTextStyle fallback when it is an
        /// SfDataForm.
        /// </summary>
        private readonly IDataFormItemInfo dataFormInfo;

        private readonly Label label;

        /// <summary>
        /// Created only when a non-empty message first appears; after that it is kept and hidden
        /// rather than removed.
        /// </summary>
        private Label? validationLabel;

        /// <summary>
        /// Created by the first SetEditorBorderColor call; from then on the layout reserves one
        /// unit below the editor for it.
        /// </summary>
        private BoxView? editorBorder;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormItemView"/> class for an item.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="dataFormInfo">The data form.</param>
        internal DataFormItemView(DataFormItem dataFormItem, IDataFormItemInfo dataFormInfo)
        {
            this.DataFormItemBase = dataFormItem;
            this.dataFormInfo = dataFormInfo;
            this.label = new Label { Text = dataFormItem.LabelText, IsVisible = dataFormItem.ShowLabel };
            // The item gets the same Label instance, so code holding the item reaches this view's
            // label.
            dataFormItem.LabelView = this.label;
            DataFormItemHelper.UpdateDefaultLayoutLabelStyle(dataFormItem, this.label);
            this.Add(this.label);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormItemView"/> class for a group header.
        /// </summary>
        /// <param name="groupItem">The group item.</param>
        /// <param name="dataFormInfo">The data form.</param>
        internal DataFormItemView(DataFormGroupItem groupItem, IDataFormItemInfo dataFormInfo)
        {
            this.DataFormItemBase = groupItem;
            this.dataFormInfo = dataFormInfo;
            this.label = new Label { Text = groupItem.Name, FontAttributes = FontAttributes.Bold };
            this.Background = groupItem.HeaderBackground;
            var tapGesture = new TapGestureRecognizer();
            // The handler captures this group item, so each tap toggles that group only.
            tapGesture.Tapped += (sender, e) => this.dataFormInfo.ExpandCollapseGroup(groupItem);
            this.GestureRecognizers.Add(tapGesture);
            this.Add(this.label);
            // Runs the override below, which applies the header text style on top of the bold
            // name.
            this.InvalidateDrawable();
        }

        /// <inheritdoc/>
        public DataFormViewItem DataFormItemBase { get; }

        /// <summary>
        /// Adds the editor or the leading view.
        /// </summary>
        /// <param name="view">The view.</param>
        internal void AddView(View? view)
        {
            // The Contains check keeps a view from being added twice; null is ignored.
            if (view != null && !this.Children.Contains(view))
            {
                this.Add(view);
            }
        }

        /// <summary>
        /// Removes the editor or the leading view.
        /// </summary>
        /// <param name="view">The view.</param>
        internal new void Remove(View? view)
        {
            // Hides the base Remove so that a null view is skipped rather than passed on.
            if (view != null)
            {
                base.Remove(view);
            }
        }

        /// <summary>
        /// Shows the label again.
        /// </summary>
        internal void AddLabelView()
        {
            this.AddView(this.label);
        }

        /// <summary>
        /// Hides the label, for the leading view to take its place.
        /// </summary>
        internal void RemoveLabelView()
        {
            // LayoutChildren sees the label missing from Children and treats it as hidden, so only
            // the leading view fills the label area.
            this.Remove(this.label);
        }

        /// <summary>
        /// Shows the line below the editor in the color of its focus state.
        /// </summary>
        /// <param name="color">The color.</param>
        internal void SetEditorBorderColor(Color color)
        {
            if (this.editorBorder == null)
            {
                // One unit tall, matching the one-unit row that LayoutChildren reserves below the
                // editor.
                this.editorBorder = new BoxView { HeightRequest = 1 };
                this.Add(this.editorBorder);
            }

            this.editorBorder.Color = color;
        }

        /// <summary>
        /// Shows the current label, header and validation message of the item, and measures the view again.
        /// </summary>
        internal new void InvalidateDrawable()
        {
            if (this.DataFormItemBase is DataFormGroupItem groupItem)
            {
                this.label.Text = groupItem.Name;
                // The group's HeaderTextStyle wins; if it and the data form's LabelTextStyle are
                // both null, the label keeps its current colour and size.
                var style = groupItem.HeaderTextStyle ?? (this.dataFormInfo as SfDataForm)?.LabelTextStyle;
                if (style != null)
                {
                    this.label.TextColor = style.TextColor;
                    this.label.FontSize = style.FontSize;
                }
            }
            else if (this.DataFormItemBase is DataFormItem item)
            {
                this.label.Text = item.LabelText;
                this.label.IsVisible = item.ShowLabel;
                // A valid item shows ValidMessage only with ShowValidMessageLabel, an invalid one
                // shows ErrorMessage only with ShowErrorLabel; otherwise null, which hides the
                // label.
                string? message = item.IsValid ? (item.ShowValidMessageLabel ? item.ValidMessage : null) : (item.ShowErrorLabel ? item.ErrorMessage : null);
                if (!string.IsNullOrEmpty(message) && this.validationLabel == null)
                {
                    this.validationLabel = new Label();
                    this.Add(this.validationLabel);
                }

                if (this.validationLabel != null)
                {
                    var style = DataFormViewHelper.GetValidationLabelStyle(item);
                    this.validationLabel.Text = message;
                    // An empty message leaves the label in Children but invisible, so
                    // LayoutChildren gives it no space.
                    this.validationLabel.IsVisible = !string.IsNullOrEmpty(message);
                    this.validationLabel.TextColor = style.TextColor;
                    this.validationLabel.FontSize = style.FontSize;
                }
            }

            base.InvalidateDrawable();
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Passing false makes Place only measure the children, without arranging them.
            return this.LayoutChildren(new Rect(0, 0, widthConstraint, heightConstraint), false);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            return this.LayoutChildren(new Rect(0, 0, bounds.Width, bounds.Height), true);
        }

        private Size LayoutChildren(Rect bounds, bool arrange)
        {
            double width = double.IsFinite(bounds.Width) ? bounds.Width : 300;
            // Group headers are one full-width row, at least DefaultEditorHeight tall.
            if (this.DataFormItemBase is not DataFormItem item)
            {
                double headerHeight = Math.Max(this.label.Measure(width, double.PositiveInfinity).Height, DataFormViewHelper.DefaultEditorHeight);
                Place(this.label, new Rect(0, 0, width, headerHeight), arrange);
                return new Size(width, headerHeight);
            }

            var editor = item.DataFormEditorView;
            // A leading view counts only while it is a child, so a removed one takes no space.
            var leadingView = item.LeadingView != null && this.Children.Contains(item.LeadingView) ? item.LeadingView : null;
            bool showLabel = this.Children.Contains(this.label) && this.label.IsVisible;
            bool isTop = DataFormViewHelper.GetLabelPosition(item) == DataFormLabelPosition.Top;

            double labelColumn = 0;
            // The label column exists only for side-by-side layouts with a label or leading view;
            // otherwise it stays 0 and the editor starts at x = 0.
            if (!isTop && (showLabel || leadingView != null))
            {
                var (labelWidth, editorWidth) = DataFormViewHelper.GetLabelEditorWidth(item);
                // With stars 1 and 2 and width 300 the column is 300 × 1 / 3 = 100. A star label
                // with a fixed 200 editor gets 100, and a fixed 120 label gets 120. Max(…, 1)
                // keeps the divisor at least 1.
                labelColumn = labelWidth.IsStar && editorWidth.IsStar ? width * labelWidth.Value / Math.Max(labelWidth.Value + editorWidth.Value, 1)
                    : labelWidth.IsStar ? width - editorWidth.Value : labelWidth.Value;
                // A fixed label width of 400 in a 300-wide view is clamped to 300, and a negative
                // result to 0.
                labelColumn = Math.Clamp(labelColumn, 0, width);
            }

            double y = 0;
            double labelBottom = 0;
            double leadingWidth = 0;
            if (leadingView != null)
            {
                var leadingSize = leadingView.Measure(isTop ? width : labelColumn, double.PositiveInfinity);
                leadingWidth = Math.Min(leadingSize.Width, isTop ? width : labelColumn);
                // The leading view is at least DefaultLabelHeight tall, and this also starts the
                // label area's bottom edge.
                labelBottom = Math.Max(leadingSize.Height, DataFormViewHelper.DefaultLabelHeight);
                Place(leadingView, new Rect(0, 0, leadingWidth, labelBottom), arrange);
            }

            if (showLabel)
            {
                // The label fills what is left of its row or column after the leading view.
                double labelWidth = (isTop ? width : labelColumn) - leadingWidth;
                double labelHeight = Math.Max(this.label.Measure(labelWidth, double.PositiveInfinity).Height, DataFormViewHelper.DefaultLabelHeight);
                Place(this.label, new Rect(leadingWidth, 0, labelWidth, labelHeight), arrange);
                labelBottom = Math.Max(labelBottom, labelHeight);
                // On top, the editor starts below the taller of the label and the leading view;
                // beside it, the editor starts at y = 0.
                y = isTop ? labelBottom : 0;
            }

            double editorX = isTop ? 0 : labelColumn;
            double editorWidthValue = width - editorX;
            if (editor != null && this.Children.Contains(editor))
            {
                // The editor is at least item.EditorHeight tall when that is positive, else at
                // least DefaultEditorHeight.
                double editorHeight = Math.Max(editor.Measure(editorWidthValue, double.PositiveInfinity).Height, item.EditorHeight > 0 ? item.EditorHeight : DataFormViewHelper.DefaultEditorHeight);
                Place(editor, new Rect(editorX, y, editorWidthValue, editorHeight), arrange);
                y += editorHeight;
            }

            if (this.editorBorder != null)
            {
                Place(this.editorBorder, new Rect(editorX, y, editorWidthValue, 1), arrange);
                y += 1;
            }

            if (this.validationLabel != null && this.validationLabel.IsVisible)
            {
                double messageHeight = Math.Max(this.validationLabel.Measure(editorWidthValue, double.PositiveInfinity).Height, DataFormViewHelper.DefaultLabelHeight);
                Place(this.validationLabel, new Rect(editorX, y, editorWidthValue, messageHeight), arrange);
                y += messageHeight;
            }

            // In a side layout a label taller than the editor column sets the height.
            return new Size(width, Math.Max(y, labelBottom));
        }

        private static void Place(View view, Rect rect, bool arrange)
        {
            if (arrange)
            {
                view.Arrange(rect);
            }
            else
            {
                // The measure pass hands each child the size it would be arranged in.
                view.Measure(rect.Width, rect.Height);
            }
        }
    }
}
