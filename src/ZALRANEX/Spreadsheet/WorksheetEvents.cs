/*
 * Builds WinForms context-menu items that edit a SourceGrid grid: put an image reference in a
 * cell, insert or remove rows and columns, and merge or unmerge the selection. Each Click handler
 * works from LastPosition, which the owner sets before the menu opens, and returns at once when it
 * is Position.Empty. The remove and merge handlers read the grid's current selection region.
 * Merging first calls UnMergePositions on that selection. Handlers that change the grid reset the
 * selection at the end.
 */
using System;
using System.Windows.Forms;
using SourceGrid.Grids;
using SourceGrid;
using System.Collections.Generic;
using System.Linq;

namespace ZALRANEX.Spreadsheet
{
    public class WorksheetEvents
    {
        /// <summary>
        /// The grid position the menu items act on. Position.Empty means no cell was recorded, and
        /// every handler then does nothing.
        /// </summary>
        public Position LastPosition { get; set; }

        public Grid Grid { get; set; }

        public WorksheetEvents(Grid grid) {
            Grid = grid;
        }

        public ToolStripMenuItem GetAddImageItem(string text) {
            var toolStripMenuItem = new ToolStripMenuItem(text);
            toolStripMenuItem.Click += (object sender, EventArgs args) => {
                if (LastPosition == Position.Empty) return;
                var row = LastPosition.Row;
                var col = LastPosition.Column;
                var basename = "_I_{0}";

                FileDialog open = new OpenFileDialog();
                open.Filter = @"PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|GIF Files (*.gif)|*.gif|All Files (*.*)|*.*";
                open.SupportMultiDottedExtensions = true;

                if (open.ShowDialog() == DialogResult.OK) {
                    // The chosen file name is put after the "_I_" prefix, so picking a.png gives
                    // "_I_a.png", and that string becomes the cell value.
                    basename = string.Format(basename, open.FileName);

                    if (!string.IsNullOrEmpty(basename) && !basename.Equals("_I_")) {
                        var c = Grid[LastPosition];
                        var context = new CellContext(Grid, LastPosition, c);
                        // The value is written through the cell's editor with a CellContext.
                        // Nothing is written when the position holds no cell or the cell has no
                        // editor.
                        if(c != null && c.Editor != null) {
                            c.Editor.SetCellValue(context, basename);
                        }
                        Grid.AutoSizeCells();
                        Grid.Selection.ResetSelection(true);
                    }
                }
            };
            return toolStripMenuItem;
        }

        public ToolStripMenuItem GetInsertRowItem(string text) {
            var toolStripMenuItem = new ToolStripMenuItem(text);
            toolStripMenuItem.Click += (object sender, EventArgs args) => {
                if (LastPosition == Position.Empty) return;
                var row = LastPosition.Row;
                // The new row goes right below the recorded one, so a recorded row 3 gives a new
                // row at index 4.
                Grid.InsertRow(row + 1);
                Grid.Selection.ResetSelection(true);
            };
            return toolStripMenuItem;
        }
        public ToolStripMenuItem GetRemoveRowItem(string text) {
            var toolStripMenuItem = new ToolStripMenuItem(text);
            toolStripMenuItem.Click += (object sender, EventArgs args) => {
                // A recorded position on row 0 leaves the grid unchanged.
                if (LastPosition == Position.Empty || LastPosition.Row == 0) return;
                var l = Grid.Selection.GetSelectionRegion().GetCellsPositions();
                var r1 = l.Min(xx => xx.Row);
                var r2 = l.Max(xx => xx.Row);
                // Every row from the selection's lowest to its highest row is removed, from the
                // bottom up so earlier removals don't shift indices still to be removed. Selected
                // rows 2 and 5 remove rows 5, 4, 3 and 2.
                for (int i = r2; i >= r1; i--) {
                    Grid.Rows.Remove(i);
                }
                // When at most one row is left, a row is inserted at index 1 so the grid keeps a
                // second row.
                if (Grid.Rows.Count <= 1) {
                    Grid.InsertRow(1);
                }
                Grid.Selection.ResetSelection(true);
            };
            return toolStripMenuItem;
        }
        public ToolStripMenuItem GetInsertColItem(string text) {
            var toolStripMenuItem = new ToolStripMenuItem(text);
            toolStripMenuItem.Click += (object sender, EventArgs args) => {
                if (LastPosition == Position.Empty) return;
                var col = LastPosition.Column;
                // The column goes right after the recorded one, in the same way that rows go
                // below.
                Grid.InsertColumn(col + 1);
                Grid.Columns[col + 1].MinimalWidth = 40;
                Grid.Selection.ResetSelection(true);
            };
            return toolStripMenuItem;
        }
        public ToolStripMenuItem GetRemoveColItem(string text) {
            var toolStripMenuItem = new ToolStripMenuItem(text);
            toolStripMenuItem.Click += (object sender, EventArgs args) => {
                // A recorded position on column 0 leaves the grid unchanged.
                if (LastPosition == Position.Empty || LastPosition.Column == 0) return;
                var l = Grid.Selection.GetSelectionRegion().GetCellsPositions();
                var c1 = l.Min(xx => xx.Column);
                var c2 = l.Max(xx => xx.Column);
                // Columns are removed from the highest index down, for the same reason as rows.
                for (int i = c2; i >= c1;i--) {
                    Grid.Columns.Remove(i);
                }
                // When at most one column is left, a column is inserted at index 1.
                if (Grid.Columns.Count <= 1) {
                    Grid.InsertColumn(1);
                }
                Grid.Selection.ResetSelection(true);
            };
            return toolStripMenuItem;
        }

        public ToolStripMenuItem GetMergeSelectionItem(string text) {
            var toolStripMenuItem = new ToolStripMenuItem(text);
            toolStripMenuItem.Click += (object sender, EventArgs args) => {
                if (LastPosition == Position.Empty) return;
                var l = Grid.Selection.GetSelectionRegion().GetCellsPositions();
                var r_min = l.Min(xx => xx.Row);
                var r_max = l.Max(xx => xx.Row);
                var c_min = l.Min(xx => xx.Column);
                var c_max = l.Max(xx => xx.Column);
                // The top-left cell of the selection's bounding box becomes the anchor that
                // carries the spans. When a span hides that place there is no cell, and nothing
                // is merged.
                var cell = Grid[r_min, c_min];
                var value = cell == null ? null : cell.Value;

                // The spans cover the whole bounding box. Rows 2-4 and columns 1-2 give RowSpan 3
                // and ColumnSpan 2.
                var rs = r_max - r_min + 1;
                var cs = c_max - c_min + 1;

                // When the recorded position is in the selection, its value replaces the anchor's
                // as the merged cell's value.
                if (l.Contains(LastPosition)) {
                    value = Grid[LastPosition.Row, LastPosition.Column].Value;
                }

                // Existing merges in the selection are split first, so no earlier span overlaps
                // the new one.
                UnMergePositions(l);

                if (cell != null) {
                    // Walks the box from the bottom-right corner. The anchor receives the spans
                    // and the value, and every other place is set to null so the anchor's span
                    // covers it.
                    for (int i = r_max; i >= r_min; i--) {
                        for (int j = c_max; j >= c_min; j--) {
                            var cell_to_merge = Grid[i, j];
                            if (i == r_min && j == c_min) {
                                cell.RowSpan = rs;
                                cell.ColumnSpan = cs;
                                cell.Value = value;
                            } else {
                                Grid[i, j] = null;
                            }
                        }
                    }
                }
                Grid.Selection.ResetSelection(true);
            };
            return toolStripMenuItem;
        }

        public ToolStripMenuItem GetUnMergeSelectionItem(string text) {
            var toolStripMenuItem = new ToolStripMenuItem(text);
            toolStripMenuItem.Click += (object sender, EventArgs args) => {
                if (LastPosition == Position.Empty) return;
                var l = Grid.Selection.GetSelectionRegion().GetCellsPositions();
                UnMergePositions(l);
                Grid.Selection.ResetSelection(true);
            };
            return toolStripMenuItem;
        }
        /// <summary>
        /// Splits merges over a list of positions. A spanning cell goes back to spans of 1, keeps
        /// its value at its own place, and each other place it covered gets a new empty string
        /// cell.
        /// </summary>
        public void UnMergePositions(List<Position> positions) {
            foreach (Position pos in positions) {
                var cell = Grid[pos.Row, pos.Column];
                if (cell != null) {
                    var value = cell.Value;
                    var rs = cell.RowSpan;
                    var cs = cell.ColumnSpan;

                    // A cell whose spans are both 1 is left as it is.
                    if (rs > 1 || cs > 1) {
                        cell.RowSpan = 1;
                        cell.ColumnSpan = 1;
                        // Take a cell at row 2, column 1 with RowSpan 2 and ColumnSpan 3. This
                        // refills rows 2-3 and columns 1-3: the anchor keeps its value and the
                        // other five places get empty cells.
                        for (int i = cell.Row.Index; i <= cell.Row.Index + rs - 1; i++) {
                            for (int j = cell.Column.Index; j <= cell.Column.Index + cs - 1; j++) {
                                if (i == cell.Row.Index && j == cell.Column.Index) {
                                    Grid.SetCellValue(i, j, value);
                                } else {
                                    Grid[i, j] = new SourceGrid.Cells.Cell("", typeof(string));
                                }
                            }
                        }
                    }
                } else {
                    // A place with no cell, such as one nulled by a merge, gets a new empty string
                    // cell.
                    Grid[pos.Row, pos.Column] = new SourceGrid.Cells.Cell("", typeof(string));
                }
            }
        }
    }
}
