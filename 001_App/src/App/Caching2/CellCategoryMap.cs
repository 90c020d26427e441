/*
 * Groups grid cells under enum categories and answers, for each cell, which single category
 * applies. Categorize appends the cell to a per-category list kept in key order and drops a cached
 * cell-to-category dictionary. GetCategory and Entries rebuild that cache on their first use
 * afterward, so a run of Categorize calls costs only one rebuild.
 */
using System;
using System.Collections.Generic;
using App.Grid;
using Grid;

namespace App.Caching2;

public partial class CellCategoryMap
{
    private readonly GridControl owner;
    private readonly SortedDictionary<Enum, List<GridCell>> categories;
    /// <summary>
    /// This cache is derived from the category lists; null means it is stale and must be rebuilt
    /// before it is read.
    /// </summary>
    private Dictionary<GridCell, Enum> lookup;

    public CellCategoryMap(GridControl grid)
    {
        owner = grid;
        categories = new SortedDictionary<Enum, List<GridCell>>();
        lookup = new Dictionary<GridCell, Enum>();
    }

    public GridControl GetOwner()
    {
        return owner;
    }

    public void Categorize(GridCell cell, Enum category)
    {
        if (!categories.TryGetValue(category, out var value))
        {
            value = new List<GridCell>();
            categories.Add(category, value);
        }
        value.Add(cell);
        // Any new entry can change which category a cell resolves to, so the cache is invalidated
        // here.
        lookup = null;
    }

    public Enum GetCategory(GridCell cell)
    {
        if (lookup == null)
        {
            RebuildLookup();
        }
        if (lookup.TryGetValue(cell, out var value))
        {
            return value;
        }
        // A cell that was never categorized reports CellCategory.None, boxed as Enum.
        return default(CellCategory);
    }

    private void RebuildLookup()
    {
        lookup = new Dictionary<GridCell, Enum>();
        foreach (KeyValuePair<Enum, List<GridCell>> item in categories)
        {
            Enum category = item.Key;
            foreach (GridCell cell in item.Value)
            {
                // A cell filed under several categories keeps the one with the largest integer
                // value, and on a tie the later key in sorted order wins. For example, a cell in
                // categories valued 2 and 5 resolves to 5.
                if (!lookup.TryGetValue(cell, out var existing))
                {
                    lookup.Add(cell, category);
                }
                else if (Convert.ToInt32(category) >= Convert.ToInt32(existing))
                {
                    lookup.Remove(cell);
                    lookup.Add(cell, category);
                }
            }
        }
    }

    protected void ClearCategories()
    {
        categories.Clear();
        lookup = null;
    }

    public IEnumerable<(GridCell pos, Enum mat)> Entries
    {
        get
        {
            if (lookup == null)
            {
                RebuildLookup();
            }
            foreach (KeyValuePair<GridCell, Enum> item in lookup)
            {
                (GridCell pos, Enum mat) entry = (item.Key, item.Value);
                yield return entry;
            }
        }
    }
}

/// <summary>
/// Category of a cell that was never categorized.
/// </summary>
public enum CellCategory
{
    None
}
