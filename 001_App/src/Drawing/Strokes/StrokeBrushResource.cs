/*
 * Creates the Direct2D objects a pen needs: a solid colour brush for the pen colour on the
 * context's render target and, for Dash and DashDot only, a stroke style from the Direct2D
 * factory. Callers read both through the getters, and for any other dash style GetStrokeStyle
 * returns null. Dispose releases whichever of the two exists.
 */
using SharpDX.Direct2D1;
using Direct2DRendering;
using Pens2;

namespace Drawing.Strokes
{
	public class StrokeBrushResource : PenBase
	{
		/// <summary>
		/// Both are created once in the constructor and live until Dispose.
		/// </summary>
		private readonly object solidBrush;

		private readonly object strokeStyle;

		/// <summary>
		/// Solid pens get no stroke style; dashed pens get one with PenBase.DashPattern or the
		/// built-in dash-dot.
		/// </summary>
		public StrokeBrushResource(Direct2DGraphicsContext context, System.Drawing.Color penColour, float width, DashStyle2 dashStyle)
			: base(in penColour, width, dashStyle)
		{
			solidBrush = new SolidColorBrush((RenderTarget)ExtractRenderTarget(context), App.Rendering2.DrawingExtensions.ToRawColor4(in penColour));
			if (dashStyle == DashStyle2.Dash)
			{
				// Custom dashes take their dash and gap lengths from PenBase.DashPattern; Direct2D
				// measures them in multiples of the stroke width.
				strokeStyle = new StrokeStyle((Factory)ExtractD2DTarget(context), new StrokeStyleProperties { DashStyle = SharpDX.Direct2D1.DashStyle.Custom }, DashPattern);
			}
			else if (dashStyle == DashStyle2.DashDot)
			{
				// DashDot uses Direct2D's predefined pattern, so no dash array is passed.
				strokeStyle = new StrokeStyle((Factory)ExtractD2DTarget(context), new StrokeStyleProperties { DashStyle = SharpDX.Direct2D1.DashStyle.DashDot });
			}
		}

		public SolidColorBrush GetSolidBrush()
		{
			return (SolidColorBrush)solidBrush;
		}

		/// <summary>
		/// Returns null when the pen was created with a style other than Dash or DashDot.
		/// </summary>
		public StrokeStyle GetStrokeStyle()
		{
			return (StrokeStyle)strokeStyle;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				object obj = solidBrush;
				if (obj != null)
				{
					DisposeObject(obj);
				}
				object obj2 = strokeStyle;
				if (obj2 != null)
				{
					((SharpDX.DisposeBase)obj2).Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal static object ExtractRenderTarget(object a)
		{
			return ((Direct2DGraphicsContext)a).RenderTarget();
		}

		/// <summary>
		/// Returns the context's Direct2D factory, which the StrokeStyle constructor requires.
		/// </summary>
		internal static object ExtractD2DTarget(object a)
		{
			return ((Direct2DGraphicsContext)a).Direct2DFactory();
		}

		internal static void DisposeObject(object obj)
		{
			((SharpDX.DisposeBase)obj).Dispose();
		}
	}
}
