namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the theme resources of the <see cref="SfDataForm"/>: the stroke colors of the editors and the color of the labels.
    /// </summary>
    public class SfDataFormStyles : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SfDataFormStyles"/> class.
        /// </summary>
        public SfDataFormStyles()
        {
            this["SfDataFormNormalEditorStroke"] = Color.FromArgb("#49454F");
            this["SfDataFormDisabledEditorStroke"] = Color.FromArgb("#611C1B1F");
            this["SfDataFormFocusedEditorStroke"] = Color.FromArgb("#6750A4");
            this["SfDataFormNormalLabelTextColor"] = Color.FromArgb("#49454F");
        }
    }

    /// <summary>
    /// Represents the scroll view which hosts the layout of the <see cref="SfDataForm"/>.
    /// </summary>
    internal class ScrollViewExt : ScrollView
    {
        private double contentHeight;

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            if (this.Handler != null || this.Content == null)
            {
                return base.MeasureOverride(widthConstraint, heightConstraint);
            }

            // Without a platform scroll view the content is measured here, at its full height.
            this.contentHeight = this.Content.Measure(widthConstraint, double.PositiveInfinity).Height;
            return new Size(widthConstraint, Math.Min(this.contentHeight, heightConstraint));
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            var size = base.ArrangeOverride(bounds);
            if (this.Handler == null)
            {
                this.Content?.Arrange(new Rect(0, 0, bounds.Width, Math.Max(bounds.Height, this.contentHeight)));
            }

            return size;
        }
    }
}
