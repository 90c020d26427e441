/*
 * Holds the spatial item a cursor belongs to and, optionally, a label, a cursor and a tooltip. All
 * four are set once by a constructor, stored as objects and cast back to their types by the
 * getters.
 */
using Spatial;
#nullable disable 
namespace App.Cursors
{
  public class CursorInfo
  {
    private readonly object owner;
    private readonly object label;
    private readonly object cursor;
    private readonly object tooltip;

    /// <summary>
    /// With this constructor the label, cursor and tooltip stay null, so their getters return null.
    /// </summary>
    public CursorInfo(ISpatialItem owner)
    {
      this.owner = (object) owner;
    }

    public CursorInfo(ISpatialItem owner, string label, System.Windows.Forms.Cursor cursor, string tooltip)
    {
      this.owner = (object) owner;
      this.label = (object) label;
      this.cursor = (object) cursor;
      this.tooltip = (object) tooltip;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ISpatialItem GetOwner() => (ISpatialItem) this.owner;

    [System.Runtime.CompilerServices.SpecialName]
    public string GetLabel() => (string) this.label;

    [System.Runtime.CompilerServices.SpecialName]
    public System.Windows.Forms.Cursor GetCursor() => (System.Windows.Forms.Cursor) this.cursor;

    [System.Runtime.CompilerServices.SpecialName]
    public string GetTooltip() => (string) this.tooltip;
  }
}
