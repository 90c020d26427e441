/*
 * Immutable font key holding family, size, style, unit and quality, with equality and hashing over
 * all five fields so it can serve as a dictionary key. ToString shows only family and size, so
 * unequal descriptors can print the same.
 */
using System;
using Typography;

namespace Typography2
{
    /// <summary>
    /// Represents a font
    /// </summary>
    public readonly struct FontDescriptor : IEquatable<FontDescriptor>
    {
        private readonly string familyName;

        private readonly float size;

        private readonly FontFormat.TextFlags style;

        private readonly FontFormat.TextUnit unit;

        private readonly FontFormat.TextQuality quality;

        public FontDescriptor(string familyName, in float size, in FontFormat.TextFlags style, in FontFormat.TextUnit unit, in FontFormat.TextQuality quality)
        {
            this.familyName = familyName;
            this.size = size;
            this.style = style;
            this.unit = unit;
            this.quality = quality;
        }

        /// <summary>
        /// Gets the family name of the font
        /// </summary>
        public string GetFamilyName() => this.familyName;

        /// <summary>
        /// Gets the size of the font
        /// </summary>
        public float GetSize() => this.size;

        public FontFormat.TextFlags GetStyle() => this.style;

        public FontFormat.TextUnit GetUnit() => this.unit;

        public FontFormat.TextQuality GetQuality() => this.quality;

        public override string ToString() => string.Format("{0}; {1}", this.familyName, this.size);

        /// <summary>
        /// Family names compare ordinally and case-sensitively, so "Arial" and "arial" differ. Size
        /// uses float.Equals, under which NaN equals NaN.
        /// </summary>
        public bool Equals(FontDescriptor other) => this.familyName == other.familyName && this.size.Equals(other.size) && this.style == other.style && this.unit == other.unit && this.quality == other.quality;

        public override bool Equals(object obj) => obj is FontDescriptor other && this.Equals(other);

        public override int GetHashCode()
        {
            // A null family hashes to 0, consistent with Equals, where two null names count as
            // equal.
            int hashCode = this.familyName != null ? this.familyName.GetHashCode() : 0;
            // Multiplying by 397 before each XOR makes field order count, so swapped style and
            // unit values hash differently. Overflow wraps in the default unchecked context.
            hashCode = hashCode * 397 ^ this.size.GetHashCode();
            hashCode = hashCode * 397 ^ (int)this.style;
            hashCode = hashCode * 397 ^ (int)this.unit;
            return hashCode * 397 ^ (int)this.quality;
        }
    }
}
