using Geometry.Vectors;
using Geometry5;

namespace Services
{
    /// <summary>
    /// Grab offset of a drag: the vector from the mouse point to the grabbed item's position, so
    /// that mouse point plus offset keeps the item where it was relative to the pointer.
    /// </summary>
    public class DescriptorService
    {
        private readonly Vector2D descriptor;

        public DescriptorService(in PointD mousePoint, in PointD itemPosition)
        {
            descriptor = itemPosition - mousePoint;
        }

        public Vector2D Descriptor()
        {
            return descriptor;
        }
    }
}
