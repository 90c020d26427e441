/*
 * Models a grid of columns, rows and cells where every cell exists from construction and is looked
 * up by a coordinate key. The constructor validates the counts, builds the column and row lists,
 * and fills the cell dictionary for every column/row pair, so later lookups need no creation step.
 * Column2 holds per-column layout and font, Row2 holds visibility, and Cell2 holds text that can
 * be backed by a MigraDocCore paragraph. The remaining accessors on Table2 read or write single
 * fields without validation, so any value is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tables2
{
    public partial class Table2
    {
        /// <summary>
        /// The table layouts that DocumentBuilder gives a style each; a new table is Normal.
        /// </summary>
        public enum TableHost
        {
            Normal,
            Compact,
            Dense
        }

        private bool shown;
        private bool locked;
        private TableHost host;
        private bool dirty;
        private int defaultSize;
        private readonly List<Row2> rows;
        private readonly List<Column2> columns;
        /// <summary>
        /// Holds one entry per column/row pair from construction on; nothing shown adds or removes
        /// entries afterwards.
        /// </summary>
        private readonly Dictionary<CellKey, Cell2> cells;

        public Table2(int columnCount, int rowCount)
        {
            // default(TableHost) is the member with value 0, which is Normal because it is
            // declared first.
            host = default(TableHost);
            dirty = true;
            defaultSize = 75;
            // Either count at zero or below is rejected before any list is built, so a table
            // always has at least one column and one row.
            if (columnCount <= 0 || rowCount <= 0)
                throw new ArgumentException((string)Resources3.ResourceStrings.xhw(64440));

            cells = new Dictionary<CellKey, Cell2>();
            columns = new List<Column2>();
            rows = new List<Row2>();

            for (int c = 0; c < columnCount; c++)
                columns.Add(new Column2());
            for (int r = 0; r < rowCount; r++)
                rows.Add(new Row2());

            // Keys are built as (column, row) here and in GetCell, so both sides pass arguments in
            // the same order and lookups match. For example, a 3-column, 2-row table gets 6 cells.
            for (int row = 0; row < rowCount; row++)
                for (int column = 0; column < columnCount; column++)
                    cells[new CellKey(column, row)] = new Cell2();
        }

        public TableHost GetHost()
        {
            return host;
        }

        public void SetHost(TableHost value)
        {
            host = value;
        }

        public bool IsShown()
        {
            return shown;
        }

        public void SetShown(bool value)
        {
            shown = value;
        }

        public bool IsLocked()
        {
            return locked;
        }

        public void SetLocked(bool value)
        {
            locked = value;
        }

        public bool IsDirty()
        {
            return dirty;
        }

        public void SetDirty(bool value)
        {
            dirty = value;
        }

        public int GetDefaultSize()
        {
            return defaultSize;
        }

        public void SetDefaultSize(int value)
        {
            defaultSize = value;
        }

        public int GetColumnCount()
        {
            return columns.Count;
        }

        public int GetRowCount()
        {
            return rows.Count;
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for any pair outside the sizes given
        /// to the constructor.
        /// </summary>
        public Cell2 GetCell(int column, int row)
        {
            return cells[new CellKey(column, row)];
        }

        /// <summary>
        /// Indexes the list directly, so an index outside 0 to count minus one throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Column2 GetColumn(int index)
        {
            return columns[index];
        }

        public Row2 GetRow(int index)
        {
            return rows[index];
        }

        /// <summary>
        /// The query is deferred, so later SetVisible calls change what it yields. Columns start
        /// hidden, so this yields nothing until SetVisible(true) is called on some column.
        /// </summary>
        public IEnumerable<Column2> GetVisibleColumns()
        {
            return columns.Where(c => c.IsVisible());
        }

        public class Column2
        {
            private int width;
            private bool visible;
            private bool highlighted;
            private MigraDocCore.DocumentObjectModel.ParagraphAlignment alignment;
            private MigraDocCore.DocumentObjectModel.Font font;
            public int Width
            {
                get
                {
                    return width;
                }
                set
                {
                    width = value;
                }
            }

            public bool IsVisible()
            {
                return visible;
            }

            public void SetVisible(bool value)
            {
                visible = value;
            }

            public MigraDocCore.DocumentObjectModel.ParagraphAlignment GetAlignment()
            {
                return alignment;
            }

            public void SetAlignment(MigraDocCore.DocumentObjectModel.ParagraphAlignment value)
            {
                alignment = value;
            }

            public bool IsHighlighted()
            {
                return highlighted;
            }

            public void SetHighlighted(bool value)
            {
                highlighted = value;
            }

            public MigraDocCore.DocumentObjectModel.Font GetFont()
            {
                return font;
            }

            public void SetFont(MigraDocCore.DocumentObjectModel.Font value)
            {
                font = value;
            }

            /// <summary>
            /// Starts each column at width 75 with a fresh Font; visible and highlighted stay false
            /// and alignment takes its enum default.
            /// </summary>
            public Column2()
            {
                width = 75;
                font = new MigraDocCore.DocumentObjectModel.Font();
            }
        }

        /// <summary>
        /// Visibility starts false, the same as in Column2.
        /// </summary>
        public class Row2
        {
            private bool visible;

            public bool IsVisible()
            {
                return visible;
            }

            public void SetVisible(bool value)
            {
                visible = value;
            }
        }

        public class Cell2
        {
            private string text;
            private MigraDocCore.DocumentObjectModel.Color? shadingColor;
            private MigraDocCore.DocumentObjectModel.Color? borderColor;
            private int columnSpan;
            private int rowSpan;
            private MigraDocCore.DocumentObjectModel.Paragraph paragraph;

            /// <summary>
            /// A set paragraph takes priority, and the plain text field is then ignored. Text
            /// elements are read at the top level and one level inside FormattedText; any other
            /// element is skipped. For example, Text "Ab" followed by FormattedText holding Text
            /// "c" gives "Abc".
            /// </summary>
            public string GetText()
            {
                if (paragraph != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (MigraDocCore.DocumentObjectModel.DocumentObject item in ((MigraDocCore.DocumentObjectModel.Paragraph)paragraph).Elements)
                        if (item is MigraDocCore.DocumentObjectModel.Text)
                            sb.Append(((MigraDocCore.DocumentObjectModel.Text)item).Content);
                        else if (item is MigraDocCore.DocumentObjectModel.FormattedText)
                            foreach (MigraDocCore.DocumentObjectModel.DocumentObject item2 in ((MigraDocCore.DocumentObjectModel.FormattedText)item).Elements)
                                if (item2 is MigraDocCore.DocumentObjectModel.Text)
                                    sb.Append(((MigraDocCore.DocumentObjectModel.Text)item2).Content);
                    return sb.ToString();
                }
                // Reached only without a paragraph; this is null until SetText is called.
                return text;
            }

            /// <summary>
            /// Always stores the plain text. With a paragraph present, it also swaps in a new
            /// Paragraph holding only the new text, so any paragraph object a caller obtained
            /// earlier is no longer the one this cell uses.
            /// </summary>
            public void SetText(string value)
            {
                text = value;
                if (paragraph != null)
                {
                    // The format is cloned before the old paragraph is replaced, so the new
                    // paragraph keeps the old paragraph format. Inline formatting on the old
                    // elements is lost.
                    MigraDocCore.DocumentObjectModel.ParagraphFormat paraforcu = ((MigraDocCore.DocumentObjectModel.Paragraph)paragraph).Format.Clone();
                    paragraph = new MigraDocCore.DocumentObjectModel.Paragraph();
                    ((MigraDocCore.DocumentObjectModel.Paragraph)paragraph).Format = paraforcu;
                    ((MigraDocCore.DocumentObjectModel.Paragraph)paragraph).AddText(value);
                }
            }

            public MigraDocCore.DocumentObjectModel.Paragraph GetParagraph()
            {
                return paragraph;
            }

            /// <summary>
            /// After this call, GetText reads from the paragraph and not from any earlier SetText
            /// value.
            /// </summary>
            public void SetParagraph(MigraDocCore.DocumentObjectModel.Paragraph value)
            {
                paragraph = value;
            }

            public MigraDocCore.DocumentObjectModel.Color? GetShadingColor()
            {
                return shadingColor;
            }

            public void SetShadingColor(MigraDocCore.DocumentObjectModel.Color? value)
            {
                shadingColor = value;
            }

            public MigraDocCore.DocumentObjectModel.Color? GetBorderColor()
            {
                return borderColor;
            }

            public void SetBorderColor(MigraDocCore.DocumentObjectModel.Color? value)
            {
                borderColor = value;
            }

            public int GetColumnSpan()
            {
                return columnSpan;
            }

            /// <summary>
            /// No range check is made here; zero or negative spans are stored as given.
            /// </summary>
            public void SetColumnSpan(int value)
            {
                columnSpan = value;
            }

            public int GetRowSpan()
            {
                return rowSpan;
            }

            public void SetRowSpan(int value)
            {
                rowSpan = value;
            }

            /// <summary>
            /// Both spans start at 1, which means the cell covers only its own position.
            /// </summary>
            public Cell2()
            {
                columnSpan = 1;
                rowSpan = 1;
            }
        }

        /// <summary>
        /// Used only as the cells dictionary key. Both fields are compared by the struct's default
        /// value equality, so two keys with equal numbers find the same cell.
        /// </summary>
        private readonly struct CellKey
        {
            private readonly int row;
            private readonly int column;

            /// <summary>
            /// Table2 passes the column index first; the fields are only compared for equality,
            /// never read by position here.
            /// </summary>
            public CellKey(int row, int column)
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
        }
    }
}
