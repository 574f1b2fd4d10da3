// Stand-in for CommunityToolkit.Maui's DrawingView and IDrawingLine (package CommunityToolkit.Maui, not served here).
// A pad the user draws on with a finger: each touch (start, drags, end) becomes a line of points, drawn by its Drawable.

using System.Collections.ObjectModel;

namespace CommunityToolkit.Maui.Core
{
    /// <summary>
    /// A line drawn on a <see cref="CommunityToolkit.Maui.Views.DrawingView"/>.
    /// </summary>
    public interface IDrawingLine
    {
        /// <summary>Gets the points of the line, in the order they were drawn.</summary>
        ObservableCollection<PointF> Points { get; }

        /// <summary>Gets or sets the colour of the line.</summary>
        Color LineColor { get; set; }

        /// <summary>Gets or sets the width of the line.</summary>
        float LineWidth { get; set; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    using CommunityToolkit.Maui.Core;

    /// <summary>
    /// A line drawn on a <see cref="DrawingView"/>.
    /// </summary>
    public class DrawingLine : IDrawingLine
    {
        /// <inheritdoc/>
        public ObservableCollection<PointF> Points { get; } = new();

        /// <inheritdoc/>
        public Color LineColor { get; set; } = Colors.Black;

        /// <inheritdoc/>
        public float LineWidth { get; set; } = 5;
    }

    /// <summary>
    /// A view the user draws lines on. Touches come as the GraphicsView interactions a platform raises
    /// (IGraphicsView.StartInteraction, DragInteraction, EndInteraction).
    /// </summary>
    public class DrawingView : GraphicsView
    {
        /// <summary>Identifies the <see cref="LineColor"/> bindable property.</summary>
        public static readonly BindableProperty LineColorProperty = BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(DrawingView), Colors.Black);

        /// <summary>Identifies the <see cref="LineWidth"/> bindable property.</summary>
        public static readonly BindableProperty LineWidthProperty = BindableProperty.Create(nameof(LineWidth), typeof(float), typeof(DrawingView), 5f);

        /// <summary>Identifies the <see cref="IsMultiLineModeEnabled"/> bindable property.</summary>
        public static readonly BindableProperty IsMultiLineModeEnabledProperty = BindableProperty.Create(nameof(IsMultiLineModeEnabled), typeof(bool), typeof(DrawingView), false);

        private DrawingLine? currentLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingView"/> class.
        /// </summary>
        public DrawingView()
        {
            Drawable = new LinesDrawable(this);
            Lines.CollectionChanged += (s, e) => Invalidate();
            StartInteraction += (s, e) => OnStart(e.Touches);
            DragInteraction += (s, e) => OnDrag(e.Touches);
            EndInteraction += (s, e) => OnEnd(e.Touches);
            CancelInteraction += (s, e) => currentLine = null;
        }

        /// <summary>Gets or sets the colour of new lines.</summary>
        public Color LineColor { get => (Color)GetValue(LineColorProperty); set => SetValue(LineColorProperty, value); }

        /// <summary>Gets or sets the width of new lines.</summary>
        public float LineWidth { get => (float)GetValue(LineWidthProperty); set => SetValue(LineWidthProperty, value); }

        /// <summary>Gets or sets a value indicating whether lines are kept; otherwise a new line replaces the last one.</summary>
        public bool IsMultiLineModeEnabled { get => (bool)GetValue(IsMultiLineModeEnabledProperty); set => SetValue(IsMultiLineModeEnabledProperty, value); }

        /// <summary>Gets the lines drawn so far.</summary>
        public ObservableCollection<IDrawingLine> Lines { get; } = new();

        /// <summary>Removes every line.</summary>
        public void Clear() => Lines.Clear();

        private void OnStart(PointF[] touches)
        {
            if (!IsEnabled || touches.Length == 0)
            {
                return;
            }

            currentLine = new DrawingLine { LineColor = LineColor, LineWidth = LineWidth };
            currentLine.Points.Add(touches[0]);
            Invalidate();
        }

        private void OnDrag(PointF[] touches)
        {
            if (currentLine != null && touches.Length > 0)
            {
                currentLine.Points.Add(touches[0]);
                Invalidate();
            }
        }

        private void OnEnd(PointF[] touches)
        {
            if (currentLine == null)
            {
                return;
            }

            if (touches.Length > 0 && touches[0] != currentLine.Points[^1])
            {
                currentLine.Points.Add(touches[0]);
            }

            if (!IsMultiLineModeEnabled)
            {
                Lines.Clear();
            }

            Lines.Add(currentLine);
            currentLine = null;
        }

        private sealed class LinesDrawable(DrawingView view) : IDrawable
        {
            public void Draw(ICanvas canvas, RectF dirtyRect)
            {
                canvas.StrokeLineCap = LineCap.Round;
                canvas.StrokeLineJoin = LineJoin.Round;
                foreach (var line in view.currentLine == null ? view.Lines : view.Lines.Append(view.currentLine))
                {
                    canvas.StrokeColor = line.LineColor;
                    canvas.StrokeSize = line.LineWidth;
                    var points = line.Points;
                    if (points.Count == 1)
                    {
                        canvas.DrawLine(points[0], points[0]);
                        continue;
                    }

                    var path = new PathF();
                    for (int i = 0; i < points.Count; i++)
                    {
                        if (i == 0)
                        {
                            path.MoveTo(points[i]);
                        }
                        else
                        {
                            path.LineTo(points[i]);
                        }
                    }

                    canvas.DrawPath(path);
                }
            }
        }
    }
}
