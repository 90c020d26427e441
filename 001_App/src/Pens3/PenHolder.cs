/*
 * Creates a GDI+ pen from the colour, width and dash style given to the base pen, exposes it
 * through Pen(), and disposes it with this object.
 */
using System.Drawing;

namespace Pens3
{
	public class PenHolder : Pens2.PenBase
	{
		private readonly Pen pen;

		public PenHolder(in Color penColour, float width, DashStyle2 dashStyle = DashStyle2.Solid)
			: base(in penColour, width, dashStyle)
		{
			pen = new Pen(penColour, width);
			// Dash uses the base class's DashPattern and DashDot uses the built-in GDI+ style.
			// Solid keeps the pen's default line.
			if (dashStyle == DashStyle2.Dash)
			{
				pen.DashPattern = DashPattern;
			}
			else if (dashStyle == DashStyle2.DashDot)
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Pen Pen()
		{
			return pen;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				pen?.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
