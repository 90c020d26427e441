/*
 * Abstract base for brushes that keeps a solid colour. Subclasses supply size, opacity, transforms
 * and state reset. Public Dispose calls the overridable Dispose(true) and then suppresses
 * finalization.
 */
using System;
using System.Drawing;
using Geometry.Vectors;
using Geometry5;
using Rendering3;

namespace Rendering2
{
  public abstract class ColourBrush : IDisposable
  {
    private readonly Color solidColour;

    public abstract SizeF Size { get; }

    public abstract bool IsOpaque();

    internal ColourBrush(RendererBase renderer, in Color gdiBrushSolidColour) => this.solidColour = gdiBrushSolidColour;

    public Color SolidColour() => this.solidColour;

    public abstract void ApplyTransform(
      in Vector2D scale,
      double rotation,
      in PointD centreOfRotation,
      in Vector2D translation);

    public abstract void ResetState();

    /// <summary>
    /// Empty here. Subclasses override it to release what they hold.
    /// </summary>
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
