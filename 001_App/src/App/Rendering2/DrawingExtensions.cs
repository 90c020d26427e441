/*
 * Converts WinForms, GDI+ and the app's double-based geometry values into the SharpDX interop
 * structs used by Direct2D and DirectWrite, and converts sizes and matrices back. Each method is a
 * standalone extension with no shared state, and doubles are narrowed to float on the way in.
 */
using App.Geometry4;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry11;
using Geometry5;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace App.Rendering2
{
	public static class DrawingExtensions
	{
		// SharpDX.Color is the SAME as RawColor4
		public static RawColor4 ToRawColor4(this in Color gdiColour)
			=> gdiColour.IsEmpty ? (RawColor4)SharpDX.Color.Zero : gdiColour == Color.Transparent ? (RawColor4)SharpDX.Color.Transparent : new RawColor4(gdiColour.R / 255f, gdiColour.G / 255f, gdiColour.B / 255f, gdiColour.A / 255f);

		/// <summary>
		/// RawRectangle takes edges rather than a size, so a Rectangle at (10,20) sized 30x40
		/// becomes left 10, top 20, right 40, bottom 60.
		/// </summary>
		public static RawRectangle ToRawRectangle(this in Rectangle rectangle) => new RawRectangle(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);

		/// <summary>
		/// Leading and Trailing are DirectWrite's reading-direction terms, matching left and right
		/// for left-to-right text; any other value throws.
		/// </summary>
		public static TextAlignment ToTextAlignment(this HorizontalAlignment a) => a == HorizontalAlignment.Left ? TextAlignment.Leading : a == HorizontalAlignment.Right ? TextAlignment.Trailing : a == HorizontalAlignment.Center ? TextAlignment.Center : throw new InvalidOperationException("EN|Argument representation is either Right or Left or Center|FR|Un argument de couleur parmis Droite et Gauche et Centre est attendu");

		/// <summary>
		/// Narrowing double to float rounds coordinates beyond float precision.
		/// </summary>
		public static RawVector2 ToRawVector2FromPoint(this in PointD point) => new RawVector2((float)point.X, (float)point.Y);

		// SharpDX.Vector2 is the SAME as RawVector2
		public static RawVector2 ToRawVector2FromVector(this in Vector2D vector) => new RawVector2((float)vector.GetX(), (float)vector.GetY());

		/// <summary>
		/// Near and Far are the top and bottom of the layout box; values outside the three members
		/// reach the default and throw.
		/// </summary>
		public static ParagraphAlignment ToParagraphAlignment(this VerticalAlignment a)
		{
			switch (a)
			{
				case VerticalAlignment.Top: return ParagraphAlignment.Near;
				case VerticalAlignment.Center: return ParagraphAlignment.Center;
				case VerticalAlignment.Bottom: return ParagraphAlignment.Far;
				default: throw new InvalidOperationException("EN|Argument representation is either Top or Bottom or Center|FR|Un argument de couleur parmis Haut, Bas et Centre est attendu");
			}
		}

		//SharpDX.RectangleF is the SAME as RawRectangleF
		public static RawRectangleF ToRawRectangleF(this in DoubleRectangle rectangle) => new RawRectangleF((float)rectangle.Left, (float)rectangle.GetTop(), (float)rectangle.Right, (float)rectangle.GetBottom());

		public static DoubleSize ToSizeValue(this in SharpDX.Size2F sharpDXSize) => new DoubleSize(sharpDXSize.Width, sharpDXSize.Height);

		/// <summary>
		/// The six elements keep their order, with M31 and M32 as the translation row.
		/// </summary>
		public static RawMatrix3x2 ToRawMatrix3x2(this AffineMatrix matrix) => new RawMatrix3x2((float)matrix.GetM11(), (float)matrix.GetM12(), (float)matrix.GetM21(), (float)matrix.GetM22(), (float)matrix.GetM31(), (float)matrix.GetM32());

		/// <summary>
		/// Widening float to double is exact, so a round trip loses only what ToRawMatrix3x2
		/// rounded away.
		/// </summary>
		public static AffineMatrix ToMatrixValue(this in RawMatrix3x2 sharpDXMatrix) => new AffineMatrix(sharpDXMatrix.M11, sharpDXMatrix.M12, sharpDXMatrix.M21, sharpDXMatrix.M22, sharpDXMatrix.M31, sharpDXMatrix.M32);
	}
}
