/*
 * Immutable dictionary key for pens, made of colour, width and dash style. Two keys are equal only
 * when all three fields match, and the hash mixes the same three fields.
 */
using System;
using System.Drawing;
using Pens2;

namespace Pens
{
  public readonly struct PenKey : IEquatable<PenKey>
  {
    private readonly Color colour;
    private readonly double width;
    private readonly PenBase.DashStyle2 style;

    public PenKey(
      in Color penColor,
      double width,
      PenBase.DashStyle2 style)
    {
      this.colour = penColor;
      this.width = width;
      this.style = style;
    }

    public Color Colour()
    {
      return this.colour;
    }

    public double Width()
    {
      return this.width;
    }

    public PenBase.DashStyle2 Style()
    {
      return this.style;
    }

    public bool Equals(PenKey a)
    {
      // Color.Equals also compares a colour's name state, so a named colour and an ARGB colour
      // with the same value make different keys.
      if (!this.colour.Equals(a.colour) || !this.width.Equals(a.width))
        return false;
      return this.style == a.style;
    }

    public override bool Equals(object a)
    {
      return a is PenKey other && this.Equals(other);
    }

    public override int GetHashCode()
    {
      Color colourValue = this.colour;
      double widthValue = this.width;
      // Multiplying by 397 before each XOR spreads the fields, so swapping two values changes the
      // hash.
      return (((colourValue.GetHashCode() * 397) ^ widthValue.GetHashCode()) * 397) ^ (int) this.style;
    }
  }
}
