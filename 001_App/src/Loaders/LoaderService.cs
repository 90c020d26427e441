using Geometry.Vectors;
using Geometry5;

namespace Loaders
{
    /// <summary>
    /// Which handle of the calibration line was grabbed, and the grab offset from the mouse point
    /// to that handle.
    /// </summary>
    public class LoaderService
    {
        /// <summary>
        /// The segment editor names its hits Start, End and Whole; the gesture and the cursor
        /// rules name the same handles Position, FirstPoint, SecondPoint and ScaleHandle.
        /// </summary>
        public enum PageLoader
        {
            None,
            Start,
            End,
            Whole,
            Position = Whole,
            FirstPoint = Start,
            SecondPoint = End,
            ScaleHandle = Whole
        }

        private readonly PageLoader loader;
        private readonly Vector2D descriptor;

        public LoaderService(PageLoader loader, in PointD mousePoint, PointD handlePoint)
        {
            this.loader = loader;
            descriptor = handlePoint - mousePoint;
        }

        public PageLoader Loader()
        {
            return loader;
        }

        public Vector2D Descriptor()
        {
            return descriptor;
        }
    }
}
