// Stand-in for Syncfusion.Maui.Core's SfView, ContainerType and ViewPosition (package Syncfusion.Maui.Core, not served here).
// Only the members the DataForm library calls; it lays out its children itself, so it measures without a platform handler.

namespace Syncfusion.Maui.Core
{
    /// <summary>
    /// Base of a control that owns and lays out its own child views.
    /// </summary>
    public abstract class SfView : View, IVisualTreeElement
    {
        private readonly List<View> children = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="SfView"/> class.
        /// </summary>
        protected SfView()
        {
        }

        /// <summary>
        /// Gets the child views, in the order they were added.
        /// </summary>
        protected IList<View> Children => children;

        /// <summary>
        /// Adds a child view; it becomes a logical child, so it gets this view's BindingContext.
        /// </summary>
        protected void Add(View view)
        {
            children.Add(view);
            AddLogicalChild(view);
            InvalidateMeasure();
        }

        /// <summary>
        /// Removes a child view.
        /// </summary>
        protected void Remove(View view)
        {
            if (children.Remove(view))
            {
                RemoveLogicalChild(view);
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// Measures the content: by default each child, returning the largest size.
        /// </summary>
        protected virtual Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double width = 0, height = 0;
            foreach (var child in children)
            {
                var size = child.Measure(widthConstraint, heightConstraint);
                width = Math.Max(width, size.Width);
                height = Math.Max(height, size.Height);
            }

            return new Size(width, height);
        }

        /// <summary>
        /// Arranges the content: by default each child fills the bounds.
        /// </summary>
        protected virtual Size ArrangeContent(Rect bounds)
        {
            foreach (var child in children)
            {
                child.Arrange(new Rect(0, 0, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }

        /// <summary>
        /// Asks for the view to be drawn again. There is no drawing surface here, so the view is measured again.
        /// </summary>
        public void InvalidateDrawable()
        {
            InvalidateMeasure();
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            return MeasureContent(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            base.ArrangeOverride(bounds);
            ArrangeContent(bounds);
            return bounds.Size;
        }

        IReadOnlyList<IVisualTreeElement> IVisualTreeElement.GetVisualChildren() => children.ToList<IVisualTreeElement>();
    }

    /// <summary>
    /// How the container of an input layout is drawn.
    /// </summary>
    public enum ContainerType
    {
        /// <summary>No container.</summary>
        None,

        /// <summary>A filled container.</summary>
        Filled,

        /// <summary>An outlined container.</summary>
        Outlined,
    }

    /// <summary>
    /// Where a leading or trailing view sits relative to the container.
    /// </summary>
    public enum ViewPosition
    {
        /// <summary>Inside the container.</summary>
        Inside,

        /// <summary>Outside the container.</summary>
        Outside,
    }
}

namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>
    /// Where the up/down buttons of a numeric editor are placed.
    /// </summary>
    public enum NumericEditorUpDownPlacementMode
    {
        /// <summary>No up/down buttons.</summary>
        Hidden,

        /// <summary>Buttons on the right.</summary>
        Right,
    }
}
