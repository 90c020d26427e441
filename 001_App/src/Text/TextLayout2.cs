/*
 * Abstract, immutable description of a text layout: the text, font format, maximum size and both
 * alignments. Equality and hashing use those six fields, so equal layouts can serve as the same
 * dictionary key. Subclasses supply TextMetrics and may hold a computed size in cachedMetrics.
 */
using System;
using System.Drawing;
using Typography;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Text
{
  public abstract class TextLayout2 : IDisposable, IEquatable<TextLayout2>
  {
    private readonly string text;
    private readonly FontFormat format;
    private readonly int maxWidth;
    private readonly int maxHeight;
    private readonly HorizontalAlignment horizontalAlignment;
    private readonly VerticalAlignment verticalAlignment;
    /// <summary>
    /// Left out of Equals and GetHashCode, so layouts that differ only here still compare equal.
    /// </summary>
    protected SizeF? cachedMetrics;

    public abstract SizeF TextMetrics { get; }

    internal TextLayout2(
      string anyText,
      FontFormat font,
      int maxWidth,
      int maxHeight,
      HorizontalAlignment horizontalAlignment,
      VerticalAlignment verticalAlignment)
    {
      this.text = anyText;
      this.format = font;
      this.maxWidth = maxWidth;
      this.maxHeight = maxHeight;
      this.horizontalAlignment = horizontalAlignment;
      this.verticalAlignment = verticalAlignment;
    }

    public string Text()
    {
      return this.text;
    }

    public FontFormat Format()
    {
      return this.format;
    }

    public int MaxWidth()
    {
      return this.maxWidth;
    }

    public int MaxHeight()
    {
      return this.maxHeight;
    }

    public HorizontalAlignment HorizontalAlign()
    {
      return this.horizontalAlignment;
    }

    public VerticalAlignment VerticalAlign()
    {
      return this.verticalAlignment;
    }

    public bool Equals(TextLayout2 a)
    {
      if (a == null)
        return false;
      if ((object) this == a)
        return true;
      // The format is compared through object.Equals, which uses FontFormat's value equality
      // (flags, family name and em size), not reference identity.
      if (this.text != a.text || this.maxWidth != a.maxWidth || !object.Equals(this.format, a.format) || this.maxHeight != a.maxHeight || this.horizontalAlignment != a.horizontalAlignment)
        return false;
      return this.verticalAlignment == a.verticalAlignment;
    }

    public override bool Equals(object a)
    {
      if (a == null)
        return false;
      // Unlike the typed overload, this one also requires the exact same runtime type before
      // comparing fields.
      return (object) this == a || a.GetType() == this.GetType() && this.Equals((TextLayout2) a);
    }

    public override int GetHashCode()
    {
      // A null text or format adds 0. Each step multiplies by 397 and XORs the next field, in the
      // same field order that Equals checks.
      return (((((this.text == null ? 0 : this.text.GetHashCode()) * 397 ^ (this.format != null ? this.format.GetHashCode() : 0)) * 397 ^ this.maxWidth) * 397 ^ this.maxHeight) * 397 ^ (int) this.horizontalAlignment) * 397 ^ (int) this.verticalAlignment;
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
