/*
 * A status-strip label that paints itself: a 3D border on the sides chosen by BorderSides, then
 * its text.
 */
using System.Windows.Forms;

namespace StatusBar
{
    internal class BorderedStatusLabel : ToolStripStatusLabel
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            ControlPaint.DrawBorder3D(e.Graphics, ContentRectangle, BorderStyle, (Border3DSide)BorderSides);
            // Long text is shortened in the middle, keeping its end visible.
            TextFormatFlags flags = TextFormatFlags.PathEllipsis;
            TextRenderer.DrawText(e.Graphics, Text, Font, ContentRectangle, ForeColor, flags);
        }
    }
}
