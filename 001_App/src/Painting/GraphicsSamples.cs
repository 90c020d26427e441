/*
 * Sample drawing routines that show how transforms and text are handled. One routine works
 * directly on a System.Drawing Graphics, and the others work through RendererBase and
 * TransformStack. Each routine draws the same 100 by 100 square or a short resource string under a
 * different transform, with a different colour for each so the results can be told apart. Thin
 * helpers cast object arguments and return stock pens, colours, fonts and resource strings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Drawing.Transforms;
using Drawing.Transforms.Operations;
using Drawing.Transforms.Rotation;
using Drawing.Transforms.Scaling;
using Drawing.Transforms.Translation;
using Geometry.Vectors;
using Geometry11;
using Geometry4;
using Geometry5;
using Pens2;
using Rendering3;
using Resources3;
using Typography;

namespace Painting
{
    internal abstract class GraphicsSamples
    {
        internal static void DrawTransformedRects(object graphics)
        {
            DrawOutline(graphics, GetOrangePen(), 0, 0, 100, 100);
            // The matrix holds only a translation of (50, 25). Assigning it replaces the Graphics
            // transform outright instead of combining with it.
            Matrix translation = new Matrix(1f, 0f, 0f, 1f, 50f, 25f);
            ApplyTransform(graphics, translation);
            DrawOutline(graphics, GetGreenPen(), 0, 0, 100, 100);
            // With Prepend, the 30-degree rotation is applied to points before the existing
            // translation. The blue square therefore turns about the translated origin (50, 25),
            // not about the device origin.
            RotateCanvas(graphics, 30f, MatrixOrder.Prepend);
            DrawOutline(graphics, GetDeepSkyBluePen(), 0, 0, 100, 100);
        }

        internal static void DrawColoredShapes(object renderer)
        {
            RendererBase canvas = (RendererBase)renderer;
            DoubleRectangle square = new DoubleRectangle(0d, 0d, 100d, 100d);

            // This orange square is drawn before any TransformStack is bound.
            canvas.DrawRectangle2(square, canvas.ToPen(Color.Orange, 1f, PenBase.DashStyle2.Solid));

            TransformStack first = new TransformStack();
            // A fresh stack is built for each step, and each stack is passed to BindHost before
            // the squares that follow it are drawn.
            AddItem(first, new TranslationOperation(new Vector2D(150d, 50d)));
            RenderPanel(renderer, first);
            canvas.DrawRectangle2(square, canvas.ToPen(Color.Green, 1f, PenBase.DashStyle2.Solid));
            canvas.DrawRectangle2(square, canvas.ToPen(Color.Orange, 1f, PenBase.DashStyle2.Solid));

            TransformStack second = new TransformStack();
            // The scale of 1.25 by 1.5 turns the 100-unit square into a 125 by 150 shape, together
            // with the (300, 50) translation on the same stack.
            second.Append(new ScaleOperation(new Vector2D(1.25, 1.5)));
            second.Append(new TranslationOperation(new Vector2D(300d, 50d)));
            RenderPanel(renderer, second);
            canvas.DrawRectangle2(square, canvas.ToPen(GetBlueColor(), 1f, PenBase.DashStyle2.Solid));
            canvas.DrawRectangle2(square, canvas.ToPen(GetOrangeColor(), 1f, PenBase.DashStyle2.Solid));

            TransformStack third = new TransformStack();
            // 30 degrees is converted to radians, about 0.5236. The pivot (50, 50) is the square's
            // centre, so the square turns in place before the same (150, 50) offset as the first
            // stack.
            third.Append(new RotationOperation(ScaleValue(30d), new PointD(50d, 50d)));
            third.Append(new TranslationOperation(new Vector2D(150d, 50d)));
            RenderPanel(renderer, third);
            canvas.DrawRectangle2(square, canvas.ToPen(Color.Green, 1f, PenBase.DashStyle2.Solid));
        }

        internal static void DrawCaptionedText(object renderer)
        {
            RendererBase canvas = (RendererBase)renderer;
            DoubleRectangle box = new DoubleRectangle(0d, 0d, 50d, 50d);
            // The 50 by 50 box is filled first so that the green text drawn over it stays visible.
            canvas.FillRectangleColour(box, GetLightGrayColor());
            object text = ResolveString(82534);
            object font = CreateTextItem(renderer, ResolveString(65538), 5f, FontFormat.TextFlags.None);
            // The text is anchored to the bottom-left corner of the box.
            canvas.DrawText((string)text, (FontFormat)font, box, canvas.ToBrush(GetGreenColor()), HorizontalAlignment.Left, VerticalAlignment.Bottom);
        }

        internal static void DrawRotatedTexts(object renderer)
        {
            RendererBase canvas = (RendererBase)renderer;
            FontFormat font = (FontFormat)CreateTextItem(renderer, ResolveString(65538), 10f, FontFormat.TextFlags.None);
            PointD origin = new PointD(10d, 10d);
            // Both strings are centred on the same origin (10, 10), so the unrotated one and the
            // rotated one overlap at that point.
            canvas.LayoutText((string)ResolveString(82634), font, origin, canvas.ToBrush(GetRedColor()), 0u, HorizontalAlignment.Center, VerticalAlignment.Center);
            // The angle is given in radians: Math.PI / 4 is 45 degrees.
            canvas.DrawTextRotated((string)ResolveString(82656), font, origin, canvas.ToBrush(Color.Red), Math.PI / 4, HorizontalAlignment.Center, VerticalAlignment.Center, null);
        }

        static GraphicsSamples()
        {
            // The string resources are initialized before ResolveString can be called.
            InitializeResources();
        }

        internal static object GetOrangePen()
        {
            return System.Drawing.Pens.Orange;
        }

        internal static void DrawOutline(object graphics, object pen, int x, int y, int width, int height)
        {
            ((Graphics)graphics).DrawRectangle((Pen)pen, x, y, width, height);
        }

        internal static void ApplyTransform(object graphics, object matrix)
        {
            ((Graphics)graphics).Transform = (Matrix)matrix;
        }

        internal static object GetGreenPen()
        {
            return System.Drawing.Pens.Green;
        }

        internal static void RotateCanvas(object graphics, float angle, MatrixOrder order)
        {
            ((Graphics)graphics).RotateTransform(angle, order);
        }

        internal static object GetDeepSkyBluePen()
        {
            return System.Drawing.Pens.DeepSkyBlue;
        }

        internal static void AddItem(object stack, object operation)
        {
            ((TransformStack)stack).Append((TransformOperation)operation);
        }

        internal static void RenderPanel(object renderer, object stack)
        {
            ((RendererBase)renderer).BindHost((TransformStack)stack);
        }

        internal static Color GetBlueColor()
        {
            return Color.Blue;
        }

        internal static Color GetOrangeColor()
        {
            return Color.Orange;
        }

        internal static double ScaleValue(double degrees)
        {
            // Angles for RotationOperation are passed in radians, so degree values go through this
            // conversion.
            return AngleMath.DegreesToRadians(degrees);
        }

        internal static Color GetLightGrayColor()
        {
            return Color.LightGray;
        }

        internal static object ResolveString(int id)
        {
            return ResourceStrings.GetString(id);
        }

        internal static object CreateTextItem(object renderer, object fontName, float size, FontFormat.TextFlags flags)
        {
            return ((RendererBase)renderer).ToFont((string)fontName, size, flags);
        }

        internal static Color GetGreenColor()
        {
            return Color.Green;
        }

        internal static Color GetRedColor()
        {
            return Color.Red;
        }

        internal static void InitializeResources()
        {
            ResourceStrings.Initialize();
        }
    }
}
