/*
 * Tests whether a point lies inside or on a circle, comparing squared distances so no square root
 * is needed.
 */
using Geometry5;

namespace Proximity
{
    public abstract class RadiusTest
    {
        public static bool IsWithinRadius(in PointD ptCenter, double radius, in PointD ptToTest)
        {
            double dx = ptToTest.X - ptCenter.X;
            double dy = ptToTest.Y - ptCenter.Y;
            double distanceSquared = dx * dx + dy * dy;
            return radius * radius >= distanceSquared;
        }
    }
}
