/*
 * Immutable dictionary key built from a layout request's text, font format, box size and
 * alignments, so identical requests find the same cached entry. Equality and hashing both cover
 * all six fields, which keeps them consistent as a key requires.
 */
using System;
using SharpDX.DirectWrite;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using Typography;

namespace App.Text.Keys
{
	public readonly struct LayoutKey : IEquatable<LayoutKey>
	{
		private readonly string _text;

		private readonly FontFormat _textFormat;

		private readonly int _width;

		private readonly int _height;

		private readonly HorizontalAlignment _horizontalAlignment;

		private readonly VerticalAlignment _verticalAlignment;

		// ctor
		public LayoutKey(string text, FontFormat textFormat, int width, int height, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
		{
			_text = text;
			_textFormat = textFormat;
			_width = width;
			_height = height;
			_horizontalAlignment = horizontalAlignment;
			_verticalAlignment = verticalAlignment;
		}

		/// <summary>
		/// Returns the text argument given to the constructor.
		/// </summary>
		public string FontFamilyName => _text;

		public FontFormat Font => _textFormat;

		/// <summary>
		/// Returns the width argument.
		/// </summary>
		public int FontSize => _width;

		/// <summary>
		/// Returns the height argument.
		/// </summary>
		public int MaxWidth => _height;

		public HorizontalAlignment HorizontalAlignment => _horizontalAlignment;

		public VerticalAlignment VerticalAlignment => _verticalAlignment;

		public bool Equals(LayoutKey other)
		{
			// Text compares by value; the static object.Equals treats two null formats as equal
			// and otherwise uses FontFormat's own Equals.
			return _text == other._text && Equals(_textFormat, other._textFormat) && _width == other._width && _height == other._height && _horizontalAlignment == other._horizontalAlignment && _verticalAlignment == other._verticalAlignment;
		}

		public override bool Equals(object obj)
			=> obj is not LayoutKey other
			? false
			: Equals(other);

		public override int GetHashCode()
		{
			// unchecked lets the multiplications wrap on overflow instead of throwing in a checked
			// build.
			unchecked
			{
				var hashCode = (_text != null ? _text.GetHashCode() : 0);
				// Multiplying by 397 before each XOR makes field order matter, so swapped width
				// and height usually hash differently; a null text or format contributes 0.
				hashCode = hashCode * 397 ^ (_textFormat != null ? _textFormat.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ _width;
				hashCode = hashCode * 397 ^ _height;
				hashCode = hashCode * 397 ^ (int)_horizontalAlignment;
				hashCode = hashCode * 397 ^ (int)_verticalAlignment;
				return hashCode;
			}
		}
	}
}
