/*
 * Wraps a System.Drawing bitmap as an image that the GDI renderer's device context tracks. The
 * bitmap is either the caller's own or a new blank one of the given size. Size, saving and
 * ToBitmap all work on that one bitmap, which this surface disposes.
 */
using System.Drawing;

namespace Imaging3
{
	public class BitmapSurface : App.Imaging.ImageBase
	{
		private readonly Bitmap bitmap;

		[System.Runtime.CompilerServices.SpecialName]
		public Bitmap Bitmap()
		{
			return bitmap;
		}

		public BitmapSurface(GdiRendering.GdiRenderer win, Bitmap bitmap, System.Nullable<Color> transparentColour = null)
		{
			this.bitmap = bitmap;
			// MakeTransparent changes the passed bitmap itself, so the caller's bitmap is altered
			// too.
			if (transparentColour.HasValue)
			{
				this.bitmap.MakeTransparent(transparentColour.Value);
			}
			win.GetDeviceContext().Track(this);
		}

		public BitmapSurface(GdiRendering.GdiRenderer win, Size size)
		{
			bitmap = new Bitmap(size.Width, size.Height);
			win.GetDeviceContext().Track(this);
		}

		public override SizeF Size => bitmap.Size;

		public override void Save3(string filepath, System.Drawing.Imaging.ImageFormat format)
		{
			bitmap.Save(filepath, format);
		}

		/// <summary>
		/// Returns the wrapped bitmap itself, which stays owned and disposed by this surface.
		/// </summary>
		public override Bitmap ToBitmap()
		{
			return bitmap;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				bitmap?.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
