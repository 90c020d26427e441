/*
 * Wraps a DirectWrite TextLayout for a string placed in a box of the given width and height, built
 * from the context's DirectWrite factory and the cached TextFormat of a TextFormatResource.
 * Windows Forms horizontal and vertical alignments are converted and set on the layout as text and
 * paragraph alignment. Underline, which the format does not carry, is applied across the whole
 * string. TextMetrics measures the layout once and then serves the stored size.
 */
using App.Rendering2;
using Direct2DRendering;
using Drawing.Formatting;
using SharpDX.DirectWrite;
using TextLayout2 = Text.TextLayout2;

namespace Drawing.Text
{
	public class TextLayoutResource : TextLayout2
	{
		private readonly object textLayout;

		internal TextLayoutResource(Direct2DGraphicsContext a, string b, TextFormatResource c, int d, int e, System.Windows.Forms.HorizontalAlignment f, System.Windows.Forms.VisualStyles.VerticalAlignment g)
			: base(b, c, d, e, f, g)
		{
			// d and e are passed as the layout's maximum width and height.
			textLayout = new SharpDX.DirectWrite.TextLayout((Factory)GetDWriteFactory(a), b, (TextFormat)GetTextFormat(c), d, e);
			SetTextAlignment(textLayout, ToTextAlignment(f));
			SetParagraphAlignment(textLayout, DrawingExtensions.ToParagraphAlignment(g));
			// The underline range starts at 0 and spans b.Length characters, so it covers the
			// whole string.
			if (c.IsUnderlined())
			{
				((SharpDX.DirectWrite.TextLayout)textLayout).SetUnderline(true, new TextRange(0, b.Length));
			}
		}

		public SharpDX.DirectWrite.TextLayout GetTextLayout()
		{
			return (SharpDX.DirectWrite.TextLayout)textLayout;
		}

		public override System.Drawing.SizeF TextMetrics
		{
			get
			{
				// Metrics are read only on first access; later reads return the stored size.
				if (!cachedMetrics.HasValue)
				{
					var metrics = GetTextMetrics(textLayout);
					cachedMetrics = new System.Drawing.SizeF(metrics.Width, metrics.Height);
				}
				return cachedMetrics.Value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Only the layout is disposed here; the TextFormat it was built from stays owned by
			// its TextFormatResource.
			if (disposing)
			{
				object obj = textLayout;
				if (obj != null)
				{
					((SharpDX.DisposeBase)obj).Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal static object GetDWriteFactory(object a)
		{
			return ((Direct2DGraphicsContext)a).DirectWriteFactory();
		}

		internal static object GetTextFormat(object a)
		{
			return ((TextFormatResource)a).CreateTextFormat();
		}

		internal static TextAlignment ToTextAlignment(System.Windows.Forms.HorizontalAlignment a)
		{
			return DrawingExtensions.ToTextAlignment(a);
		}

		/// <summary>
		/// The cast to TextFormat succeeds for the layout because SharpDX's TextLayout derives from
		/// TextFormat.
		/// </summary>
		internal static void SetTextAlignment(object obj, TextAlignment textAlignment)
		{
			((TextFormat)obj).TextAlignment = textAlignment;
		}

		internal static void SetParagraphAlignment(object obj, ParagraphAlignment paragraphAlignment)
		{
			((TextFormat)obj).ParagraphAlignment = paragraphAlignment;
		}

		internal static SharpDX.DirectWrite.TextMetrics GetTextMetrics(object obj)
		{
			return ((SharpDX.DirectWrite.TextLayout)obj).Metrics;
		}
	}
}
