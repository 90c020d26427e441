/*
 * Read-only wrapper around one image's DoubleSize, which RendererBase.GetImageSize returns as a
 * nullable value for an image id.
 */
using Geometry.Sizes;

namespace Imaging2
{
    public readonly struct ImageDimensions
    {
        private readonly DoubleSize imageSize;

        public ImageDimensions(in DoubleSize imageSize)
        {
            this.imageSize = imageSize;
        }

        public DoubleSize GetImageSize() => this.imageSize;
    }
}
