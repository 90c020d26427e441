using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace App.Imaging
{
	/// <summary>
	/// Base for images that can report a size, save and convert to a GDI Bitmap.
	/// </summary>
	public abstract class ImageBase : IDisposable
	{
		private bool disposed;

		public bool IsDisposed() => disposed;

		/// <summary>
		/// Only 32bpp ARGB (4) and 24bpp RGB (3) are accepted; every other format throws.
		/// </summary>
		public static int GetChannelCount(PixelFormat pixelFormat) => pixelFormat == PixelFormat.Format32bppArgb ? 4 : pixelFormat == PixelFormat.Format24bppRgb ? 3 : throw new InvalidOperationException("EN|Currently only supporting 24 bit RGB and 32 bit RGBA|FR|Actuellement ne sont supportés que les RVB 24 bits et RVBA 32 bits");

		public abstract SizeF Size { get; }

		public abstract void Save3(string fileName, ImageFormat imageFormat);

		public abstract Bitmap ToBitmap();

		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Dispose(true) runs before the flag is set, so IsDisposed stays false while subclasses
		/// clean up.
		/// </summary>
		public void Dispose()
		{
			// set the base to true so the subclasses can continue cleanup as well
			Dispose(true);

			GC.SuppressFinalize(this);

			// set to disposed to prevent future actions
			disposed = true;
		}
	}
}
