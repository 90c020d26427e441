/*
 * Holds an item's text, level and an optional scale tied to a grid, where an unset scale defers to
 * the grid's horizontal zoom.
 */
using Grid;

namespace App.Display;

public partial class ItemOptions
{
    private readonly GridControl owner;
    private string text;
    private int level;
    private double? scale;

    /// <summary>
    /// The scale starts unset, so GetScale follows the grid's horizontal zoom until SetScale is
    /// called.
    /// </summary>
    public ItemOptions(GridControl grid, string itemText, int itemLevel)
    {
        owner = grid;
        scale = null;
        text = itemText;
        level = itemLevel;
    }

    public double GetScale()
    {
        // While no scale has been set, the result tracks the grid's current X zoom on every call;
        // after SetScale there is no way back to following it.
        if (!scale.HasValue)
        {
            return owner.GetZoomX();
        }
        return scale.GetValueOrDefault();
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }
}
