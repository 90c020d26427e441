/*
 * Pairs a GDI+ GraphicsState with the TransformStack passed to its ResourceBase base, so it can
 * sit in a stack of resources and be read back with GetGraphicsState.
 */
using System.Drawing.Drawing2D;
using App.Resources2;
using Drawing.Transforms;

namespace State
{
    public class SavedGraphicsState : ResourceBase
    {
        private readonly GraphicsState graphicsState;

        public SavedGraphicsState(TransformStack host, GraphicsState graphicsState)
          : base(host)
        {
            this.graphicsState = graphicsState;
        }

        public GraphicsState GetGraphicsState() => this.graphicsState;
    }
}
