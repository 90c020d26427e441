/*
 * Rotation operation on an image element that can also carry a DescriptorService. That object is
 * built from a mouse point and the image polygon's first vertex.
 */
using App.Drawing2;
using App.RotationTargets;
using Geometry5;
using Geometry6;
using Selection;
using Services;

namespace App.Editor.SelectionTools
{
    public class SelectionTool : TargetedRotateOperation<ImageElement>
    {
        /// <summary>
        /// Stays null when the one-argument constructor is used.
        /// </summary>
        private readonly DescriptorService selection;

        public SelectionTool(ImageElement image) : base(image, SelectionSet.HitKind.None, null)
        {
        }

        public SelectionTool(ImageElement image, in PointD mousePoint) : base(image, SelectionSet.HitKind.None, null)
        {
            // The cast needs the image geometry to be a Polygon, and vertex 0 is the reference
            // paired with the mouse point.
            PointD firstVertex = ((Polygon)image.GetGeometry()).GetVertex(0);
            selection = new DescriptorService(in mousePoint, in firstVertex);
        }

        public DescriptorService Selection => selection;
    }
}
