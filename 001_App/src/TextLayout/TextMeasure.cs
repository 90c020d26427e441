/*
 * Measures a string with the renderer's GDI+ Graphics and the Font taken from the given font
 * holder. The size is computed on the first read of TextMetrics and stored in cachedMetrics. Later
 * reads return that value without measuring again.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace TextLayout
{
	public class TextMeasure : Text.TextLayout2
	{
		private readonly GdiRendering.GdiRenderer renderer;

		private readonly Font font;

		internal TextMeasure(GdiRendering.GdiRenderer renderer, string text, Fonts2.FontHolder font, int width, int height, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
			: base(text, font, width, height, horizontalAlignment, verticalAlignment)
		{
			this.renderer = renderer;
			// The Font belongs to the holder, which creates and disposes it; this class only keeps
			// a reference.
			this.font = font.Font();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Font Font()
		{
			return font;
		}

		public override SizeF TextMetrics
		{
			get
			{
				if (!cachedMetrics.HasValue)
				{
					Graphics graphics = (Graphics)renderer.soz();
					string text = Text();
					// A very large layout width, so in practice lines are not wrapped by width.
					int width = 100000;
					StringFormat sf = new StringFormat();
					// FitBlackBox lets glyph overhangs extend past the layout rectangle when
					// measuring.
					sf.FormatFlags = StringFormatFlags.FitBlackBox;
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					cachedMetrics = graphics.MeasureString(text, font, width, sf);
				}
				return cachedMetrics.Value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
