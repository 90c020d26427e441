/*
 * Extension methods that return the centre point of integer and float rectangles.
 */
using System.Drawing;

namespace App.Geometry.Extensions
{
    public static class RectangleExtensions
    {
        public static Point CenterOf(this System.Drawing.Rectangle a)
        {
            // Integer division truncates, so X 0 with Width 5 gives a centre X of 2.
            return new Point(a.X + (a.Width / 2), a.Y + (a.Height / 2));
        }

        public static PointF CenterOfF(this RectangleF a)
        {
            return new PointF(a.X + (a.Width / 2), a.Y + (a.Height / 2));
        }
    }
}
