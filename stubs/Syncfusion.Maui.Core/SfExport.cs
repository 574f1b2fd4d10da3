// Stand-in for Syncfusion.Maui.Core's image export (ImageFileFormat and the GetStreamAsync extension; package Syncfusion.Maui.Core,
// not served here). It draws what the view shows into a bitmap: its background colour, and for a GraphicsView (such as a drawing
// pad) whatever its Drawable draws: lines, shapes and paths are rasterized; text and images are not drawn. The bitmap is
// written as a PNG.

using System.IO.Compression;
using System.Numerics;

namespace Syncfusion.Maui.Core
{
    /// <summary>
    /// The image formats a view can be exported to.
    /// </summary>
    public enum ImageFileFormat
    {
        /// <summary>Portable Network Graphics.</summary>
        Png,
    }

    /// <summary>
    /// Exports views as images.
    /// </summary>
    public static class SfExport
    {
        /// <summary>
        /// Draws the view into an image of its size and returns the image's bytes.
        /// </summary>
        public static Task<Stream> GetStreamAsync(this View view, ImageFileFormat fileFormat)
        {
            int width = Size(view.Width, view.WidthRequest, 300), height = Size(view.Height, view.HeightRequest, 150);
            var canvas = new RasterCanvas(width, height);
            if (view.BackgroundColor != null)
            {
                canvas.FillColor = view.BackgroundColor;
                canvas.FillRectangle(0, 0, width, height);
            }

            if (view is GraphicsView graphicsView && graphicsView.Drawable != null)
            {
                canvas.ResetState();
                graphicsView.Drawable.Draw(canvas, new RectF(0, 0, width, height));
            }

            return Task.FromResult<Stream>(new MemoryStream(canvas.ToPng()));
        }

        private static int Size(double actual, double request, int fallback) =>
            (int)Math.Ceiling(actual > 0 ? actual : request > 0 ? request : fallback);
    }

    /// <summary>
    /// A canvas over an RGBA bitmap: strokes and fills paths (with the current transform and alpha); text and images are skipped.
    /// </summary>
    internal sealed class RasterCanvas : ICanvas
    {
        private readonly int width, height;
        private readonly byte[] pixels;
        private readonly Stack<State> saved = new();
        private State state = new();

        private sealed record State
        {
            public Color StrokeColor { get; set; } = Colors.Black;
            public Color FillColor { get; set; } = Colors.White;
            public float StrokeSize { get; set; } = 1;
            public float Alpha { get; set; } = 1;
            public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;
        }

        public RasterCanvas(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public float DisplayScale { get; set; } = 1;
        public float StrokeSize { set => state.StrokeSize = value; }
        public Color StrokeColor { set => state.StrokeColor = value ?? Colors.Transparent; }
        public Color FillColor { set => state.FillColor = value ?? Colors.Transparent; }
        public float Alpha { set => state.Alpha = value; }
        public float MiterLimit { set { } }
        /// <summary>
        /// The cap and join are ignored: Stroke always paints round ends and round joins, while a
        /// Microsoft.Maui.Graphics canvas uses the values set, by default butt caps and miter
        /// joins.
        /// </summary>
        public LineCap StrokeLineCap { set { } }
        public LineJoin StrokeLineJoin { set { } }
        /// <summary>
        /// Dash patterns and offsets are ignored, so a dashed stroke comes out solid, unlike a
        /// Microsoft.Maui.Graphics canvas, which draws the dashes.
        /// </summary>
        public float[] StrokeDashPattern { set { } }
        public float StrokeDashOffset { set { } }
        public Color FontColor { set { } }
        public IFont Font { set { } }
        public float FontSize { set { } }
        /// <summary>
        /// Antialiasing is never done whatever is set: each pixel is painted fully or not at all,
        /// judged at its centre, so edges are hard where a Microsoft.Maui.Graphics canvas smooths
        /// them by default.
        /// </summary>
        public bool Antialias { set { } }
        /// <summary>
        /// The blend mode is ignored and Blend always composites source-over, where a
        /// Microsoft.Maui.Graphics canvas honours the mode set.
        /// </summary>
        public BlendMode BlendMode { set { } }

        public void DrawLine(float x1, float y1, float x2, float y2) => Stroke(Device(new[] { new PointF(x1, y1), new PointF(x2, y2) }).ToArray());

        public void DrawPath(PathF path)
        {
            foreach (var figure in Figures(path))
            {
                Stroke(figure);
            }
        }

        /// <summary>
        /// The winding mode is ignored and Fill always uses the even-odd rule, so where figures
        /// drawn in the same direction overlap, the overlap stays unfilled, unlike a
        /// Microsoft.Maui.Graphics canvas, which with NonZero fills it.
        /// </summary>
        public void FillPath(PathF path, WindingMode windingMode) => Fill(Figures(path));

        public void DrawRectangle(float x, float y, float width, float height) => DrawPath(Shape(p => p.AppendRectangle(x, y, width, height)));
        public void DrawRoundedRectangle(float x, float y, float width, float height, float cornerRadius) => DrawPath(Shape(p => p.AppendRoundedRectangle(x, y, width, height, cornerRadius)));
        public void DrawEllipse(float x, float y, float width, float height) => DrawPath(Shape(p => p.AppendEllipse(x, y, width, height)));
        public void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise, bool closed) => DrawPath(Arc(x, y, width, height, startAngle, endAngle, clockwise, closed));
        public void FillRectangle(float x, float y, float width, float height) => FillPath(Shape(p => p.AppendRectangle(x, y, width, height)), WindingMode.NonZero);
        public void FillRoundedRectangle(float x, float y, float width, float height, float cornerRadius) => FillPath(Shape(p => p.AppendRoundedRectangle(x, y, width, height, cornerRadius)), WindingMode.NonZero);
        public void FillEllipse(float x, float y, float width, float height) => FillPath(Shape(p => p.AppendEllipse(x, y, width, height)), WindingMode.NonZero);
        public void FillArc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise) => FillPath(Arc(x, y, width, height, startAngle, endAngle, clockwise, true), WindingMode.NonZero);

        public void Translate(float tx, float ty) => state.Transform = Matrix3x2.CreateTranslation(tx, ty) * state.Transform;
        public void Scale(float sx, float sy) => state.Transform = Matrix3x2.CreateScale(sx, sy) * state.Transform;
        public void Rotate(float degrees) => Rotate(degrees, 0, 0);
        public void Rotate(float degrees, float x, float y) => state.Transform = Matrix3x2.CreateRotation(degrees * MathF.PI / 180, new Vector2(x, y)) * state.Transform;
        public void ConcatenateTransform(Matrix3x2 transform) => state.Transform = transform * state.Transform;
        public void SaveState() => saved.Push(state with { });
        public bool RestoreState()
        {
            if (saved.Count == 0)
            {
                return false;
            }

            state = saved.Pop();
            return true;
        }

        public void ResetState() => state = new State();

        // Not drawn: text, images, clipping, shadows and gradient paints.
        public void DrawString(string value, float x, float y, HorizontalAlignment horizontalAlignment) { }
        public void DrawString(string value, float x, float y, float width, float height, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, TextFlow textFlow = TextFlow.ClipBounds, float lineSpacingAdjustment = 0) { }
        public void DrawText(Microsoft.Maui.Graphics.Text.IAttributedText value, float x, float y, float width, float height) { }
        public void DrawImage(Microsoft.Maui.Graphics.IImage image, float x, float y, float width, float height) { }
        public void SubtractFromClip(float x, float y, float width, float height) { }
        public void ClipPath(PathF path, WindingMode windingMode = WindingMode.NonZero) { }
        public void ClipRectangle(float x, float y, float width, float height) { }
        public void SetShadow(SizeF offset, float blur, Color color) { }
        public void SetFillPaint(Paint paint, RectF rectangle) => FillColor = paint is SolidPaint solid ? solid.Color : paint?.BackgroundColor!;
        /// <summary>
        /// Any string measures zero by zero here, where a Microsoft.Maui.Graphics canvas returns
        /// its size in the given font, so a drawable that positions things by measured text lays
        /// them out as if every string were empty.
        /// </summary>
        public SizeF GetStringSize(string value, IFont font, float fontSize) => SizeF.Zero;
        public SizeF GetStringSize(string value, IFont font, float fontSize, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment) => SizeF.Zero;

        /// <summary>Writes the bitmap as a PNG (8-bit RGBA, no filtering).</summary>
        public byte[] ToPng()
        {
            using var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            using (var data = new MemoryStream())
            {
                using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
                {
                    for (int y = 0; y < height; y++)
                    {
                        zlib.WriteByte(0);
                        zlib.Write(pixels, y * width * 4, width * 4);
                    }
                }

                WriteChunk(png, "IDAT", data.ToArray());
            }

            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static PathF Shape(Action<PathF> append)
        {
            var path = new PathF();
            append(path);
            return path;
        }

        private static PathF Arc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise, bool closed)
        {
            var path = new PathF();
            path.AddArc(x, y, x + width, y + height, startAngle, endAngle, clockwise);
            if (closed)
            {
                path.Close();
            }

            return path;
        }

        // The path flattened into figures of device points; a closed figure repeats its first point at the end.
        private List<PointF[]> Figures(PathF path)
        {
            var figures = new List<PointF[]>();
            foreach (var sub in path.Separate())
            {
                var flat = sub.GetFlattenedPath(0.5f, false);
                var points = Device(flat.Points).ToList();
                if (sub.Closed && points.Count > 1)
                {
                    points.Add(points[0]);
                }

                figures.Add(points.ToArray());
            }

            return figures;
        }

        private IEnumerable<PointF> Device(IEnumerable<PointF> points) =>
            points.Select(p => Vector2.Transform(new Vector2(p.X, p.Y), state.Transform)).Select(v => new PointF(v.X, v.Y));

        // Strokes a polyline of device points with round ends and joins.
        private void Stroke(PointF[] points)
        {
            float scale = MathF.Sqrt(MathF.Abs(state.Transform.GetDeterminant()));
            float radius = Math.Max(0.5f, state.StrokeSize * scale / 2);
            for (int i = 0; i < points.Length; i++)
            {
                var a = points[i];
                var b = i + 1 < points.Length ? points[i + 1] : a;
                int x0 = (int)MathF.Floor(Math.Min(a.X, b.X) - radius), x1 = (int)MathF.Ceiling(Math.Max(a.X, b.X) + radius);
                int y0 = (int)MathF.Floor(Math.Min(a.Y, b.Y) - radius), y1 = (int)MathF.Ceiling(Math.Max(a.Y, b.Y) + radius);
                for (int y = Math.Max(0, y0); y <= Math.Min(height - 1, y1); y++)
                {
                    for (int x = Math.Max(0, x0); x <= Math.Min(width - 1, x1); x++)
                    {
                        if (Distance(new PointF(x + 0.5f, y + 0.5f), a, b) <= radius)
                        {
                            Blend(x, y, state.StrokeColor);
                        }
                    }
                }
            }
        }

        // Even-odd scanline fill of the figures.
        private void Fill(List<PointF[]> figures)
        {
            for (int y = 0; y < height; y++)
            {
                float sy = y + 0.5f;
                var crossings = new List<float>();
                foreach (var f in figures)
                {
                    for (int i = 0; i < f.Length; i++)
                    {
                        var a = f[i];
                        var b = f[(i + 1) % f.Length];
                        if ((a.Y <= sy) != (b.Y <= sy))
                        {
                            crossings.Add(a.X + ((sy - a.Y) / (b.Y - a.Y) * (b.X - a.X)));
                        }
                    }
                }

                crossings.Sort();
                for (int i = 0; i + 1 < crossings.Count; i += 2)
                {
                    for (int x = Math.Max(0, (int)MathF.Round(crossings[i])); x < Math.Min(width, (int)MathF.Round(crossings[i + 1])); x++)
                    {
                        Blend(x, y, state.FillColor);
                    }
                }
            }
        }

        private static float Distance(PointF p, PointF a, PointF b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y, lengthSquared = (dx * dx) + (dy * dy);
            float t = lengthSquared == 0 ? 0 : Math.Clamp((((p.X - a.X) * dx) + ((p.Y - a.Y) * dy)) / lengthSquared, 0, 1);
            return p.Distance(new PointF(a.X + (t * dx), a.Y + (t * dy)));
        }

        // Source-over blending of a colour onto the pixel.
        private void Blend(int x, int y, Color color)
        {
            int i = ((y * width) + x) * 4;
            float alpha = color.Alpha * state.Alpha, under = pixels[i + 3] / 255f * (1 - alpha), outAlpha = alpha + under;
            if (outAlpha <= 0)
            {
                return;
            }

            pixels[i] = (byte)Math.Round(((color.Red * 255 * alpha) + (pixels[i] * under)) / outAlpha);
            pixels[i + 1] = (byte)Math.Round(((color.Green * 255 * alpha) + (pixels[i + 1] * under)) / outAlpha);
            pixels[i + 2] = (byte)Math.Round(((color.Blue * 255 * alpha) + (pixels[i + 2] * under)) / outAlpha);
            pixels[i + 3] = (byte)Math.Round(outAlpha * 255);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(buffer.AsSpan(offset), value);
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var bytes = new byte[12 + data.Length];
            WriteInt(bytes, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
            data.CopyTo(bytes, 8);
            WriteInt(bytes, 8 + data.Length, (int)Crc32(bytes.AsSpan(4, 4 + data.Length)));
            png.Write(bytes);
        }

        private static uint Crc32(ReadOnlySpan<byte> data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }

            return ~crc;
        }
    }
}
