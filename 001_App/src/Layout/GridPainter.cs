/*
 * Draws an image element scaled to its source size, a thin grid of lines at fixed spacing, and a
 * staggered pattern of translucent text labels, all through a RendererBase. DrawGrid wraps its
 * single image draw in BeginFrame/EndFrame and binds the image's own transform group first.
 * DrawGridLines and DrawLabels both place their marks at fixed offsets from zero rather than from
 * the bounds' edges, so the pattern stays in the same place however the bounds move. Small helpers
 * cast the loosely typed object arguments to the renderer, image and resource types they need.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using App.Drawing2;
using App.Imaging;
using Drawing.Transforms;
using Geometry11;
using Geometry5;
using Pens2;
using Rendering3;
using Resources3;
using Text;
using Typography;
using Utilities;

namespace Layout
{
    internal abstract class GridPainter
    {
        internal static void DrawGrid(object renderer, object image, float opacity)
        {
            // An image that is null or has no content draws nothing, and BeginFrame is never
            // called for it.
            if (image == null || !((ImageElement)image).HasContent())
            {
                return;
            }

            RendererBase canvas = (RendererBase)renderer;
            double width = GetSize(image).Width;
            // The destination rectangle starts at the origin and takes the image's source size, so
            // the image is drawn at its natural size under whatever transform is bound next.
            DoubleRectangle bounds = new DoubleRectangle(0d, 0d, width, GetSize(image).Height);
            BeginDrawing(renderer);
            TransformStack transforms = (TransformStack)GetFirstChild(image);
            // The image's transform group is bound before DrawImage so that the image is drawn
            // with that transform applied.
            canvas.RebindHost(transforms);
            canvas.DrawImage((ImageBase)GetElementAt(image), bounds, opacity);
            EndDrawing(renderer);
        }

        internal static void DrawGridLines(object renderer, DoubleRectangle bounds, double spacing, Color color)
        {
            RendererBase canvas = (RendererBase)renderer;
            float left = (float)bounds.Left;
            float top = (float)bounds.GetTop();
            float right = (float)bounds.Right;
            float bottom = (float)bounds.GetBottom();
            // A single solid pen of width 0.2 is reused for every line.
            PenBase pen = canvas.ToPen(color, 0.2f, PenBase.DashStyle2.Solid);

            // Vertical lines sit on multiples of spacing counted from zero, not from bounds.Left.
            // For example, with left -25, right 70 and spacing 20, this loop draws at 0, 20, 40
            // and 60, and the next loop draws at -20. Spacing must be positive, because with zero
            // this counter never advances.
            for (double x = 0d; x <= right; x += spacing)
            {
                // Values below left are stepped over without being drawn, since the count always
                // starts at zero.
                if (x >= left)
                {
                    canvas.DrawLine3(new PointD(x, top), new PointD(x, bottom), pen);
                }
            }

            // This loop covers the negative side starting one step below zero, so the line at zero
            // is drawn only once.
            for (double x = -spacing; x >= left; x -= spacing)
            {
                if (x <= right)
                {
                    canvas.DrawLine3(new PointD(x, top), new PointD(x, bottom), pen);
                }
            }

            // Horizontal lines follow the same two-direction scheme as the vertical ones, anchored
            // at zero and clipped to top and bottom.
            for (double y = 0d; y <= bottom; y += spacing)
            {
                if (y >= top)
                {
                    canvas.DrawLine3(new PointD(left, y), new PointD(right, y), pen);
                }
            }

            for (double y = -spacing; y >= top; y -= spacing)
            {
                if (y <= bottom)
                {
                    canvas.DrawLine3(new PointD(left, y), new PointD(right, y), pen);
                }
            }
        }

        internal static void DrawLabels(object renderer, DoubleRectangle bounds)
        {
            RendererBase canvas = (RendererBase)renderer;
            // The label colour is a dark grey at alpha 128, so the grid underneath still shows
            // through.
            Color color = MakeColor(128, 16, 16, 16);
            float fontSize = 5f;
            // With a font size of 5, rows are 35 units apart and columns are 70 units apart.
            int rowStep = (int)(fontSize * 7f);
            int columnStep = 2 * rowStep;
            string text = (string)LookupString(16554);
            FontFormat font = (FontFormat)CreateNamedItem(renderer, LookupString(58466), fontSize, FontFormat.TextFlags.Bold);
            // The label is laid out once inside a 10000 by 10000 box and then drawn again at every
            // position.
            TextLayout2 layout = (TextLayout2)CreateAlignedLabel(renderer, text, font, 10000, 10000, HorizontalAlignment.Left, VerticalAlignment.Top);

            // Row limits use a step of twice the row spacing (70), and column limits use the
            // column spacing. Each upper limit is pushed out by one step, so labels that straddle
            // the bottom or right edge are still drawn.
            int firstRow = ComputeLowerBound(bounds.GetTop(), 2 * rowStep);
            int lastRow = ComputeUpperBound(bounds.GetBottom() + rowStep, 2 * rowStep);
            int firstColumn = ComputeLowerBound(bounds.Left, columnStep);
            int lastColumn = ComputeUpperBound(bounds.Right + columnStep, columnStep);

            int row = 1;
            for (int y = firstRow; y < lastRow; y += rowStep)
            {
                // Row numbering starts at 1. Alternate rows are shifted by half a column (35),
                // which gives the staggered layout.
                int x = HasOddCount(row) ? firstColumn : firstColumn + columnStep / 2;
                for (; x < lastColumn; x += columnStep)
                {
                    // Each label is centred on its grid point.
                    canvas.DrawTextLayout2(layout, new PointD(x, y), canvas.ToBrush(color), 0u, HorizontalAlignment.Center, VerticalAlignment.Center);
                }

                row++;
            }
        }

        static GridPainter()
        {
            // The string resources are initialized before any LookupString call can use them.
            ResourceStrings.Initialize();
        }

        internal static SizeF GetSize(object image)
        {
            return ((ImageElement)image).ReadSourceSize();
        }

        internal static void BeginDrawing(object renderer)
        {
            ((RendererBase)renderer).BeginFrame();
        }

        internal static object GetFirstChild(object image)
        {
            return ((ImageElement)image).GetTransformGroup();
        }

        internal static object GetElementAt(object image)
        {
            return ((ImageElement)image).GetSource();
        }

        internal static void EndDrawing(object renderer)
        {
            ((RendererBase)renderer).EndFrame();
        }

        internal static Color MakeColor(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(alpha, red, green, blue);
        }

        internal static object LookupString(int id)
        {
            return ResourceStrings.GetString(id);
        }

        internal static object CreateNamedItem(object renderer, object fontName, float size, FontFormat.TextFlags flags)
        {
            return ((RendererBase)renderer).ToFont((string)fontName, size, flags);
        }

        internal static object CreateAlignedLabel(object renderer, object text, object font, int maxWidth, int maxHeight, HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            return ((RendererBase)renderer).CreateLayout((string)text, (FontFormat)font, maxWidth, maxHeight, horizontal, vertical);
        }

        internal static int ComputeLowerBound(double value, int step)
        {
            return Utility.FloorToMultipleInt(value, step);
        }

        internal static int ComputeUpperBound(double value, int step)
        {
            return Utility.CeilingToMultipleInt(value, step);
        }

        internal static bool HasOddCount(int value)
        {
            return UtilityPrimitives.ExtensionMethods.ExtensionMethods.IsOdd(value);
        }
    }
}
