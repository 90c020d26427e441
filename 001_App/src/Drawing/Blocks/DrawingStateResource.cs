/*
 * Holds a DrawingStateBlock for a resource built on a TransformStack, stored as object and cast
 * back whenever it is requested.
 */
using SharpDX.Direct2D1;
using Drawing.Transforms;
using App.Resources2;

namespace Drawing.Blocks
{
	public class DrawingStateResource : ResourceBase
	{
		private readonly object drawingState;

		public DrawingStateBlock GetDrawingState()
		{
			return (DrawingStateBlock)drawingState;
		}

		public DrawingStateResource(TransformStack a, DrawingStateBlock b)
			: base(a)
		{
			drawingState = b;
		}
	}
}
