/*
 * Extends the cell category map with a font style per category, which defaults to regular.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using App.Caching2;
using Grid;

namespace App.Styling;

public class CellStyleMap : CellCategoryMap
{
    private readonly Dictionary<Enum, FontStyle> styles;

    public CellStyleMap(GridControl grid) : base(grid)
    {
        styles = new Dictionary<Enum, FontStyle>();
    }

    public FontStyle GetFontStyle(Enum category)
    {
        if (!styles.TryGetValue(category, out var value))
        {
            value = FontStyle.Regular;
        }
        return value;
    }

    public void SetFontStyle(Enum category, FontStyle style)
    {
        // Add throws ArgumentException if the category already has a style, so each category can
        // be set only once until ClearStyles.
        styles.Add(category, style);
    }

    public void ClearStyles()
    {
        ClearCategories();
        styles.Clear();
    }
}
