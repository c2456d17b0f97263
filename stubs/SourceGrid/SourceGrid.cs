// Stand-in for the SourceGrid grid library (not served here): only the types and members ZALRANEX.Spreadsheet calls.
// Cell values, spans and selection are kept here; display and editing are handed on to a WinForms DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SourceGrid
{
    [Flags]
    public enum ClipboardMode { None = 0, Copy = 1, Cut = 2, Paste = 4, Delete = 8, All = Copy | Cut | Paste | Delete }
    public enum CellOptimizeMode { ForRows, ForColumns }
    public enum GridSelectionMode { Cell, Row, Column }
    [Flags]
    public enum EditableMode { None = 0, Focus = 1, SingleClick = 2, DoubleClick = 4, AnyKey = 8, F2Key = 16 }

    public struct Position : IEquatable<Position>
    {
        /// <summary>No position: the default value.</summary>
        public static readonly Position Empty = new Position();
        public Position(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
        public bool Equals(Position o) { return Row == o.Row && Column == o.Column; }
        public override bool Equals(object o) { return o is Position && Equals((Position)o); }
        public override int GetHashCode() { return Row * 7919 + Column; }
        public static bool operator ==(Position a, Position b) { return a.Equals(b); }
        public static bool operator !=(Position a, Position b) { return !a.Equals(b); }
    }

    public struct Range
    {
        public Range(Position start, Position end)
        {
            Start = new Position(Math.Min(start.Row, end.Row), Math.Min(start.Column, end.Column));
            End = new Position(Math.Max(start.Row, end.Row), Math.Max(start.Column, end.Column));
        }
        public Position Start { get; }
        public Position End { get; }
        public bool Contains(Position p) { return p.Row >= Start.Row && p.Row <= End.Row && p.Column >= Start.Column && p.Column <= End.Column; }
        public List<Position> GetCellsPositions()
        {
            var l = new List<Position>();
            for (int r = Start.Row; r <= End.Row; r++)
                for (int c = Start.Column; c <= End.Column; c++)
                    l.Add(new Position(r, c));
            return l;
        }
    }

    public class RangeRegion
    {
        internal readonly List<Range> Ranges = new List<Range>();
        public List<Position> GetCellsPositions() { return Ranges.SelectMany(r => r.GetCellsPositions()).Distinct().ToList(); }
    }

    public class IndexRangeEventArgs : EventArgs
    {
        public IndexRangeEventArgs(int startIndex, int count) { StartIndex = startIndex; Count = count; }
        public int StartIndex { get; }
        public int Count { get; }
    }
    public delegate void IndexRangeEventHandler(object sender, IndexRangeEventArgs e);

    public class CellContext
    {
        public CellContext(Grid grid, Position position, Cells.Cell cell) { Grid = grid; Position = position; Cell = cell; }
        public Grid Grid { get; }
        public Position Position { get; }
        public Cells.Cell Cell { get; }
        /// <summary>The cell's area: its position widened by its spans.</summary>
        public Range CellRange
        {
            get { return Cell == null ? new Range(Position, Position) : new Range(Position, new Position(Position.Row + Cell.RowSpan - 1, Position.Column + Cell.ColumnSpan - 1)); }
        }
    }

    public class RowInfo
    {
        readonly Grid grid;
        internal RowInfo(Grid grid) { this.grid = grid; }
        public int Index { get { return grid.Rows.IndexOf(this); } }
        public int Height { get; set; } = 22;
    }

    public class ColumnInfo
    {
        readonly Grid grid;
        internal ColumnInfo(Grid grid) { this.grid = grid; }
        public int Index { get { return grid.Columns.IndexOf(this); } }
        public int Width { get; set; } = 80;
        public int MinimalWidth { get; set; }
    }

    public class RowInfoCollection
    {
        readonly Grid grid;
        readonly List<RowInfo> list = new List<RowInfo>();
        internal RowInfoCollection(Grid grid) { this.grid = grid; }
        public event IndexRangeEventHandler RowsAdded;
        public event IndexRangeEventHandler RowsRemoved;
        public int Count { get { return list.Count; } }
        public RowInfo this[int index] { get { return list[index]; } }
        public int IndexOf(RowInfo row) { return list.IndexOf(row); }
        public void Insert(int index) { InsertRange(index, 1); }
        public void InsertRange(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                list.Insert(index + i, new RowInfo(grid));
                grid.cells.Insert(index + i, new List<Cells.Cell>(new Cells.Cell[grid.Columns.Count]));
            }
            grid.ViewChanged();
            RowsAdded?.Invoke(grid, new IndexRangeEventArgs(index, count));
        }
        public void Remove(int index)
        {
            list.RemoveAt(index);
            grid.cells.RemoveAt(index);
            grid.ViewChanged();
            RowsRemoved?.Invoke(grid, new IndexRangeEventArgs(index, 1));
        }
        /// <summary>Fits the row height to the tallest text in it (when the grid is next shown).</summary>
        public void AutoSizeRow(int row)
        {
            grid.pendingSizes.Add(list[row]);
            grid.ViewChanged();
        }

        internal void Fit(RowInfo info)
        {
            int row = IndexOf(info), h = 0;
            if (row < 0) return;
            for (int c = 0; c < grid.Columns.Count; c++)
                if (grid[row, c] != null && grid[row, c].RowSpan == 1)
                    h = Math.Max(h, TextRenderer.MeasureText(grid[row, c].DisplayText, grid.Font).Height);
            info.Height = Math.Max(22, h + 8);
        }
    }

    public class ColumnInfoCollection
    {
        readonly Grid grid;
        readonly List<ColumnInfo> list = new List<ColumnInfo>();
        internal ColumnInfoCollection(Grid grid) { this.grid = grid; }
        public event IndexRangeEventHandler ColumnsAdded;
        public event IndexRangeEventHandler ColumnsRemoved;
        public int Count { get { return list.Count; } }
        public ColumnInfo this[int index] { get { return list[index]; } }
        public int IndexOf(ColumnInfo column) { return list.IndexOf(column); }
        public void Insert(int index) { InsertRange(index, 1); }
        public void InsertRange(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                list.Insert(index + i, new ColumnInfo(grid));
                foreach (var row in grid.cells)
                    row.Insert(index + i, null);
            }
            grid.ViewChanged();
            ColumnsAdded?.Invoke(grid, new IndexRangeEventArgs(index, count));
        }
        public void Remove(int index)
        {
            list.RemoveAt(index);
            foreach (var row in grid.cells)
                row.RemoveAt(index);
            grid.ViewChanged();
            ColumnsRemoved?.Invoke(grid, new IndexRangeEventArgs(index, 1));
        }
        /// <summary>Fits the column width to the widest text in it, never below MinimalWidth (when the grid is next shown).</summary>
        public void AutoSizeColumn(int column)
        {
            grid.pendingSizes.Add(list[column]);
            grid.ViewChanged();
        }

        internal void Fit(ColumnInfo info)
        {
            int column = IndexOf(info), w = 0;
            if (column < 0) return;
            for (int r = 0; r < grid.Rows.Count; r++)
                if (grid[r, column] != null && grid[r, column].ColumnSpan == 1)
                    w = Math.Max(w, TextRenderer.MeasureText(grid[r, column].DisplayText, grid.Font).Width);
            info.Width = Math.Max(info.MinimalWidth, Math.Max(30, w + 12));
        }
    }

    public class ControllerContainer
    {
        internal readonly List<Cells.Controllers.CustomEvents> List = new List<Cells.Controllers.CustomEvents>();
        public void AddController(Cells.Controllers.CustomEvents controller) { List.Add(controller); }
    }

    public class Selection
    {
        readonly Grid grid;
        readonly RangeRegion region = new RangeRegion();
        internal Selection(Grid grid) { this.grid = grid; }
        public bool EnableMultiSelection { get; set; } = true;
        public RangeRegion GetSelectionRegion() { return region; }
        /// <summary>select=true adds the range (replaces the selection without multi-selection); false takes it out.</summary>
        public void SelectRange(Range range, bool select)
        {
            if (select)
            {
                if (!EnableMultiSelection) region.Ranges.Clear();
                if (!region.Ranges.Any(r => r.Contains(range.Start) && r.Contains(range.End)))
                    region.Ranges.Add(range);
            }
            else
            {
                var keep = region.GetCellsPositions().Where(p => !range.Contains(p)).ToList();
                region.Ranges.Clear();
                region.Ranges.AddRange(keep.Select(p => new Range(p, p)));
            }
            grid.ShowSelection();
        }
        public void SelectCell(Position position, bool select) { SelectRange(new Range(position, position), select); }
        /// <summary>
        /// The mantainFocus argument is ignored here, and every range is cleared. SourceGrid keeps
        /// the focus cell when it is true.
        /// </summary>
        public void ResetSelection(bool mantainFocus)
        {
            region.Ranges.Clear();
            grid.ShowSelection();
        }
        internal void SetFromView(IEnumerable<Position> positions)
        {
            region.Ranges.Clear();
            region.Ranges.AddRange(positions.Select(p => new Range(p, p)));
        }
    }

    public class Grid : UserControl
    {
        internal readonly List<List<Cells.Cell>> cells = new List<List<Cells.Cell>>();
        readonly DataGridView view;
        bool dirty, syncing, rightDown;
        Dictionary<Position, Position> spanAnchorOf = new Dictionary<Position, Position>();
        internal readonly HashSet<object> pendingSizes = new HashSet<object>();

        public Grid()
        {
            Rows = new RowInfoCollection(this);
            Columns = new ColumnInfoCollection(this);
            Selection = new Selection(this);
            Controller = new ControllerContainer();
            view = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false, BackgroundColor = SystemColors.Window,
                ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText
            };
            Controls.Add(view);
            view.CellValueNeeded += (s, e) => e.Value = this[ToPosition(e.RowIndex, e.ColumnIndex)]?.Value;
            view.CellFormatting += (s, e) =>
            {
                var cell = this[ToPosition(e.RowIndex, e.ColumnIndex)];
                if (cell != null && view[e.ColumnIndex, e.RowIndex] is DataGridViewTextBoxCell) { e.Value = cell.DisplayText; e.FormattingApplied = true; }
            };
            view.CellValuePushed += (s, e) => SetValueFromView(ToPosition(e.RowIndex, e.ColumnIndex), e.Value);
            view.CellBeginEdit += (s, e) =>
            {
                var p = ToPosition(e.RowIndex, e.ColumnIndex);
                e.Cancel = spanAnchorOf.ContainsKey(p) && spanAnchorOf[p] != p || this[p] != null && this[p].Editor == null;
            };
            view.DataError += (s, e) => e.ThrowException = false;
            view.SelectionChanged += (s, e) =>
            {
                if (!syncing && !rightDown)
                    Selection.SetFromView(view.SelectedCells.Cast<DataGridViewCell>().Select(c => ToPosition(c.RowIndex, c.ColumnIndex)));
            };
            view.CellMouseDown += (s, e) => Raise(e.RowIndex, e.ColumnIndex, (ce, ctx) => ce.OnMouseDown(ctx, new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta)));
            view.CellMouseClick += (s, e) => Raise(e.RowIndex, e.ColumnIndex, (ce, ctx) => ce.OnClick(ctx));
            view.CellMouseDoubleClick += (s, e) => Raise(e.RowIndex, e.ColumnIndex, (ce, ctx) => ce.OnDoubleClick(ctx));
            // A right click keeps the selection it was made on (the cell menus act on it).
            view.MouseUp += (s, e) => rightDown = false;
            view.MouseDown += (s, e) =>
            {
                rightDown = e.Button == MouseButtons.Right;
                if (view.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None)
                    OnMouseDown(e);
            };
            view.KeyDown += View_KeyDown;
            view.CellPainting += View_CellPainting;
            view.Paint += View_Paint;
        }

        public RowInfoCollection Rows { get; }
        public ColumnInfoCollection Columns { get; }
        public Selection Selection { get; }
        public ControllerContainer Controller { get; }
        public int RowsCount { get { return Rows.Count; } }
        public int ColumnsCount
        {
            get { return Columns.Count; }
            set
            {
                if (value > Columns.Count) Columns.InsertRange(Columns.Count, value - Columns.Count);
                while (Columns.Count > value) Columns.Remove(Columns.Count - 1);
            }
        }
        /// <summary>
        /// Here only the first fixed row and the first fixed column supply header text (row 0 for
        /// the column headers, column 0 for the row headers). Any further fixed rows or columns are
        /// never shown. SourceGrid, by contrast, shows every fixed row and column, frozen in place.
        /// </summary>
        public int FixedRows { get; set; }
        public int FixedColumns { get; set; }
        public bool AllowOverlappingCells { get; set; }
        /// <summary>
        /// EnableSort, like ColumnHeader.AutomaticSortEnabled, is only stored. SyncView makes every
        /// view column NotSortable, so clicking a header never sorts. In SourceGrid, these settings
        /// turn on sorting by clicking column headers.
        /// </summary>
        public bool EnableSort { get; set; }
        public CellOptimizeMode OptimizeMode { get; set; }
        public string ToolTipText { get; set; }
        public ClipboardMode ClipboardMode { get; set; }
        GridSelectionMode selectionMode;
        public GridSelectionMode SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;
                // In this stub, Column mode falls back to plain cell selection, and Row mode uses
                // the view's row-header selection, so clicking a cell still selects only that
                // cell. In SourceGrid, Column and Row modes select whole columns and whole rows.
                view.SelectionMode = value == GridSelectionMode.Row ? DataGridViewSelectionMode.RowHeaderSelect : DataGridViewSelectionMode.CellSelect;
            }
        }

        /// <summary>The cell at (row, column); null for an empty place or one outside the grid.</summary>
        public Cells.Cell this[int row, int column]
        {
            get { return row >= 0 && row < cells.Count && column >= 0 && column < Columns.Count ? cells[row][column] : null; }
            set
            {
                var old = cells[row][column];
                if (old != null) old.Grid = null;
                cells[row][column] = value;
                if (value != null)
                {
                    value.Grid = this;
                    value.Row = Rows[row];
                    value.Column = Columns[column];
                }
                ViewChanged();
            }
        }
        public Cells.Cell this[Position position] { get { return this[position.Row, position.Column]; } }

        public void AutoSizeCells()
        {
            for (int c = 0; c < Columns.Count; c++) Columns.AutoSizeColumn(c);
        }

        /// <summary>The screen area of a range in grid coordinates.</summary>
        public Rectangle RangeToRectangle(Range range)
        {
            SyncView();
            Rectangle a = CellRect(range.Start), b = CellRect(range.End);
            return Rectangle.Union(a, b);
        }

        Rectangle CellRect(Position p)
        {
            int r = p.Row - FixedRows, c = p.Column - FixedColumns;
            if (r >= view.RowCount || c >= view.ColumnCount) return Rectangle.Empty;
            return view.GetCellDisplayRectangle(Math.Max(c, -1), Math.Max(r, -1), false);
        }

        Position ToPosition(int viewRow, int viewColumn)
        {
            return new Position(viewRow < 0 ? 0 : viewRow + FixedRows, viewColumn < 0 ? 0 : viewColumn + FixedColumns);
        }

        void Raise(int viewRow, int viewColumn, Action<Cells.Controllers.CustomEvents, CellContext> raise)
        {
            var p = ToPosition(viewRow, viewColumn);
            var ctx = new CellContext(this, p, this[p]);
            foreach (var ce in Controller.List.ToList()) raise(ce, ctx);
            if (this[p] != null)
                foreach (var ce in this[p].Controllers.ToList()) raise(ce, ctx);
        }

        void SetValueFromView(Position p, object value)
        {
            var cell = this[p];
            if (cell == null)
                this[p.Row, p.Column] = new Cells.Cell(value, typeof(string));
            else if (cell.Editor != null)
                cell.Editor.SetCellValue(new CellContext(this, p, cell), value);
        }

        internal void ViewChanged()
        {
            if (!dirty)
            {
                dirty = true;
                view.Invalidate();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Application.Idle += Application_Idle;
            SyncView();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Application.Idle -= Application_Idle;
            base.OnHandleDestroyed(e);
        }

        void Application_Idle(object sender, EventArgs e)
        {
            if (dirty) SyncView();
        }

        /// <summary>Brings the view's rows, columns, headers, sizes and cell kinds in line with the grid's own data.</summary>
        void SyncView()
        {
            dirty = false;
            syncing = true;
            try
            {
                foreach (var info in pendingSizes)
                {
                    if (info is RowInfo) Rows.Fit((RowInfo)info);
                    else Columns.Fit((ColumnInfo)info);
                }
                pendingSizes.Clear();
                int rows = Math.Max(0, Rows.Count - FixedRows), cols = Math.Max(0, Columns.Count - FixedColumns);
                if (view.RowCount > rows) view.RowCount = rows;
                while (view.ColumnCount < cols)
                    view.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable });
                while (view.ColumnCount > cols)
                    view.Columns.RemoveAt(view.ColumnCount - 1);
                if (view.RowCount < rows) view.RowCount = rows;
                view.ColumnHeadersVisible = FixedRows > 0;
                view.RowHeadersVisible = FixedColumns > 0;
                if (FixedColumns > 0) view.RowHeadersWidth = Math.Max(45, Columns[0].Width);
                for (int c = 0; c < cols; c++)
                {
                    var col = view.Columns[c];
                    col.HeaderText = FixedRows > 0 ? this[0, c + FixedColumns]?.DisplayText : null;
                    col.Width = Math.Max(Columns[c + FixedColumns].Width, Columns[c + FixedColumns].MinimalWidth);
                }
                spanAnchorOf = new Dictionary<Position, Position>();
                for (int r = 0; r < rows; r++)
                {
                    var vr = view.Rows[r];
                    vr.HeaderCell.Value = FixedColumns > 0 ? this[r + FixedRows, 0]?.DisplayText : null;
                    if (vr.Height != Rows[r + FixedRows].Height) vr.Height = Rows[r + FixedRows].Height;
                    for (int c = 0; c < cols; c++)
                    {
                        var p = new Position(r + FixedRows, c + FixedColumns);
                        var cell = this[p];
                        if (cell != null && (cell.RowSpan > 1 || cell.ColumnSpan > 1))
                            foreach (var q in new Range(p, new Position(p.Row + cell.RowSpan - 1, p.Column + cell.ColumnSpan - 1)).GetCellsPositions())
                                spanAnchorOf[q] = p;
                        SetViewCellKind(vr, c, cell);
                    }
                }
                ShowSelection();
            }
            finally { syncing = false; }
            view.Invalidate();
        }

        /// <summary>Check boxes and choice lists get the matching view cell; every other cell a text box.</summary>
        void SetViewCellKind(DataGridViewRow vr, int c, Cells.Cell cell)
        {
            var choices = cell?.Editor?.StandardValues;
            if (cell is Cells.CheckBox)
            {
                if (!(vr.Cells[c] is DataGridViewCheckBoxCell)) vr.Cells[c] = new DataGridViewCheckBoxCell();
            }
            else if (choices != null)
            {
                var combo = vr.Cells[c] as DataGridViewComboBoxCell ?? new DataGridViewComboBoxCell();
                combo.Items.Clear();
                foreach (var v in choices) combo.Items.Add(v);
                if (cell.Value != null && !combo.Items.Contains(cell.Value)) combo.Items.Add(cell.Value);
                if (vr.Cells[c] != combo) vr.Cells[c] = combo;
            }
            else if (!(vr.Cells[c] is DataGridViewTextBoxCell))
                vr.Cells[c] = new DataGridViewTextBoxCell();
        }

        internal void ShowSelection()
        {
            if (dirty || !view.IsHandleCreated) return;
            bool was = syncing;
            syncing = true;
            try
            {
                view.ClearSelection();
                foreach (var p in Selection.GetSelectionRegion().GetCellsPositions())
                {
                    int r = p.Row - FixedRows, c = p.Column - FixedColumns;
                    if (r >= 0 && c >= 0 && r < view.RowCount && c < view.ColumnCount)
                        view[c, r].Selected = true;
                }
            }
            finally { syncing = was; }
        }

        // Cells under a span draw only their background; the span's text and border are drawn over them after.
        void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !spanAnchorOf.ContainsKey(ToPosition(e.RowIndex, e.ColumnIndex))) return;
            using (var b = new SolidBrush(view.DefaultCellStyle.BackColor))
                e.Graphics.FillRectangle(b, e.CellBounds);
            e.Handled = true;
        }

        void View_Paint(object sender, PaintEventArgs e)
        {
            foreach (var anchor in spanAnchorOf.Values.Distinct())
            {
                var cell = this[anchor];
                if (cell == null) continue;
                int r0 = anchor.Row - FixedRows, c0 = anchor.Column - FixedColumns;
                Rectangle rect = Rectangle.Empty;
                for (int r = r0; r < Math.Min(view.RowCount, r0 + cell.RowSpan); r++)
                    for (int c = c0; c < Math.Min(view.ColumnCount, c0 + cell.ColumnSpan); c++)
                    {
                        var cr = view.GetCellDisplayRectangle(c, r, false);
                        if (!cr.IsEmpty) rect = rect.IsEmpty ? cr : Rectangle.Union(rect, cr);
                    }
                if (rect.IsEmpty) continue;
                using (var pen = new Pen(view.GridColor))
                    e.Graphics.DrawRectangle(pen, rect.X - 1, rect.Y - 1, rect.Width, rect.Height);
                TextRenderer.DrawText(e.Graphics, cell.DisplayText, view.Font, rect, view.DefaultCellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }

        // Copy is the view's own (Ctrl+C); cut, paste and delete work on the grid's cells per ClipboardMode.
        void View_KeyDown(object sender, KeyEventArgs e)
        {
            if (view.IsCurrentCellInEditMode) return;
            var selected = Selection.GetSelectionRegion().GetCellsPositions();
            if (e.Control && e.KeyCode == Keys.X && (ClipboardMode & ClipboardMode.Cut) != 0 && selected.Count > 0)
            {
                var obj = view.GetClipboardContent();
                if (obj != null) Clipboard.SetDataObject(obj);
                Clear(selected);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && (ClipboardMode & ClipboardMode.Delete) != 0)
            {
                Clear(selected);
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.V && (ClipboardMode & ClipboardMode.Paste) != 0 && selected.Count > 0 && Clipboard.ContainsText())
            {
                int r0 = selected.Min(p => p.Row), c0 = selected.Min(p => p.Column);
                var lines = Clipboard.GetText().TrimEnd('\r', '\n').Split('\n');
                for (int i = 0; i < lines.Length && r0 + i < Rows.Count; i++)
                {
                    var fields = lines[i].TrimEnd('\r').Split('\t');
                    for (int j = 0; j < fields.Length && c0 + j < Columns.Count; j++)
                        SetValueFromView(new Position(r0 + i, c0 + j), fields[j]);
                }
                e.Handled = true;
            }
        }

        void Clear(IEnumerable<Position> positions)
        {
            foreach (var p in positions)
                if (this[p]?.Editor != null) SetValueFromView(p, null);
        }
    }
}

namespace SourceGrid.Cells
{
    public class Cell
    {
        object value;
        int rowSpan = 1, columnSpan = 1;
        internal readonly List<Controllers.CustomEvents> Controllers = new List<Controllers.CustomEvents>();

        public Cell(object value, Type type) : this(value, new Editors.EditorBase(type)) { }
        public Cell(object value, Editors.EditorBase editor) { this.value = value; Editor = editor; }

        public object Value { get { return value; } set { this.value = value; Grid?.ViewChanged(); } }
        public Editors.EditorBase Editor { get; set; }
        public int RowSpan { get { return rowSpan; } set { rowSpan = Math.Max(1, value); Grid?.ViewChanged(); } }
        public int ColumnSpan { get { return columnSpan; } set { columnSpan = Math.Max(1, value); Grid?.ViewChanged(); } }
        public Grid Grid { get; internal set; }
        public RowInfo Row { get; internal set; }
        public ColumnInfo Column { get; internal set; }
        public virtual string DisplayText { get { return value == null ? "" : value.ToString(); } }
        public void AddController(Controllers.CustomEvents controller) { Controllers.Add(controller); }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader() : this(null) { }
        public ColumnHeader(object value) : base(value, (Editors.EditorBase)null) { }
        public bool AutomaticSortEnabled { get; set; } = true;
    }

    public class RowHeader : Cell
    {
        public RowHeader(object value) : base(value, (Editors.EditorBase)null) { }
    }

    /// <summary>A cell holding a bool, shown as a check box with a caption.</summary>
    public class CheckBox : Cell
    {
        public CheckBox(string caption, bool checkValue) : base(checkValue, typeof(bool)) { Caption = caption; }
        /// <summary>
        /// The caption is stored but never drawn here, because the view's check box cell shows only
        /// the box. SourceGrid's check box cell shows the caption beside the box.
        /// </summary>
        public string Caption { get; set; }
    }
}

namespace SourceGrid.Cells.Editors
{
    /// <summary>Turns what the user enters into the editor's value type and stores it in the cell.</summary>
    public class EditorBase
    {
        public EditorBase(Type valueType) { ValueType = valueType; }
        public Type ValueType { get; }
        /// <summary>
        /// This stub never reads EditableMode. When editing starts is left to the DataGridView's
        /// own edit mode, whereas SourceGrid starts editing only on the triggers set here.
        /// </summary>
        public EditableMode EditableMode { get; set; } = EditableMode.DoubleClick | EditableMode.F2Key | EditableMode.AnyKey;
        public System.Collections.ICollection StandardValues { get; set; }

        public void SetCellValue(CellContext context, object value)
        {
            if (value is string && ValueType != null && ValueType != typeof(string) && ValueType != typeof(object))
            {
                try { value = TypeDescriptor.GetConverter(ValueType).ConvertFromString((string)value); }
                catch (Exception) { }
            }
            context.Cell.Value = value;
        }
    }

    public class ComboBox : EditorBase
    {
        public ComboBox(Type valueType) : base(valueType) { }
    }
}

namespace SourceGrid.Cells.Controllers
{
    /// <summary>Raises Click, DoubleClick and MouseDown for the cells it is added to; the sender is the CellContext.</summary>
    public class CustomEvents
    {
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        internal void OnClick(CellContext context) { Click?.Invoke(context, EventArgs.Empty); }
        internal void OnDoubleClick(CellContext context) { DoubleClick?.Invoke(context, EventArgs.Empty); }
        internal void OnMouseDown(CellContext context, MouseEventArgs e) { MouseDown?.Invoke(context, e); }
    }
}
