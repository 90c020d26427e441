/*
 * Base class for mouse tools. Subclasses handle move and press, and keep shared state in isActive,
 * target and gridSize. Target casts target back to FlagEventArgs. The virtual defaults report no
 * overlay, no cursor info and nothing to reset.
 */
using System;
using App.Events2;
using Geometry5;
using Graph;
#nullable disable
namespace App.Tools
{
  public abstract class MouseTool
  {
 
    protected double? gridSize;
    protected bool isActive;
    protected object target;

    public abstract void OnMouseMove(in PointD mousePoint);

    public abstract void OnMouseDown(in PointD mousePoint);

    [System.Runtime.CompilerServices.SpecialName]
    public virtual IGraphNode Overlay() => (IGraphNode) null;

    [System.Runtime.CompilerServices.SpecialName]
    public virtual bool IsActive() => this.isActive;

    public virtual void OnReset()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual FlagEventArgs Target() => (FlagEventArgs) this.target;

    /// <summary>
    /// Rounds each coordinate to the nearest multiple of gridSize. With a grid of 5, 12.6 becomes
    /// 15. Math.Round rounds halves to even, so 12.5 gives 2.5, then 2, then 10. With no grid size,
    /// the point is returned unchanged.
    /// </summary>
    protected PointD SnapToGrid(in PointD point)
    {
      if (this.gridSize.HasValue)
        return new PointD(Math.Round(point.X / this.gridSize.Value) * this.gridSize.Value, Math.Round(point.Y / this.gridSize.Value) * this.gridSize.Value);
      return point;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual App.Cursors.CursorInfo CursorInfo() => (App.Cursors.CursorInfo) null;
  }
}
