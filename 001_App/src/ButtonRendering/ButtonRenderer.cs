/*
 * Draws a small rounded button onto a window's device context, placed by a distance from a
 * caller-supplied right edge. The constructor fixes the geometry, colours and image list, while
 * the mutable ButtonStates flags change through the Set methods and are read again on every
 * DrawButton call. Each paint obtains a device context for the handle, clips to the button
 * rectangle, fills and outlines a rounded path with a vertical gradient, centres an image from the
 * list, and adds a focus rectangle when the selected flag is set. The shading helpers scale colour
 * channels by a percentage and throw outside 0 to 100.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MdiPinning;
using UtilityPrimitives.ExtensionMethods;

namespace ButtonRendering
{
    /// <summary>
    /// Each state is its own bit, so several can be set at once, for example Hovered | Pressed = 3.
    /// </summary>
    [Flags]
    public enum ButtonStates
    {
        None = 0,
        Hovered = 1,
        Pressed = 2,
        Selected = 4,
        Focused = 8
    }

    /// <summary>
    /// Each corner is its own bit and `all` is 15, so any mix of rounded and square corners can be
    /// described.
    /// </summary>
    [Flags]
    public enum RoundedCorners
    {
        none = 0,
        topLeft = 1,
        topRight = 2,
        bottomRight = 4,
        bottomLeft = 8,
        all = topLeft | topRight | bottomRight | bottomLeft
    }

    public partial class ButtonRenderer
    {
        /// <summary>
        /// Stored as object but cast to Control in DrawImage, so the form passed in must be a
        /// Control for drawing the image.
        /// </summary>
        private readonly object form;

        /// <summary>
        /// Starts as None. Only the Set methods change it, and the drawing code reads it on each
        /// paint.
        /// </summary>
        private ButtonStates states;

        private readonly Size size;

        /// <summary>
        /// Fixed Y of the button's top edge; only the X position follows the right edge given to
        /// each draw call.
        /// </summary>
        private readonly int top;

        /// <summary>
        /// Distance back from the right edge to the button's left edge, so the button stays
        /// anchored on the right as that edge moves.
        /// </summary>
        private readonly int rightOffset;

        /// <summary>
        /// Also passed to CreateRoundedPath as the corner radius.
        /// </summary>
        private readonly int borderWidth;

        private readonly RoundedCorners corners;

        private readonly Color faceColor;

        private readonly Color pressedColor;

        private readonly Color selectedColor;

        private readonly Color borderColor;

        /// <summary>
        /// Held as object and cast to ImageList wherever it is used.
        /// </summary>
        private readonly object imageList;

        /// <summary>
        /// -1 means no image; DrawImage skips any index outside the list's range.
        /// </summary>
        private int imageIndex;

        public Size Size => size;

        public ButtonRenderer(PinnableMdiForm form, Size size, int rightOffset, int top, ImageList imageList)
        {
            this.form = form;
            this.size = size;
            this.rightOffset = rightOffset;
            this.top = top;
            corners = RoundedCorners.all;
            borderWidth = 3;
            faceColor = SystemColors.ButtonFace;
            pressedColor = ProfessionalColors.ButtonPressedGradientMiddle;
            selectedColor = ProfessionalColors.ButtonSelectedGradientMiddle;
            borderColor = SystemColors.ButtonFace;
            this.imageList = imageList;
            imageIndex = -1;
        }

        public RoundedCorners GetCorners()
        {
            return corners;
        }

        public int GetBorderWidth()
        {
            return borderWidth;
        }

        public Color GetFaceColor()
        {
            return faceColor;
        }

        public Color GetPressedColor()
        {
            return pressedColor;
        }

        public Color GetSelectedColor()
        {
            return selectedColor;
        }

        public Color GetBorderColor()
        {
            return borderColor;
        }

        public int GetImageIndex()
        {
            return imageIndex;
        }

        public void SetImageIndex(int index)
        {
            imageIndex = index;
        }

        public bool IsHovered()
        {
            return states.IsFlagSet(ButtonStates.Hovered);
        }

        public void SetHovered(bool value)
        {
            // Each setter replaces the whole flag set with the result of SetFlags for its single
            // flag, leaving the other flags to that call.
            states = states.SetFlags(ButtonStates.Hovered, value);
        }

        public bool IsPressed()
        {
            return states.IsFlagSet(ButtonStates.Pressed);
        }

        public void SetPressed(bool value)
        {
            states = states.SetFlags(ButtonStates.Pressed, value);
        }

        public bool IsSelected()
        {
            return states.IsFlagSet(ButtonStates.Selected);
        }

        public void SetSelected(bool value)
        {
            states = states.SetFlags(ButtonStates.Selected, value);
        }

        public bool IsFocused()
        {
            return states.IsFlagSet(ButtonStates.Focused);
        }

        public void SetFocused(bool value)
        {
            states = states.SetFlags(ButtonStates.Focused, value);
        }

        public void DrawButton(IntPtr handle, int right)
        {
            // When this returns a zero pointer, nothing is drawn and the release call below is not
            // made.
            IntPtr intPtr = oq.NativeMethods.wru(handle);
            if (intPtr == IntPtr.Zero)
            {
                return;
            }
            Graphics graphics = Graphics.FromHdc(intPtr);
            try
            {
                Rectangle rectangle = GetButtonRectangle(right);
                // Clipping keeps the anti-aliased outline and the focus rectangle from spilling
                // outside the button's bounds.
                graphics.SetClip(rectangle);
                // Order matters: the face goes first, the image over it, and the focus rectangle
                // last, so each later layer stays visible.
                nnq(graphics, rectangle);
                DrawImage(graphics, rectangle);
                if (IsSelected())
                {
                    DrawFocus(graphics, rectangle);
                }
            }
            finally
            {
                graphics?.Dispose();
            }
            // Runs only after drawing ends normally and the Graphics has been disposed, handing
            // the context back together with the handle it came from.
            oq.NativeMethods.wrv(handle, intPtr);
        }

        public Rectangle GetButtonRectangle(int right)
        {
            // Example: right 500, rightOffset 30, top 4 and size 24x22 give a rectangle at (470,
            // 4), 24 wide and 22 high.
            return new Rectangle(new Point(right - rightOffset, top), size);
        }

        /// <summary>
        /// Paints the rounded face: the pressed colour while pressed, the selected colour while
        /// hovered, else the face colour, shaded from light at the top to dark at the bottom.
        /// </summary>
        private void nnq(Graphics graphics, Rectangle buttonRectangle)
        {
            Color color = IsPressed() ? GetPressedColor() : IsHovered() ? GetSelectedColor() : GetFaceColor();
            // The outline matches the border colour at rest and is darkened 30% while hovered or
            // pressed, so the edge shows only on interaction.
            Color edge = IsPressed() || IsHovered() ? DarkenColor(GetBorderColor(), 30) : GetBorderColor();
            using (GraphicsPath path = CreateRoundedPath(buttonRectangle, GetBorderWidth(), GetCorners()))
            using (Brush brush = new LinearGradientBrush(buttonRectangle, LightenColor(color, 20), DarkenColor(color, 10), LinearGradientMode.Vertical))
            using (Pen pen = new Pen(edge))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillPath(brush, path);
                graphics.DrawPath(pen, path);
            }
        }

        private void DrawImage(Graphics graphics, in Rectangle buttonRectangle)
        {
            // An index of -1 or one past the end draws nothing instead of throwing.
            if (imageIndex < 0 || imageIndex >= ((ImageList)imageList).Images.Count)
            {
                return;
            }
            Image image = ((ImageList)imageList).Images[imageIndex];
            Rectangle rectangle = buttonRectangle;
            // Shrinking by one pixel on each side keeps the image off the outline. Example: 24x22
            // becomes 22x20 starting one pixel in.
            rectangle.Inflate(-1, -1);
            // Integer centring: a 16x16 image in that 22x20 area lands at left+1+3 and top+1+2, so
            // at offset (4, 3) from the button.
            Point point = new Point(rectangle.Left + (rectangle.Width - image.Width) / 2, rectangle.Top + (rectangle.Height - image.Height) / 2);
            Control control = (Control)form;
            // A disabled form gets a greyed copy drawn against its back colour instead of the
            // normal image.
            if (control.Enabled)
            {
                ((ImageList)imageList).Draw(graphics, point, imageIndex);
            }
            else
            {
                ControlPaint.DrawImageDisabled(graphics, image, point.X, point.Y, control.BackColor);
            }
        }

        private void DrawFocus(Graphics graphics, in Rectangle buttonRectangle)
        {
            Rectangle rect = buttonRectangle;
            ControlPaint.DrawFocusRectangle(graphics, rect, GetFaceColor(), GetFaceColor());
        }

        private static Color DarkenColor(Color color, int percent)
        {
            if (percent < 0)
            {
                throw new ArgumentOutOfRangeException(Resources3.ResourceStrings.xhw(117282));
            }
            // Subtracts the given share of each channel, so the result never drops below zero.
            // Example: R 100 at 30% gives 100 - 30 = 70. Alpha is kept.
            if (percent <= 100)
            {
                byte alpha = color.A;
                int red = color.R - (int)(color.R / 100f * percent);
                int green = color.G - (int)(color.G / 100f * percent);
                int blue = color.B - (int)(color.B / 100f * percent);
                return Color.FromArgb(alpha, red, green, blue);
            }
            throw new ArgumentOutOfRangeException(Resources3.ResourceStrings.xhw(117282));
        }

        private static Color LightenColor(Color color, int percent)
        {
            if (percent < 0)
            {
                throw new ArgumentOutOfRangeException(Resources3.ResourceStrings.xhw(117282));
            }
            if (percent <= 100)
            {
                byte alpha = color.A;
                // Adds the given share of each channel's distance to 255, so the result never
                // passes 255. Example: R 155 at 20% gives 155 + 20 = 175.
                int red = color.R + (int)((255f - color.R) / 100f * percent);
                int green = color.G + (int)((255f - color.G) / 100f * percent);
                int blue = color.B + (int)((255f - color.B) / 100f * percent);
                return Color.FromArgb(alpha, red, green, blue);
            }
            throw new ArgumentOutOfRangeException(Resources3.ResourceStrings.xhw(117282));
        }

        private static GraphicsPath CreateRoundedPath(Rectangle rect, int radius, RoundedCorners corners)
        {
            // Right and Bottom sit one past the last pixel, so shrinking by one keeps the outline
            // drawn by DrawPath inside the rectangle.
            rect.Width -= 1;
            rect.Height -= 1;
            // The radius is capped at the shrunk width and height; if the result is zero or less,
            // a plain rectangle is returned.
            if (radius > rect.Width)
            {
                radius = rect.Width;
            }
            if (radius > rect.Height)
            {
                radius = rect.Height;
            }
            GraphicsPath graphicsPath = new GraphicsPath();
            if (radius <= 0)
            {
                graphicsPath.AddRectangle(rect);
                graphicsPath.CloseFigure();
                return graphicsPath;
            }
            if ((corners & RoundedCorners.topLeft) == RoundedCorners.topLeft)
            {
                // Each arc sits in a radius-by-radius square in its corner. The four corners are
                // added clockwise from top-left, and GDI+ joins each segment to the next with a
                // straight edge.
                graphicsPath.AddArc(rect.Left, rect.Top, radius, radius, 180f, 90f);
            }
            else
            {
                // A zero-length line at a square corner gives the figure a point exactly at that
                // corner, so the edges meet at a right angle.
                graphicsPath.AddLine(rect.Left, rect.Top, rect.Left, rect.Top);
            }
            if ((corners & RoundedCorners.topRight) == RoundedCorners.topRight)
            {
                graphicsPath.AddArc(rect.Right - radius, rect.Top, radius, radius, 270f, 90f);
            }
            else
            {
                graphicsPath.AddLine(rect.Right, rect.Top, rect.Right, rect.Top);
            }
            if ((corners & RoundedCorners.bottomRight) == RoundedCorners.bottomRight)
            {
                graphicsPath.AddArc(rect.Right - radius, rect.Bottom - radius, radius, radius, 0f, 90f);
            }
            else
            {
                graphicsPath.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);
            }
            if ((corners & RoundedCorners.bottomLeft) == RoundedCorners.bottomLeft)
            {
                graphicsPath.AddArc(rect.Left, rect.Bottom - radius, radius, radius, 90f, 90f);
            }
            else
            {
                graphicsPath.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Bottom);
            }
            // Closing the figure adds the last left edge back to the start, so FillPath and
            // DrawPath see one closed shape.
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
    }
}
