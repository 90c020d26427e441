/*
 * Builds a GDI+ Font from the family name, em size and flags held by the base font format,
 * measured in world units. The Font is created lazily on the first call to Font(), then reused for
 * every later call and disposed with this holder.
 */
using System.Drawing;

namespace Fonts2
{
	public class FontHolder : Typography.FontFormat
	{
		private Font font;

		[System.Runtime.CompilerServices.SpecialName]
		public Font Font()
		{
			// GraphicsUnit.World makes EmSize a size in the drawing's world units rather than in
			// points.
			if (font == null)
			{
				font = new Font(FamilyName(), EmSize(), Style(), GraphicsUnit.World);
			}
			return font;
		}

		[System.Runtime.CompilerServices.SpecialName]
		private FontStyle Style()
		{
			// Only bold and underline are mapped here. For example, a bold, underlined format
			// gives Bold | Underline, and neither gives Regular.
			FontStyle fontStyle = FontStyle.Regular;
			if (IsBold())
			{
				fontStyle |= FontStyle.Bold;
			}
			if (IsUnderlined())
			{
				fontStyle |= FontStyle.Underline;
			}
			return fontStyle;
		}

		public FontHolder(string fontFamily, float sizeInWorldUnits, TextFlags style)
			: base(fontFamily, sizeInWorldUnits, style)
		{
		}

		public FontHolder(string fontFamily, float sizeInWorldUnits, TextFlags style, TextUnit horizontalAlignment, TextQuality verticalAlignment)
			: base(fontFamily, sizeInWorldUnits, style, horizontalAlignment, verticalAlignment)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The font is null here if Font() was never called, hence the null check.
				font?.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
