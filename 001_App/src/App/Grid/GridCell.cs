/*
 * Immutable row and column pair with value equality, usable as a dictionary key, plus helpers that
 * return a neighbouring cell.
 */
using System;

namespace App.Grid;

public readonly partial struct GridCell : IEquatable<GridCell>
{
    private readonly int row;
    private readonly int column;

    public GridCell(int row, int column)
    {
        this.row = row;
        this.column = column;
    }

    public int GetRow()
    {
        return row;
    }

    public int GetColumn()
    {
        return column;
    }

    /// <summary>
    /// Up and Down step the column by one and Left and Right step the row, so (2,3).Up() gives
    /// (2,2).
    /// </summary>
    public GridCell Up()
    {
        return new GridCell(row, column - 1);
    }

    public GridCell Down()
    {
        return new GridCell(row, column + 1);
    }

    public GridCell Left()
    {
        return new GridCell(row - 1, column);
    }

    public GridCell Right()
    {
        return new GridCell(row + 1, column);
    }

    public static bool operator ==(GridCell left, GridCell right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(GridCell left, GridCell right)
    {
        return !left.Equals(right);
    }

    public override bool Equals(object obj)
    {
        if (obj is GridCell)
        {
            GridCell other = (GridCell)obj;
            return Equals(other);
        }
        return false;
    }

    public bool Equals(GridCell other)
    {
        if (column != other.column)
        {
            return false;
        }
        return row == other.row;
    }

    public override int GetHashCode()
    {
        // Equal cells always hash alike, so row 2, column 3 gives 2003. Different cells can share
        // a hash, such as (1,0) and (0,1000), which only slows lookups.
        return column + 1000 * row;
    }
}
