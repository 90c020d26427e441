/*
 * Immutable font description with a family name, em size, style flags, a weight and a width
 * setting. Equality and hashing use only the flags, family name and em size, so fonts that differ
 * only in weight or width compare equal. Subclasses release resources by overriding Dispose(bool).
 */
using System;

namespace Typography
{
	public abstract partial class FontFormat : IDisposable, IEquatable<FontFormat>
	{
		/// <summary>
		/// Values are powers of two, so they combine: Bold | Underline is 3.
		/// </summary>
		[Flags]
		public enum TextFlags
		{
			None = 0,
			Bold = 1,
			Underline = 2
		}

		/// <summary>
		/// Weight of the text: light, normal or bold.
		/// </summary>
		public enum TextUnit
		{
			Light,
			Normal,
			Bold
		}

		/// <summary>
		/// Width of the glyphs: condensed, normal or expanded.
		/// </summary>
		public enum TextQuality
		{
			Condensed,
			Normal,
			High
		}

		/// <summary>
		/// The shorter constructor passes Normal for both weight and width.
		/// </summary>
		protected FontFormat(string familyName, float emSize, TextFlags flags)
			: this(familyName, emSize, flags, TextUnit.Normal, TextQuality.Normal)
		{
		}

		protected FontFormat(string familyName, float emSize, TextFlags flags, TextUnit unit, TextQuality quality)
		{
			this.familyName = familyName;
			this.emSize = emSize;
			this.flags = flags;
			this.unit = unit;
			this.quality = quality;
		}

		public string FamilyName()
		{
			return this.familyName;
		}

		public float EmSize()
		{
			return this.emSize;
		}

		public FontFormat.TextFlags Flags()
		{
			return this.flags;
		}

		public FontFormat.TextUnit Unit()
		{
			return this.unit;
		}

		public FontFormat.TextQuality Quality()
		{
			return this.quality;
		}

		public bool IsBold()
		{
			// Either source counts as bold. For example, flags 3 (Bold | Underline) with a Normal
			// weight gives 3 & 1 = 1, so the result is true.
			return this.unit == FontFormat.TextUnit.Bold || (this.flags & FontFormat.TextFlags.Bold) == FontFormat.TextFlags.Bold;
		}

		public bool IsUnderlined()
		{
			return (this.flags & FontFormat.TextFlags.Underline) == FontFormat.TextFlags.Underline;
		}

		public bool Equals(FontFormat a)
		{
			// Reference equality short-circuits. Otherwise the family name is compared by ordinal
			// string equality and the em size by float.Equals.
			return a != null && ((object)this == a || (this.flags == a.flags && string.Equals(this.familyName, a.familyName) && this.emSize.Equals(a.emSize)));
		}

		public override bool Equals(object a)
		{
			return a != null && ((object)this == a || (a.GetType() == this.GetType() && this.Equals((FontFormat)a)));
		}

		public override int GetHashCode()
		{
			// The hash mixes only the fields that Equals compares: flags, family name and em size.
			return ((int)this.flags * 397 ^ (this.familyName != null ? this.familyName.GetHashCode() : 0)) * 397 ^ this.emSize.GetHashCode();
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private readonly string familyName;

		private readonly float emSize;

		private readonly FontFormat.TextFlags flags;

		private readonly FontFormat.TextUnit unit;

		private readonly FontFormat.TextQuality quality;
	}
}
