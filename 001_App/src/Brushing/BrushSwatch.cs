/*
 * Wraps a System.Drawing brush beside the colour that the base class receives. The brush is either
 * a solid fill of that colour or a texture tiled from a bitmap. It is created once in the
 * constructor, handed out through Brush(), and disposed with this object, so it stays owned here.
 */
using System.Drawing;

namespace Brushing
{
	public class BrushSwatch : Rendering2.ColourBrush
	{
		private readonly Brush brush;

		public BrushSwatch(Rendering3.RendererBase renderer, in Color brushColour)
			: base(renderer, in brushColour)
		{
			brush = new SolidBrush(brushColour);
		}

		/// <summary>
		/// Tiles the bitmap; the colour is kept as the brush's solid colour.
		/// </summary>
		public BrushSwatch(Rendering3.RendererBase renderer, Bitmap bitmap, in Color brushColour)
			: base(renderer, in brushColour)
		{
			brush = new TextureBrush(bitmap);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Brush Brush()
		{
			return brush;
		}

		/// <summary>
		/// Reports not opaque for both the solid and the texture variant, whatever the colour's
		/// alpha.
		/// </summary>
		public override bool IsOpaque()
		{
			return false;
		}

		/// <summary>
		/// A fixed 1 by 1 size, independent of any bitmap passed in.
		/// </summary>
		public override SizeF Size => new SizeF(1f, 1f);

		/// <summary>
		/// Transforms are ignored, so the wrapped brush's own transform is left unchanged.
		/// </summary>
		public override void ApplyTransform(in Geometry.Vectors.Vector2D scale, double rotation, in Geometry5.PointD centreOfRotation, in Geometry.Vectors.Vector2D translation)
		{
		}

		public override void ResetState()
		{
		}

		protected override void Dispose(bool disposing)
		{
			// The brush is released only on an explicit dispose; the finalizer path leaves it
			// alone.
			if (disposing)
			{
				brush?.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
