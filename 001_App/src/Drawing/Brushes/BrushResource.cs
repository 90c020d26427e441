/*
 * Builds the Direct2D brush behind a colour brush: either a solid colour brush, or a tiled bitmap
 * brush made from a GDI+ bitmap whose opaque black pixels are remapped to the brush colour. The
 * bitmap path draws through GDI+ into a 32bpp premultiplied bitmap, copies its locked rows into a
 * byte array, then uploads that array into a Direct2D bitmap on the context's render target.
 * ApplyTransform remembers the last scale, rotation, centre and translation, so the native
 * transform is rebuilt only when one of them changes. ResetState sets both the remembered values
 * and the native transform to identity, and each constructor calls it last.
 */
using System;
using Direct2DRendering;
using Geometry.Vectors;
using Geometry5;
using Rendering2;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;

namespace Drawing.Brushes
{
	public class BrushResource : ColourBrush
	{
		/// <summary>
		/// These four fields hold the values last passed to ApplyTransform and are compared on each
		/// call.
		/// </summary>
		private Vector2D scale;

		private double rotation;

		private PointD origin;

		private Vector2D offset;

		/// <summary>
		/// Holds a SolidColorBrush or a BitmapBrush, depending on which constructor ran; IsOpaque
		/// and Size test which one it is.
		/// </summary>
		private readonly object nativeBrush;

		public BrushResource(Direct2DGraphicsContext context, in System.Drawing.Color brushColour)
			: base(context, in brushColour)
		{
			nativeBrush = new SolidColorBrush((RenderTarget)ExtractResource(context), App.Rendering2.DrawingExtensions.ToRawColor4(in brushColour));
			// Makes the remembered transform values match the native brush's identity transform.
			ResetState();
		}

		/// <summary>
		/// Tiles the bitmap with its black pixels recoloured to the brush colour.
		/// </summary>
		public BrushResource(Direct2DGraphicsContext context, System.Drawing.Bitmap bitmap, System.Drawing.Color brushColour)
			: base(context, in brushColour)
		{
			int width = GetImageWidth(bitmap);
			int height = GetImageHeight(bitmap);
			// Covers the whole source bitmap and serves both as the draw destination and as the
			// rectangle to lock.
			System.Drawing.Rectangle area = new System.Drawing.Rectangle(0, 0, width, height);
			byte[] pixels;
			int pitch;
			// The same 32bpp format is used when locking below, so each pixel takes 4 bytes in the
			// copied array.
			using (System.Drawing.Bitmap recoloured = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
			using (System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes())
			{
				// Only pixels exactly equal to ARGB (255, 0, 0, 0) take the brush colour; every
				// other pixel is drawn unchanged.
				SetColorRemapTable(attributes, new[] { new System.Drawing.Imaging.ColorMap { OldColor = MakeColor(255, 0, 0, 0), NewColor = brushColour } }, System.Drawing.Imaging.ColorAdjustType.Bitmap);
				object graphics = CreateGraphicsFromImage(recoloured);
				DrawImageRegion(graphics, bitmap, area, 0, 0, width, height, System.Drawing.GraphicsUnit.Pixel, attributes);
				// The Graphics is released before the bitmap's bits are locked.
				DisposeGraphics(graphics);

				object data = LockBitmapBits(recoloured, area, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				// Stride is the byte length of one row; for example, a 10 by 3 bitmap gives a
				// pitch of 40 and an array of 120 bytes.
				pitch = GetStride(data);
				pixels = new byte[pitch * GetBitmapDataHeight(data)];
				CopyPixelsFromPointer(((System.Drawing.Imaging.BitmapData)data).Scan0, pixels, 0, pixels.Length);
				// Unlocked only after the copy, while Scan0 still points at the locked rows.
				recoloured.UnlockBits((System.Drawing.Imaging.BitmapData)data);
			}

			RenderTarget target = (RenderTarget)ExtractResource(context);
			// The Direct2D bitmap has the source's pixel size and the context's pixel format.
			Bitmap nativeBitmap = new Bitmap(target, new SharpDX.Size2(width, height), new BitmapProperties(GetPixelFormat(context)));
			CopyPixelsToBitmap(nativeBitmap, pixels, pitch);
			// Wrap in both directions repeats the bitmap across the filled area, and linear
			// interpolation smooths it when the brush is scaled or rotated.
			nativeBrush = new BitmapBrush(target, nativeBitmap, new BitmapBrushProperties { ExtendModeX = ExtendMode.Wrap, ExtendModeY = ExtendMode.Wrap, InterpolationMode = BitmapInterpolationMode.Linear });
			ResetState();
		}

		/// <summary>
		/// Scales, then rotates (radians) around the centre, then translates the brush; an
		/// unchanged transform is not set again.
		/// </summary>
		public override void ApplyTransform(in Vector2D scale, double rotation, in PointD centreOfRotation, in Vector2D translation)
		{
			// Right after ResetState, a call with scale (1, 1), rotation 0, centre (0, 0) and
			// translation (0, 0) returns here without touching the brush.
			if (AreEqual(this.scale, scale) && this.rotation == rotation && origin == centreOfRotation && AreEqual(offset, translation))
			{
				return;
			}
			this.scale = scale;
			this.rotation = rotation;
			origin = centreOfRotation;
			offset = translation;
			App.Geometry4.AffineMatrix matrix = App.Geometry4.AffineMatrix.CreateScale(in scale);
			matrix.RotateAt(rotation, in centreOfRotation);
			matrix.Translate(in translation);
			// Converted to Direct2D's 3x2 matrix and set on whichever native brush this is.
			SetBrushTransform(nativeBrush, App.Rendering2.DrawingExtensions.ToRawMatrix3x2(matrix));
		}

		internal Brush GetNativeBrush()
		{
			return (Brush)nativeBrush;
		}

		/// <summary>
		/// Only the bitmap brush reports opaque; a solid brush returns false even when its colour
		/// has full alpha.
		/// </summary>
		public override bool IsOpaque()
		{
			return nativeBrush is BitmapBrush;
		}

		public override System.Drawing.SizeF Size
		{
			get
			{
				BitmapBrush bitmapBrush = nativeBrush as BitmapBrush;
				if (bitmapBrush != null)
				{
					return new System.Drawing.SizeF(((Bitmap)GetBrushBitmap(bitmapBrush)).Size.Width, ((Bitmap)GetBrushBitmap(bitmapBrush)).Size.Height);
				}
				// A solid brush has no image, so it reports a 1 by 1 size.
				return new System.Drawing.SizeF(1f, 1f);
			}
		}

		public override void ResetState()
		{
			SetBrushTransform(nativeBrush, new RawMatrix3x2(1f, 0f, 0f, 1f, 0f, 0f));
			scale = new Vector2D(1.0, 1.0);
			rotation = 0.0;
			origin = new PointD(0.0, 0.0);
			offset = new Vector2D(0.0, 0.0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				object obj = nativeBrush;
				if (obj != null)
				{
					DisposeObject(obj);
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The static helpers below cast object-typed arguments to their GDI+, Direct2D or SharpDX
		/// types; an argument of any other type throws InvalidCastException.
		/// </summary>
		internal static object ExtractResource(object a)
		{
			return ((Direct2DGraphicsContext)a).RenderTarget();
		}

		internal static System.Drawing.Color MakeColor(int alpha, int red, int green, int blue)
		{
			return System.Drawing.Color.FromArgb(alpha, red, green, blue);
		}

		internal static void SetColorRemapTable(object attributes, object map, System.Drawing.Imaging.ColorAdjustType type)
		{
			((System.Drawing.Imaging.ImageAttributes)attributes).SetRemapTable((System.Drawing.Imaging.ColorMap[])map, type);
		}

		internal static int GetImageWidth(object image)
		{
			return ((System.Drawing.Image)image).Width;
		}

		internal static object CreateGraphicsFromImage(object image)
		{
			return System.Drawing.Graphics.FromImage((System.Drawing.Image)image);
		}

		internal static int GetImageHeight(object image)
		{
			return ((System.Drawing.Image)image).Height;
		}

		internal static void DrawImageRegion(object graphics, object image, System.Drawing.Rectangle destination, int sourceX, int sourceY, int sourceWidth, int sourceHeight, System.Drawing.GraphicsUnit unit, object attributes)
		{
			((System.Drawing.Graphics)graphics).DrawImage((System.Drawing.Image)image, destination, sourceX, sourceY, sourceWidth, sourceHeight, unit, (System.Drawing.Imaging.ImageAttributes)attributes);
		}

		internal static void DisposeGraphics(object graphics)
		{
			((System.Drawing.Graphics)graphics).Dispose();
		}

		internal static object LockBitmapBits(object bitmap, System.Drawing.Rectangle rect, System.Drawing.Imaging.ImageLockMode mode, System.Drawing.Imaging.PixelFormat format)
		{
			return ((System.Drawing.Bitmap)bitmap).LockBits(rect, mode, format);
		}

		internal static int GetStride(object data)
		{
			return ((System.Drawing.Imaging.BitmapData)data).Stride;
		}

		internal static int GetBitmapDataHeight(object data)
		{
			return ((System.Drawing.Imaging.BitmapData)data).Height;
		}

		/// <summary>
		/// Copies length bytes from the unmanaged pointer into the byte array, starting at
		/// startIndex.
		/// </summary>
		internal static void CopyPixelsFromPointer(IntPtr source, object destination, int startIndex, int length)
		{
			System.Runtime.InteropServices.Marshal.Copy(source, (byte[])destination, startIndex, length);
		}

		internal static PixelFormat GetPixelFormat(object context)
		{
			return ((Direct2DGraphicsContext)context).PixelFormat();
		}

		internal static System.Drawing.Size GetImageSize(object image)
		{
			return ((System.Drawing.Image)image).Size;
		}

		internal static SharpDX.Size2 GetPixelSize(object bitmap)
		{
			return ((Bitmap)bitmap).PixelSize;
		}

		internal static void CopyPixelsToBitmap(object bitmap, object pixels, int pitch)
		{
			((Bitmap)bitmap).CopyFromMemory((byte[])pixels, pitch);
		}

		internal static object GetBrushBitmap(object brush)
		{
			return ((BitmapBrush)brush).Bitmap;
		}

		/// <summary>
		/// Equality rests on Vector2D's == operator.
		/// </summary>
		internal static bool AreEqual(Vector2D a, Vector2D b)
		{
			return a == b;
		}

		internal static void SetBrushTransform(object brush, RawMatrix3x2 transform)
		{
			((Brush)brush).Transform = transform;
		}

		internal static void DisposeObject(object obj)
		{
			((SharpDX.DisposeBase)obj).Dispose();
		}
	}
}
