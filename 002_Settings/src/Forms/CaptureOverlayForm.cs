/*
 * Shows a half-transparent overlay over one monitor, lets the user drag out a rectangle with the
 * mouse, and copies that part of the screen to the clipboard as a bitmap before exiting the
 * application. The mouse handlers keep the drag start, the drag end and the current cursor
 * position in fields. Each mouse move repaints the form, drawing either a crosshair or the growing
 * selection. Releasing the button turns the selection into desktop coordinates, hides the overlay,
 * grabs the pixels and sets the clipboard. Escape clears the clipboard and exits without
 * capturing.
 */
namespace Forms
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using App.Logging;
    using Metadata;

    public class CaptureOverlayForm : Form
    {
        /// <summary>
        /// Fixed in the constructor; on release, its Bounds origin is added to client coordinates
        /// to reach desktop coordinates.
        /// </summary>
        private readonly Screen targetScreen;
        /// <summary>
        /// Latest mouse point in client coordinates; paint uses it as the crosshair centre or as
        /// the moving corner of the selection.
        /// </summary>
        private Point cursorPosition;
        /// <summary>
        /// Set when a button is pressed; while it has a value, paint draws a selection rectangle
        /// instead of the crosshair.
        /// </summary>
        private Point? selectionStart;
        /// <summary>
        /// Set only on button release, and only when a press was recorded first; SelectionBounds
        /// needs both ends.
        /// </summary>
        private Point? selectionEnd;
        private Bitmap capturedImage;

        /// <summary>
        /// Runs once, before the type is first used, so ResourceStrings.aqq is called before any
        /// handler below logs.
        /// </summary>
        static CaptureOverlayForm()
        {
            ResourceStrings.aqq();
        }

        /// <summary>
        /// Covers the screen at that index of Screen.AllScreens; an index outside the list (the
        /// launcher passes -1 for a number past the last screen) gives the primary screen.
        /// </summary>
        public CaptureOverlayForm(int screenIndex)
        {
            InitializeComponent();
            targetScreen = screenIndex >= 0 && screenIndex < Screen.AllScreens.Length ? Screen.AllScreens[screenIndex] : Screen.PrimaryScreen;
            // Borderless over the whole screen, so client coordinates are offsets from the
            // screen's origin; half opaque, so the screen shows through the tint.
            FormBorderStyle = FormBorderStyle.None;
            Bounds = targetScreen.Bounds;
            Opacity = 0.5;
        }

        /// <summary>
        /// StartPosition is Manual, so the Bounds assigned afterwards in the constructor decides
        /// placement, and that assignment also replaces the ClientSize set here. Every mouse, key,
        /// paint, move and resize handler of the form is wired up here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1067, 554);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmScreenCaptureOpacityWindow";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "screenCaptureOpacityWindow";
            this.Load += new System.EventHandler(this.frmScreenCaptureOpacityWindow_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmScreenCaptureOpacityWindow_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmScreenCaptureOpacityWindow_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmScreenCaptureOpacityWindow_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmScreenCaptureOpacityWindow_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmMonitor_MouseUp);
            this.Move += new System.EventHandler(this.frmScreenCaptureOpacityWindow_Move);
            this.Resize += new System.EventHandler(this.frmScreenCaptureOpacityWindow_Resize);
            this.ResumeLayout(false);
        }

        private void frmScreenCaptureOpacityWindow_Load(object sender, EventArgs e)
        {
            Log.LogEntry(ResourceStrings.aqv(0), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(186), 46);

            Log.LogEntry(string.Format(ResourceStrings.aqv(258), this.Bounds), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(186), 47);

            Log.LogEntry(string.Format("Setting screen capture opacity to {0}", this.DesktopBounds), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(186), 48);

            Log.LogEntry(string.Format(ResourceStrings.aqv(340), this.Location), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(186), 49);

            Log.LogEntry(string.Format(ResourceStrings.aqv(368), this.Size), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(186), 50);

            // Gives the crosshair a position for the first paint, before any mouse move arrives.
            cursorPosition = new Point(10, 40);
            // Double buffering keeps the full clear and redraw done on each Invalidate from
            // flickering.
            this.DoubleBuffered = true;
        }

        private void frmScreenCaptureOpacityWindow_Move(object sender, EventArgs e)
        {
            Log.LogEntry(ResourceStrings.aqv(398), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(412), 59);

            Log.LogEntry(string.Format(ResourceStrings.aqv(258), Bounds), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(412), 60);

            Log.LogEntry(string.Format("Setting screen capture opacity to {0}", DesktopBounds), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(412), 61);

            Log.LogEntry(string.Format(ResourceStrings.aqv(340), Location), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(412), 62);

            Log.LogEntry(string.Format(ResourceStrings.aqv(368), Size), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(412), 63);
        }

        private void frmScreenCaptureOpacityWindow_MouseMove(object sender, MouseEventArgs e)
        {
            Log.LogEntry(string.Format(ResourceStrings.aqv(484), e.Location), ViewOptions.GetLayout(), Log.LogLevel.Verbose, ResourceStrings.aqv(14), ResourceStrings.aqv(528), 123);

            Log.LogEntry(string.Format(ResourceStrings.aqv(610), PointToScreen(e.Location)), ViewOptions.GetLayout(), Log.LogLevel.Verbose, ResourceStrings.aqv(14), ResourceStrings.aqv(528), 124);

            // Storing the point and invalidating the whole form makes the next paint redraw the
            // crosshair or the selection at the new position.
            cursorPosition = e.Location;
            Invalidate();
        }

        private void frmScreenCaptureOpacityWindow_MouseDown(object sender, MouseEventArgs e)
        {
            // A new press starts a fresh drag and drops any earlier end point.
            selectionStart = e.Location;
            selectionEnd = null;
        }

        /// <summary>
        /// Returns null until both a press and a release have been recorded; otherwise it returns
        /// the rectangle spanning them, whichever direction the drag went.
        /// </summary>
        public Rectangle? SelectionBounds()
        {
            if (!selectionStart.HasValue || !selectionEnd.HasValue) return null;
            return GetNormalizedRectangle(selectionStart.Value, selectionEnd.Value);
        }

        private void frmScreenCaptureOpacityWindow_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            // The whole surface is cleared on each paint; with Opacity at 0.5 the green shows as a
            // tint over the screen.
            g.Clear(Color.LightGreen);

            using (var borderPen = new Pen(Color.Green, 2))
            {
                if (selectionStart.HasValue) {
                    // The rectangle follows the live cursor rather than selectionEnd, so it grows
                    // and shrinks while the user drags.
                    var r = GetNormalizedRectangle(selectionStart.Value, cursorPosition);

                    g.FillRectangle(Brushes.Green, r);
                    g.DrawRectangle(borderPen, r);
                }
                else
                {
                    // With no drag in progress, a vertical and a horizontal line through the
                    // cursor span the clip rectangle and form a crosshair.
                    g.DrawLine(borderPen, new PointF(cursorPosition.X, e.ClipRectangle.Bottom), new PointF(cursorPosition.X, e.ClipRectangle.Top));
                    g.DrawLine(borderPen, new PointF(e.ClipRectangle.Left, cursorPosition.Y), new PointF(e.ClipRectangle.Right, cursorPosition.Y));
                }
            }
        }

        private void frmMonitor_MouseUp(object sender, MouseEventArgs e)
        {
            if (selectionStart.HasValue)
            {
                selectionEnd = e.Location;
            }

            // A release with no press gives null, which GetValueOrDefault turns into an empty
            // rectangle. A click without movement gives zero size. In both cases the check below
            // resets the state and keeps the overlay open.
            var selectedScreenBounds = SelectionBounds().GetValueOrDefault();

            if (selectedScreenBounds.Width == 0 ||
                selectedScreenBounds.Height == 0)
            {
                selectionStart = null;
                selectionEnd = null;
                return;
            }

            var monitorCoordinates = targetScreen.Bounds;

            // Client coordinates are offsets from the screen's origin, so adding that origin gives
            // desktop coordinates. For a screen at X 1920, a selection at (100, 50) becomes (2020,
            // 50), with its size unchanged.
            var adjustedSelectedBounds = new Rectangle(
                monitorCoordinates.X + selectedScreenBounds.X,
                monitorCoordinates.Y + selectedScreenBounds.Y,
                selectedScreenBounds.Width,
                selectedScreenBounds.Height);

            Log.LogEntry(string.Format("Adjusted monitor offset values are positive = {0}", selectedScreenBounds), ViewOptions.GetLayout(), Log.LogLevel.Information, ResourceStrings.aqv(14), ResourceStrings.aqv(680), 152);

            // The overlay is hidden while copying so its tint is not part of the captured pixels.
            Visible = false;

            var image = CaptureScreenRegion(adjustedSelectedBounds);

            Visible = true;

            try
            {
                // If the clipboard cannot be set, the ExternalException's error code is shown; the
                // application exits either way.
                System.Windows.Forms.Clipboard.SetImage(image);
            }
            catch (System.Runtime.InteropServices.ExternalException externalException)
            {
                System.Windows.Forms.MessageBox.Show("Failed to copy image to clipboard! " + $"Error code: {externalException.ErrorCode}", "Failure", System.Windows.Forms.MessageBoxButtons.OK);
            }

            System.Windows.Forms.Application.Exit();
        }

        private void frmScreenCaptureOpacityWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                selectionStart = null;
                selectionEnd = null;
                // Escape leaves the clipboard empty rather than keeping its previous contents.
                System.Windows.Forms.Clipboard.Clear();
                System.Windows.Forms.Application.Exit();
            }
        }

        private Bitmap CaptureScreenRegion(Rectangle region)
        {
            // The bitmap matches the selection size; CopyFromScreen reads from the region's
            // desktop origin and writes at (0, 0) of the bitmap.
            var bitmap = new Bitmap(region.Width, region.Height, PixelFormat.Format32bppArgb);
            var g = Graphics.FromImage(bitmap);
            g.CopyFromScreen(region.X, region.Y, 0, 0, region.Size, CopyPixelOperation.SourceCopy);
            return bitmap;
        }

        /// <summary>
        /// Orders the corners so width and height are never negative. For example, (10, 20) and (5,
        /// 30) give X 5, Y 20, width 5 and height 10.
        /// </summary>
        private Rectangle GetNormalizedRectangle(Point first, Point second)
        {
            var rectX = Math.Min(first.X, second.X);
            var rectY = Math.Min(first.Y, second.Y);
            var right = Math.Max(first.X, second.X);
            var bottom = Math.Max(first.Y, second.Y);

            return Rectangle.FromLTRB(rectX, rectY, right, bottom);
        }

        private void frmScreenCaptureOpacityWindow_Resize(object sender, EventArgs e)
        {
            // Repaints the whole surface so the crosshair lines reach the new edges.
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && capturedImage != null) {
                capturedImage.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
