using SourceGrid.Cells;

namespace SourceGrid.Grids
{
    /// <summary>
    /// Grid helpers of the spreadsheet. Every data place (past the fixed rows and columns) holds a
    /// cell, so inserted rows and columns come with empty text cells.
    /// </summary>
    public static class GridExtensions
    {
        /// <summary>
        /// Sets the value at (row, column), first adding rows and columns until the grid reaches it.
        /// </summary>
        public static void SetCellValue(this Grid grid, int row, int column, object value)
        {
            if (grid.Columns.Count <= column)
                InsertColumns(grid, grid.Columns.Count, column + 1 - grid.Columns.Count);
            if (grid.Rows.Count <= row)
                InsertRows(grid, grid.Rows.Count, row + 1 - grid.Rows.Count);
            if (grid[row, column] == null)
                grid[row, column] = new Cell(value, value == null ? typeof(string) : value.GetType());
            else
                grid[row, column].Value = value;
        }

        public static void InsertRow(this Grid grid, int index)
        {
            InsertRows(grid, index, 1);
        }

        public static void InsertColumn(this Grid grid, int index)
        {
            InsertColumns(grid, index, 1);
        }

        private static void InsertRows(Grid grid, int index, int count)
        {
            grid.Rows.InsertRange(index, count);
            for (int r = index; r < index + count; r++)
                if (r >= grid.FixedRows)
                    for (int c = grid.FixedColumns; c < grid.Columns.Count; c++)
                        grid[r, c] = new Cell("", typeof(string));
        }

        private static void InsertColumns(Grid grid, int index, int count)
        {
            grid.Columns.InsertRange(index, count);
            for (int c = index; c < index + count; c++)
                if (c >= grid.FixedColumns)
                    for (int r = grid.FixedRows; r < grid.Rows.Count; r++)
                        grid[r, c] = new Cell("", typeof(string));
        }
    }
}
