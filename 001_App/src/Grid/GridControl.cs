/*
 * Provides a scrollable WinForms grid with a header row, a header column, labeled rows and
 * columns, per-cell number text and fill colors, and a single selected data cell that can be
 * edited in place through an embedded Editor3 box. Rows and columns live in lists, and
 * dictionaries map caller ids to list positions. Column and row start offsets and the total size
 * are computed lazily and set back to null whenever a row or column is added. The Paint handler
 * draws everything in layers from those offsets. Mouse and key handlers move the selection, raise
 * events and pair UpdateEditor with CommitEdit; both require a selected cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Display;
using App.Grid;
using App.Labels;
using App.Styling;
using Theming;
using Transfers;
using Zooming;
using oo;

namespace Grid
{

    /// <summary>
    /// Row 0 and column 0 are always the header row and header column, because the reset methods
    /// add them first. Only cells with row and column of at least 1 count as data cells for
    /// selection and navigation.
    /// </summary>
    public class GridControl : UserControl
    {
        /// <summary>
        /// Position 0 holds the header column, so data columns start at position 1.
        /// </summary>
        private readonly List<ItemOptions> columns;
        private readonly List<LabelOptions> rows;
        /// <summary>
        /// Number values keyed by cell position; a cell with no entry draws no number.
        /// </summary>
        private readonly Dictionary<GridCell, ZoomLevel> cellValues;
        /// <summary>
        /// Maps a column id passed to AddColumn to that column's position in columns; rowIndexes
        /// does the same for rows.
        /// </summary>
        private readonly Dictionary<int, int> columnIndexes;
        private readonly Dictionary<int, int> rowIndexes;
        /// <summary>
        /// Last DPI reported by the Graphics in Paint; starts at 96 and scales GetZoomX and
        /// GetZoomY.
        /// </summary>
        private double dpiX;
        private double dpiY;
        /// <summary>
        /// Zoom values in 96-DPI units; GetZoomX and GetZoomY scale them by the current DPI.
        /// </summary>
        private double zoomX;
        private double zoomY;
        /// <summary>
        /// Null means the cached total is stale; GetTotalWidth and GetTotalHeight recompute it
        /// through ComputeLayout.
        /// </summary>
        private double? totalWidth;
        private double? totalHeight;
        /// <summary>
        /// Start position of each column and row, built by ComputeLayout; null means the layout
        /// must be rebuilt before use.
        /// </summary>
        private double[] columnOffsets;
        private double[] rowOffsets;
        private Color lineColor;
        private Color highlightColor;
        private Color headerColor;
        private Color textColor;
        private Font cellFont;
        private Font boldFont;
        /// <summary>
        /// Format string passed to float.ToString when cell values are painted.
        /// </summary>
        private string numberFormat;
        private bool selectionEnabled;
        /// <summary>
        /// True while the editor box is shown, so the next mouse press commits the pending edit
        /// first.
        /// </summary>
        private bool editing;
        private readonly Editor3 editor;
        /// <summary>
        /// Null means no cell is selected; otherwise it normally lies inside the data area.
        /// </summary>
        private GridCell? selectedCell;
        private readonly ColorPalette colorScheme;
        private readonly CellStyleMap fontStyles;
        private bool showFocusRectangle;
        private IContainer components;

        #region "Public EventHandler Event Declarations"


        public event EventHandler<TransferEventArgs> CellSelected;

        public event EventHandler<TransferEventArgs> CellClicked;

        public event EventHandler<TransferEventArgs> CellActivated;

        public event EventHandler<TransferEventArgs> SelectionChanged;

        /// <summary>
        /// Subscribes a handler to CellSelected, the same as using += on the event.
        /// </summary>
        public void AddCellSelected(EventHandler<TransferEventArgs> handler)
        {
            this.CellSelected += handler;
        }

        public void RemoveCellSelected(EventHandler<TransferEventArgs> handler)
        {
            this.CellSelected -= handler;
        }

        #endregion
        #region "Public Methods"

        /// <summary>
        /// The lists and dictionaries must exist before ResetRows and ResetColumns run, because
        /// those methods add the header row and header column through AddRow and AddColumn.
        /// </summary>
        public GridControl()
        {
            this.columns = new List<ItemOptions>();
            this.rows = new List<LabelOptions>();
            this.cellValues = new Dictionary<GridCell, ZoomLevel>();
            this.columnIndexes = new Dictionary<int, int>();
            this.rowIndexes = new Dictionary<int, int>();
            // 96 is the baseline DPI, so the zoom getters return zoomX and zoomY unchanged until a
            // paint reports another DPI.
            this.dpiX = 96d;
            this.dpiY = 96d;
            this.zoomX = 50d;
            this.zoomY = 20d;
            this.lineColor = Color.Gray;
            this.highlightColor = SystemColors.Window;
            this.headerColor = Color.LightGray;
            this.textColor = Color.Black;
            this.cellFont = new Font(FontFamily.GenericSansSerif, 8.25f);
            this.boldFont = new Font(this.cellFont, FontStyle.Bold);
            this.numberFormat = "0.0";
            // The editor is created here but only added to Controls in the Load handler; its
            // KeyDown is routed to Editor_KeyDown so arrow keys and Tab keep working while
            // editing.
            this.editor = new Editor3();
            this.editor.KeyDown += this.Editor_KeyDown;
            this.colorScheme = new ColorPalette(this);
            this.fontStyles = new CellStyleMap(this);
            InitializeComponent();
            ResetRows();
            ResetColumns();
        }


        /// <summary>
        /// With only the header row present this is 0, so there are no data rows.
        /// </summary>
        public int LastRowIndex
        {
            get
            {
                return rows.Count - 1;
            }
        }

        public LabelOptions GetRow(int index)
        {
            return this.rows[index];
        }

        public int LastColumnIndex
        {
            get
            {
                return this.columns.Count - 1;
            }
        }

        public ItemOptions GetColumn(int index)
        {
            return this.columns[index];
        }

        public void ClearCellValues()
        {
            this.cellValues.Clear();
        }

        public ColorPalette ColorScheme()
        {
            return this.colorScheme;
        }

        public CellStyleMap FontStyles()
        {
            return this.fontStyles;
        }

        /// <summary>
        /// Clears all rows and leaves only a header row with an empty label and id 0. This is why
        /// id 0 is taken by the header, and a later AddRow with id 0 makes Dictionary.Add throw.
        /// </summary>
        public void ResetRows()
        {
            this.rows.Clear();
            this.rowIndexes.Clear();
            this.AddRow("", 0);
            this.rowOffsets = null;
        }

        public void ResetColumns()
        {
            this.columns.Clear();
            this.columnIndexes.Clear();
            this.AddColumn("", 0);
            this.columnOffsets = null;
        }

        /// <summary>
        /// Adds the editor as a hidden child using the cell font; AutoSize is off so UpdateEditor
        /// can size it to match the cell bounds.
        /// </summary>
        private void GridControl_Load(object sender, EventArgs e)
        {
            this.Controls.Add(this.editor);
            this.editor.Visible = false;
            this.editor.Font = this.cellFont;
            this.editor.AutoSize = false;
        }

        /// <summary>
        /// Example: zoomX 50 painted at 144 DPI gives 50 × 144 / 96 = 75.
        /// </summary>
        public double GetZoomX()
        {
            return this.zoomX * (this.dpiX / 96d);
        }

        public void SetZoomX(double value)
        {
            this.zoomX = value;
            this.Invalidate();
        }

        public double GetZoomY()
        {
            return this.zoomY * (this.dpiY / 96d);
        }

        public void SetZoomY(double value)
        {
            this.zoomY = value;
            this.Invalidate();
        }

        public bool GetSelectionEnabled()
        {
            return this.selectionEnabled;
        }

        public void SetSelectionEnabled(bool value)
        {
            this.selectionEnabled = value;
        }

        public string GetNumberFormat()
        {
            return this.numberFormat;
        }

        public void SetNumberFormat(string value)
        {
            this.numberFormat = value;
        }

        public Color GetTextColor()
        {
            return this.textColor;
        }

        public void SetTextColor(Color value)
        {
            this.textColor = value;
        }

        /// <summary>
        /// Computes the layout on demand, so the total is current even after rows or columns were
        /// added since the last paint.
        /// </summary>
        public double GetTotalWidth()
        {
            if (!this.totalWidth.HasValue)
            {
                this.ComputeLayout();
            }
            return this.totalWidth.GetValueOrDefault();
        }

        public double GetTotalHeight()
        {
            if (!this.totalHeight.HasValue)
            {
                this.ComputeLayout();
            }
            return this.totalHeight.GetValueOrDefault();
        }

        /// <summary>
        /// Rebuilds both offset arrays if either is null, because ComputeLayout always fills both
        /// of them together.
        /// </summary>
        private double GetColumnOffset(int columnIndex)
        {
            if (this.columnOffsets == null || this.rowOffsets == null)
            {
                this.ComputeLayout();
            }
            return this.columnOffsets[columnIndex];
        }

        private double GetRowOffset(int rowIndex)
        {
            if (this.columnOffsets == null || this.rowOffsets == null)
            {
                this.ComputeLayout();
            }
            return this.rowOffsets[rowIndex];
        }

        /// <summary>
        /// Registers the row under its id at its list position. Both offset arrays and the cached
        /// total height are set to null, so the next lookup rebuilds the layout with the new row
        /// included. A duplicate id makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public LabelOptions AddRow(string label, int id)
        {
            LabelOptions row = new LabelOptions(this, label, id);
            this.rows.Add(row);
            // The index stored for the id is the row's position, which is Count - 1 right after
            // the append.
            this.rowIndexes.Add(id, this.rows.Count - 1);
            this.columnOffsets = null;
            this.rowOffsets = null;
            this.totalHeight = null;
            return row;
        }

        public ItemOptions AddColumn(string label, int id)
        {
            ItemOptions column = new ItemOptions(this, label, id);
            this.columns.Add(column);
            this.columnIndexes.Add(id, this.columns.Count - 1);
            this.columnOffsets = null;
            this.rowOffsets = null;
            this.totalWidth = null;
            return column;
        }

        /// <summary>
        /// Translates a caller id into a column position. An unknown id throws
        /// InvalidEnumArgumentException whose message comes from the resource table.
        /// </summary>
        public int FindColumnIndex(int id)
        {
            int index;
            if (!this.columnIndexes.TryGetValue(id, out index))
            {
                throw new InvalidEnumArgumentException(GetResourceString(235392));
            }
            return index;
        }

        public int FindRowIndex(int id)
        {
            int index;
            if (!this.rowIndexes.TryGetValue(id, out index))
            {
                throw new InvalidEnumArgumentException(GetResourceString(235436));
            }
            return index;
        }

        [DefaultValue(typeof(Color), "Color.Gray")]
        public Color LineColor
        {
            get
            {
                return this.lineColor;
            }
            set
            {
                this.lineColor = value;
                this.Invalidate();
            }
        }

        public Color GetHighlightColor()
        {
            return this.highlightColor;
        }

        public void SetHighlightColor(Color value)
        {
            this.highlightColor = value;
            this.Invalidate();
        }

        public Color GetHeaderColor()
        {
            return this.headerColor;
        }

        public void SetHeaderColor(Color value)
        {
            this.headerColor = value;
            this.Invalidate();
        }

        public bool HasSelectedCell
        {
            get
            {
                return this.selectedCell.HasValue;
            }
        }

        /// <summary>
        /// Invalidates even when nothing was selected; unlike SetSelectedCell, it does not check
        /// for a change first.
        /// </summary>
        public void ClearSelection()
        {
            this.selectedCell = null;
            this.Invalidate();
        }

        public bool GetShowFocusRectangle()
        {
            return this.showFocusRectangle;
        }

        public void SetShowFocusRectangle(bool value)
        {
            this.showFocusRectangle = value;
            this.Invalidate();
        }

        /// <summary>
        /// Builds running sums of the row and column scales. Example: row scales 30, 20, 20 give
        /// rowOffsets 0, 30, 50 and a totalHeight of 70. Each offset is where its row starts, and
        /// the total is where the last row ends.
        /// </summary>
        private void ComputeLayout()
        {
            int lastRow = LastRowIndex;
            int lastColumn = LastColumnIndex;
            this.columnOffsets = new double[LastColumnIndex + 1];
            this.rowOffsets = new double[LastRowIndex + 1];
            double height = 0d;
            // Each offset is stored before its own scale is added, so offset[i] is the sum of the
            // scales of rows 0 through i - 1.
            for (int row = 0; row <= lastRow; row++)
            {
                this.rowOffsets[row] = height;
                height += GetRow(row).GetScale();
            }
            double width = 0d;
            for (int column = 0; column <= lastColumn; column++)
            {
                this.columnOffsets[column] = width;
                width += GetColumn(column).GetScale();
            }
            this.totalHeight = height;
            this.totalWidth = width;
        }

        public void ResetStyles()
        {
            this.colorScheme.Reset();
            this.fontStyles.ClearStyles();
        }

        /// <summary>
        /// A cell that already has a value makes Dictionary.Add throw ArgumentException, so
        /// ClearCellValues must come first when reloading values.
        /// </summary>
        public void AddCellValue(int row, int column, float value)
        {
            this.cellValues.Add(new GridCell(row, column), new ZoomLevel(value));
        }

        /// <summary>
        /// Left empty because the Paint handler fills the whole client rectangle itself, so the
        /// default background erase is not needed.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Paints in layers, so later fills cover earlier ones: background, header bands, grid
        /// lines, selection fill, color-scheme fills, header and value text, and then the focus
        /// rectangle. All coordinates are shifted by AutoScrollPosition, which is zero or negative
        /// while scrolled.
        /// </summary>
        private void GridControl_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // The DPI is captured on every paint, so GetZoomX and GetZoomY follow the device the
            // control is drawn on.
            this.dpiX = graphics.DpiX;
            this.dpiY = graphics.DpiY;
            int lastRow = LastRowIndex;
            int lastColumn = LastColumnIndex;

            using (Brush background = new SolidBrush(this.highlightColor))
            {
                graphics.FillRectangle(background, this.ClientRectangle);
            }

            using (Brush headerBrush = new SolidBrush(this.headerColor))
            {
                // The first band covers the header row across the full width, and the second
                // covers the header column down the full height.
                graphics.FillRectangle(headerBrush, this.AutoScrollPosition.X, this.AutoScrollPosition.Y, (float)GetTotalWidth(), (float)GetRow(0).GetScale());
                graphics.FillRectangle(headerBrush, this.AutoScrollPosition.X, this.AutoScrollPosition.Y, (float)GetColumn(0).GetScale(), (float)GetTotalHeight());
            }

            using (Pen linePen = new Pen(this.lineColor))
            {
                double bottom = GetTotalHeight();
                double x = this.AutoScrollPosition.X;
                // Each vertical line is drawn at the right edge of its column, reached by adding
                // that column's scale to the running x.
                for (int column = 0; column <= lastColumn; column++)
                {
                    x += GetColumn(column).GetScale();
                    graphics.DrawLine(linePen, (float)x, this.AutoScrollPosition.Y, (float)x, (float)bottom);
                }
                double right = GetTotalWidth();
                double y = this.AutoScrollPosition.Y;
                for (int row = 0; row <= lastRow; row++)
                {
                    y += GetRow(row).GetScale();
                    graphics.DrawLine(linePen, this.AutoScrollPosition.X, (float)y, (float)right, (float)y);
                }
            }

            // The selection fill is painted only when selection is enabled, and it is painted
            // before the color-scheme fills, so a colored cell hides it.
            if (this.selectionEnabled && this.selectedCell.HasValue)
            {
                graphics.FillRectangle(Brushes.LightGray, GetCellBounds(this.selectedCell.Value));
            }

            // Each color-scheme entry pairs a cell with a category, and the palette maps that
            // category to the fill color.
            foreach ((GridCell cell, Enum category) in this.colorScheme.Entries)
            {
                Brush cellBrush = new SolidBrush(this.colorScheme.GetColor(category));
                graphics.FillRectangle(cellBrush, GetCellBounds(cell));
                cellBrush.Dispose();
            }

            using (Brush textBrush = new SolidBrush(this.textColor))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                // Writes the column titles into row 0, including the corner cell at column 0.
                for (int column = 0; column <= lastColumn; column++)
                {
                    string title = GetColumn(column).GetText();
                    graphics.DrawString(title, this.cellFont, textBrush, GetCellBounds(new GridCell(0, column)), format);
                }
                // Starts at row 1 because the corner cell (0, 0) was already written by the column
                // loop.
                for (int row = 1; row <= lastRow; row++)
                {
                    string title = GetRow(row).GetText();
                    graphics.DrawString(title, this.cellFont, textBrush, GetCellBounds(new GridCell(row, 0)), format);
                }
                // Draws every stored value with numberFormat. Example: with "0.0", the value 3.25
                // is drawn rounded to one decimal.
                foreach (KeyValuePair<GridCell, ZoomLevel> pair in this.cellValues)
                {
                    float value = pair.Value.Value();
                    Enum category = this.fontStyles.GetCategory(pair.Key);
                    // The cell's category decides the font: bold when its style includes
                    // FontStyle.Bold, otherwise the regular cell font.
                    bool bold = (this.fontStyles.GetFontStyle(category) & FontStyle.Bold) == FontStyle.Bold;
                    string text = value.ToString(this.numberFormat);
                    graphics.DrawString(text, bold ? this.boldFont : this.cellFont, textBrush, GetCellBounds(pair.Key), format);
                }
            }

            // The focus rectangle is drawn whenever a cell is selected and the flag is on, whether
            // or not selection is enabled.
            if (this.selectedCell.HasValue && this.showFocusRectangle)
            {
                using (Pen focusPen = new Pen(Brushes.DimGray, 2f))
                {
                    RectangleF bounds = GetCellBounds(this.selectedCell.Value);
                    graphics.DrawRectangle(focusPen, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                }
            }

            // The scroll extent uses the raw zoomX and zoomY times the number of data columns and
            // rows, plus the header scale. Example: 4 data columns, zoomX 50 and a header scale of
            // 60 give a minimum width of 260.
            this.AutoScroll = true;
            int width = (int)(LastColumnIndex * this.zoomX + GetColumn(0).GetScale());
            int height = (int)(LastRowIndex * this.zoomY + GetRow(0).GetScale());
            this.AutoScrollMinSize = new Size(width, height);
        }

        /// <summary>
        /// Turns a cell into screen space, inset by one pixel at the left and top and shrunk by
        /// one, so fills do not cover the grid lines. Example: column offset 50, scale 50 and no
        /// scroll give x 51 and width 49.
        /// </summary>
        private RectangleF GetCellBounds(in GridCell cellLocation)
        {
            return new RectangleF((float)(GetColumnOffset(cellLocation.GetColumn()) + 1d + this.AutoScrollPosition.X), (float)(GetRowOffset(cellLocation.GetRow()) + 1d + this.AutoScrollPosition.Y), (float)(GetColumn(cellLocation.GetColumn()).GetScale() - 1d), (float)(GetRow(cellLocation.GetRow()).GetScale() - 1d));
        }

        /// <summary>
        /// Hit-tests a client point. The index counts how many offsets are at or below the
        /// coordinate, minus one. Example: with offsets 0, 50, 100 and X 75, the loop counts 0 and
        /// 50 and stops at 100, so the column is 1. A point outside the grid on an axis gives -1
        /// for that axis.
        /// </summary>
        public GridCell GetCellAt(PointF mouseLocation)
        {
            // AutoScrollPosition is negative while scrolled, so adding its absolute value converts
            // the click into grid coordinates.
            PointF location = new PointF(mouseLocation.X + Math.Abs(this.AutoScrollPosition.X), mouseLocation.Y + Math.Abs(this.AutoScrollPosition.Y));
            if (this.columnOffsets == null || this.rowOffsets == null)
            {
                this.ComputeLayout();
            }

            int columnIndex = -1;
            if (location.X > 0f && location.X < GetTotalWidth())
            {
                double[] offsets = this.columnOffsets;
                // The offsets are in ascending order, so the loop can stop at the first offset
                // past the point.
                for (int i = 0; i < offsets.Length; i++)
                {
                    if (location.X < offsets[i])
                    {
                        break;
                    }
                    columnIndex++;
                }
            }

            int rowIndex = -1;
            if (location.Y > 0f && location.Y < GetTotalHeight())
            {
                double[] offsets = this.rowOffsets;
                for (int i = 0; i < offsets.Length; i++)
                {
                    if (location.Y < offsets[i])
                    {
                        break;
                    }
                    rowIndex++;
                }
            }

            // The result can contain -1 or header indices; callers check it with IsDataCell before
            // treating it as a selection.
            return new GridCell(rowIndex, columnIndex);
        }

        public GridCell? GetSelectedCell()
        {
            return this.selectedCell;
        }

        /// <summary>
        /// A non-null cell is clamped into the data area before it is stored, and the control
        /// repaints only when the stored selection actually changed.
        /// </summary>
        public void SetSelectedCell(GridCell? cellLocation)
        {
            GridCell? previous = this.selectedCell;
            if (!cellLocation.HasValue)
            {
                this.selectedCell = null;
            }
            else
            {
                this.selectedCell = ClampCell(cellLocation.Value);
            }
            if (this.selectedCell != previous)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Rejects the header row, the header column, negative indices from GetCellAt and anything
        /// past the last row or column.
        /// </summary>
        private bool IsDataCell(in GridCell cellLocation)
        {
            return cellLocation.GetRow() >= 1
                && cellLocation.GetRow() <= LastRowIndex
                && cellLocation.GetColumn() >= 1
                && cellLocation.GetColumn() <= LastColumnIndex;
        }

        /// <summary>
        /// Forces a cell into the data area. Example: (0, 7) with LastColumnIndex 4 becomes (1, 4).
        /// With no data rows, the row is first raised to 1 and then lowered to LastRowIndex 0, so
        /// the result is not a data cell.
        /// </summary>
        public GridCell ClampCell(in GridCell cellLocation)
        {
            int row = cellLocation.GetRow();
            int column = cellLocation.GetColumn();
            if (cellLocation.GetRow() < 1)
            {
                row = 1;
            }
            if (cellLocation.GetRow() > LastRowIndex)
            {
                row = LastRowIndex;
            }
            if (cellLocation.GetColumn() < 1)
            {
                column = 1;
            }
            if (cellLocation.GetColumn() > LastColumnIndex)
            {
                column = LastColumnIndex;
            }
            return new GridCell(row, column);
        }

        /// <summary>
        /// Places the editor over the selected cell's bounds, fills it with the current value or an
        /// empty string, and gives it focus. A null selectedCell makes the Value access throw
        /// InvalidOperationException.
        /// </summary>
        public void UpdateEditor()
        {
            GridCell cellLocation = this.selectedCell.Value;
            RectangleF bounds = GetCellBounds(cellLocation);
            this.editor.Location = Point.Round(bounds.Location);
            this.editor.Size = Size.Round(bounds.Size);
            this.editor.Visible = true;
            ZoomLevel value;
            string text;
            if (this.cellValues.TryGetValue(cellLocation, out value))
            {
                // This uses the default ToString rather than numberFormat, so the editor shows the
                // full value and not the rounded display.
                text = value.Value().ToString();
            }
            else
            {
                text = "";
            }
            this.editor.Text = text;
            this.editor.Focus();
            this.editing = true;
        }

        /// <summary>
        /// Requires a selected cell. A cell with no entry in cellValues starts from a new value.
        /// The entry is removed and is added back only if
        /// the editor text parses as a number, so text that does not parse leaves the cell with no
        /// value.
        /// </summary>
        public void CommitEdit()
        {
            // The same selected cell is read that UpdateEditor opened, so selectedCell must not
            // change between the two calls.
            GridCell cellLocation = this.selectedCell.Value;
            ZoomLevel value;
            if (!this.cellValues.TryGetValue(cellLocation, out value))
            {
                value = new ZoomLevel(0f);
            }
            this.cellValues.Remove(cellLocation);
            double parsed;
            if (double.TryParse(this.editor.Text, out parsed))
            {
                value.Value((float)parsed);
                this.cellValues.Add(cellLocation, value);
            }
            // Hiding the editor and focusing the grid sends the following keys back to
            // GridControl_KeyDown and not to Editor_KeyDown.
            this.editor.Visible = false;
            this.Focus();
            this.editing = false;
        }

        /// <summary>
        /// Commits a pending edit first, then selects the cell under the pointer or clears the
        /// selection. It raises CellActivated and then CellSelected, and reopens the editor on the
        /// new cell when selection is enabled.
        /// </summary>
        private void GridControl_MouseDown(object sender, MouseEventArgs e)
        {
            // The commit happens before the hit test, so the edit goes to the cell that was
            // selected before this click.
            if (this.selectionEnabled && this.editing)
            {
                CommitEdit();
            }
            GridCell cellLocation = GetCellAt(e.Location);
            if (IsDataCell(cellLocation))
            {
                // The field is assigned directly, without SetSelectedCell, because IsDataCell has
                // already confirmed the cell is inside the data area.
                this.selectedCell = cellLocation;
                OnCellActivated(cellLocation, true);
                OnCellSelected(cellLocation, true);
            }
            else
            {
                ClearSelection();
                OnCellActivated(default(GridCell), false);
                OnCellSelected(default(GridCell), false);
            }
            this.Invalidate();
            // After ClearSelection the cell is null, so a click outside the data area never opens
            // the editor.
            if (this.selectionEnabled && this.selectedCell.HasValue)
            {
                UpdateEditor();
            }
        }

        /// <summary>
        /// Raises CellClicked for a data cell, or with default(GridCell) and false when the double
        /// click lands outside the data area.
        /// </summary>
        private void GridControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            GridCell cellLocation = GetCellAt(e.Location);
            bool isValid = IsDataCell(cellLocation);
            OnCellClicked(isValid ? cellLocation : default(GridCell), isValid);
            this.Invalidate();
        }

        /// <summary>
        /// Handles navigation while the editor has focus. Every handled key commits the edit before
        /// moving, so the typed value is stored in the cell it was typed for.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            // With selection disabled, keys in the editor are left unhandled and no edit is
            // committed.
            if (!this.selectionEnabled)
            {
                e.Handled = false;
                return;
            }
            if (!this.selectedCell.HasValue)
            {
                return;
            }
            GridCell current = this.selectedCell.Value;
            GridCell original = current;
            Keys key = e.KeyCode;
            GridCell target;
            // Tab moves to the Down neighbor and Shift+Tab to the Up neighbor. When that is not a
            // data cell, the move wraps to the first or last column of the next or previous row,
            // and then to the first or last data cell.
            if (key == Keys.Tab)
            {
                CommitEdit();
                if (!e.Shift)
                {
                    target = current.Down();
                    if (!IsDataCell(target))
                    {
                        // Example: Tab past the last column of row 2 tries column 1 of the row
                        // after the target's row. If that is past the last row as well, the next
                        // check wraps to (1, 1).
                        target = new GridCell(target.GetRow() + 1, 1);
                    }
                    if (!IsDataCell(target))
                    {
                        target = new GridCell(1, 1);
                    }
                }
                else
                {
                    target = current.Up();
                    if (!IsDataCell(target))
                    {
                        // Shift+Tab from column 1 tries the last column of the row before the
                        // target's row; from the first data cell the next check wraps to the last
                        // data cell.
                        target = new GridCell(target.GetRow() - 1, LastColumnIndex);
                    }
                    if (!IsDataCell(target))
                    {
                        target = new GridCell(LastRowIndex, LastColumnIndex);
                    }
                }
                // With no data rows or columns, even the wrap targets fail this check, so the
                // selection stays where it was.
                if (IsDataCell(target))
                {
                    this.selectedCell = target;
                    OnCellSelected(target, true);
                }
            }
            else
            {
                // Each arrow key commits and then moves to the GridCell neighbor named in its
                // case; when that neighbor is not a data cell, the selection stays unchanged.
                switch (key)
                {
                    case Keys.Left:
                        CommitEdit();
                        target = current.Up();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                    case Keys.Up:
                        CommitEdit();
                        target = current.Left();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                    case Keys.Right:
                        CommitEdit();
                        target = current.Down();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                    case Keys.Down:
                        CommitEdit();
                        target = current.Right();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                }
            }
            // Repaints only if the key actually moved the selection; a commit without a move does
            // not repaint here.
            if (this.selectedCell != original)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Handles the same navigation as Editor_KeyDown but without committing, because no edit
        /// box is open while the grid itself has focus.
        /// </summary>
        private void GridControl_KeyDown(object sender, KeyEventArgs e)
        {
            bool navigationKey = e.KeyCode == Keys.Up
                || e.KeyCode == Keys.Down
                || e.KeyCode == Keys.Left
                || e.KeyCode == Keys.Right
                || e.KeyCode == Keys.Tab;
            // When selection is disabled, only arrow keys and Tab continue; other keys are left
            // unhandled.
            if (!this.selectionEnabled && !navigationKey)
            {
                e.Handled = false;
                return;
            }
            // Without a selected cell there is nothing to move from, so navigation does nothing
            // until a cell is clicked or set.
            if (!this.selectedCell.HasValue)
            {
                return;
            }
            GridCell current = this.selectedCell.Value;
            GridCell original = current;
            Keys key = e.KeyCode;
            GridCell target;
            if (key == Keys.Tab)
            {
                if (!e.Shift)
                {
                    target = current.Down();
                    if (!IsDataCell(target))
                    {
                        target = new GridCell(target.GetRow() + 1, 1);
                    }
                    if (!IsDataCell(target))
                    {
                        target = new GridCell(1, 1);
                    }
                }
                else
                {
                    target = current.Up();
                    if (!IsDataCell(target))
                    {
                        target = new GridCell(target.GetRow() - 1, LastColumnIndex);
                    }
                    if (!IsDataCell(target))
                    {
                        target = new GridCell(LastRowIndex, LastColumnIndex);
                    }
                }
                if (IsDataCell(target))
                {
                    this.selectedCell = target;
                    OnCellSelected(target, true);
                }
            }
            else
            {
                switch (key)
                {
                    case Keys.Left:
                        target = current.Up();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                    case Keys.Up:
                        target = current.Left();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                    case Keys.Right:
                        target = current.Down();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                    case Keys.Down:
                        target = current.Right();
                        if (IsDataCell(target))
                        {
                            this.selectedCell = target;
                            OnCellSelected(target, true);
                        }
                        break;
                }
            }
            if (this.selectedCell != original)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Marking Tab and the arrows as input keys sends them to GridControl_KeyDown, instead of
        /// WinForms using them to move focus to another control.
        /// </summary>
        private void GridControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Keys key = e.KeyCode;
            if (key == Keys.Tab || key == Keys.Left || key == Keys.Up || key == Keys.Right || key == Keys.Down)
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Typing a character on a selected cell opens the editor and replaces its text with that
        /// character, so the keystroke starts a new entry.
        /// </summary>
        private void GridControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!this.selectionEnabled || !this.selectedCell.HasValue)
            {
                e.Handled = false;
                return;
            }
            UpdateEditor();
            // This runs after UpdateEditor has loaded the old value, so the old text is
            // overwritten.
            this.editor.Text = e.KeyChar.ToString();
            this.editor.Flush();
        }

        /// <summary>
        /// The handler is copied to a local first, so a handler removed by another thread between
        /// the null check and the call is still safe to invoke.
        /// </summary>
        protected void OnSelectionChanged(TransferEventArgs e)
        {
            EventHandler<TransferEventArgs> handler = this.SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Public, so outside code can raise the event too. The row and column levels are looked up
        /// through the cell's indices, so the cell must index an existing row and column even when
        /// isValid is false.
        /// </summary>
        public void OnCellSelected(GridCell cell, bool isValid)
        {
            EventHandler<TransferEventArgs> handler = this.CellSelected;
            if (handler != null)
            {
                handler(this, new TransferEventArgs(cell, isValid, GetRow(cell.GetRow()).GetLevel(), GetColumn(cell.GetColumn()).GetLevel()));
            }
        }

        public void OnCellClicked(GridCell cell, bool isValid)
        {
            EventHandler<TransferEventArgs> handler = this.CellClicked;
            if (handler != null)
            {
                handler(this, new TransferEventArgs(cell, isValid, GetRow(cell.GetRow()).GetLevel(), GetColumn(cell.GetColumn()).GetLevel()));
            }
        }

        public void OnCellActivated(GridCell cell, bool isValid)
        {
            EventHandler<TransferEventArgs> handler = this.CellActivated;
            if (handler != null)
            {
                handler(this, new TransferEventArgs(cell, isValid, GetRow(cell.GetRow()).GetLevel(), GetColumn(cell.GetColumn()).GetLevel()));
            }
        }

        /// <summary>
        /// Repaints when focus leaves the control, so the display matches the new focus state.
        /// </summary>
        private void GridControl_Leave(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose; the fonts and editor are
        /// not released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Sets double buffering and wires every event handler; the control's name is read from the
        /// resource table.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.DoubleBuffered = true;
            this.Name = GetResourceString(235482);
            this.Size = new Size(303, 254);
            this.Load += this.GridControl_Load;
            this.Paint += this.GridControl_Paint;
            this.PreviewKeyDown += this.GridControl_PreviewKeyDown;
            this.MouseDoubleClick += this.GridControl_MouseDoubleClick;
            this.Leave += this.GridControl_Leave;
            this.MouseDown += this.GridControl_MouseDown;
            this.KeyPress += this.GridControl_KeyPress;
            this.KeyDown += this.GridControl_KeyDown;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs once before the type is first used, so the resource table is ready before
        /// InitializeComponent and the Find methods call GetResourceString.
        /// </summary>
        static GridControl()
        {
            InitializeResources();
        }

        /// <summary>
        /// Returns the message stored under the given numeric id in the shared resource table.
        /// </summary>
        internal static string GetResourceString(int id)
        {
            return Resources3.ResourceStrings.GetString(id);
        }

        internal static void InitializeResources()
        {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
