/*
 * Lazily creates a DirectWrite TextFormat from the FontFormat settings, using the DirectWrite
 * factory of the context given at construction, and keeps it until disposal. Weight comes from the
 * bold flag and the text unit, and stretch comes from the quality; style is always normal.
 */
using Direct2DRendering;
using SharpDX.DirectWrite;
using Typography;

namespace Drawing.Formatting
{
	public class TextFormatResource : FontFormat
	{
		private readonly object context;

		private object textFormat;

		public TextFormatResource(Direct2DGraphicsContext a, string b, float c, TextFlags d)
			: base(b, c, d)
		{
			context = a;
		}

		public TextFormatResource(Direct2DGraphicsContext a, string b, float c, TextFlags d, TextUnit e, TextQuality f)
			: base(b, c, d, e, f)
		{
			context = a;
		}

		/// <summary>
		/// The first call creates the format; later calls return that same instance, which Dispose
		/// releases.
		/// </summary>
		public TextFormat CreateTextFormat()
		{
			if (textFormat != null)
			{
				return (TextFormat)textFormat;
			}
			// A null font collection makes DirectWrite use the system font collection.
			textFormat = new TextFormat((Factory)GetFactory(context), FamilyName(), null, GetFontWeight(), GetFontStyle(), GetFontStretch(), EmSize());
			return (TextFormat)textFormat;
		}

		/// <summary>
		/// A DirectWrite format carries no underline; TextLayoutResource sets it on the layout.
		/// </summary>
		private FontStyle GetFontStyle()
		{
			return FontStyle.Normal;
		}

		private FontWeight GetFontWeight()
		{
			// Bold takes precedence; otherwise a unit of 0 gives Light and any other unit gives
			// Medium.
			if (IsBold())
			{
				return FontWeight.Bold;
			}
			if (Unit() == 0)
			{
				return FontWeight.Light;
			}
			return FontWeight.Medium;
		}

		private FontStretch GetFontStretch()
		{
			// Quality 0 maps to Condensed, High to Expanded, and every other value to Normal.
			if (Quality() == 0)
			{
				return FontStretch.Condensed;
			}
			if (Quality() != TextQuality.High)
			{
				return FontStretch.Normal;
			}
			return FontStretch.Expanded;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				object obj = textFormat;
				if (obj != null)
				{
					((SharpDX.DisposeBase)obj).Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal static object GetFactory(object a)
		{
			return ((Direct2DGraphicsContext)a).DirectWriteFactory();
		}
	}
}
