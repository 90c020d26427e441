/*
 * Outlines a RectangleF by casting the first object to Graphics and the second to Pen, so any
 * other types throw InvalidCastException.
 */
using System.Drawing;

namespace Extensions
{
    public static class GraphicsExtensions
    {
        public static void DrawOutlineRectangle(this object graphics, object pen, RectangleF rect)
        {
            ((Graphics)graphics).DrawRectangle((Pen)pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

}
