/*
 * Immutable width and height pair; ScaledHeight passes the stored height through
 * AngleMath.RadiansToDegrees.
 */
using Geometry4;
namespace Geometry.Measures
{
    public readonly struct SizeD
    {
        private readonly double height;

        private readonly double width;

        /// <summary>
        /// First argument becomes the width, second the height.
        /// </summary>
        public SizeD(double start, double end)
        {
            this.width = start;
            this.height = end;
        }

        public double Height() => this.height;

        public double ScaledHeight() => AngleMath.RadiansToDegrees(this.height);

        public double Width() => this.width;
    }
}
