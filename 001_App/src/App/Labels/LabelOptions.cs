/*
 * Holds a label's text, level and an optional scale tied to a grid; while unset, the scale follows
 * the grid's vertical zoom.
 */
using Grid;

namespace App.Labels;

public class LabelOptions
{
    private readonly GridControl owner;
    private string text;
    private int level;
    private double? scale;

    public LabelOptions(GridControl grid, string labelText, int labelLevel)
    {
        owner = grid;
        scale = null;
        text = labelText;
        level = labelLevel;
    }

    public double GetScale()
    {
        if (!scale.HasValue)
        {
            // This is read on each call, so the result changes with the grid's Y zoom until
            // SetScale fixes a value.
            return owner.GetZoomY();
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
