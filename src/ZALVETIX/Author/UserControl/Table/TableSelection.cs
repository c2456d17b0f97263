using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;

namespace ZALVETIX.Author.UserControl.Table
{
    /// <summary>
    /// Tracks the start and end cell of a selection in a WPF table. It edits the XML element stored
    /// in each cell's Tag to insert, delete, merge and split cells.
    /// </summary>
    class TableSelection
    {
        /// <summary>
        /// Gets the actual selected cell
        /// </summary>
        public TableSelectionCell Start
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the last selected cell
        /// </summary>
        public TableSelectionCell End
        {
            get;
            private set;
        }

        public bool IsInEditMode
        {
            get;
            set;
        }
        /// <summary>
        /// Gets a value indicating whether any cell is selected in the table
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Both ends must be null for the selection to be empty. ClearSelection is the one
                // place that sets both to null together.
                return (Start == null && End == null);
            }
        }
        /// <summary>
        /// Gets a value indicating whether more than one cell is selected in the table
        /// </summary>
        public bool IsRange
        {
            get
            {
                if (Start == null || End == null)
                    return false;
                // A difference in either coordinate makes this a range, so two cells in the same
                // row or the same column also count.
                return (Start.Position.Col != End.Position.Col || Start.Position.Row != End.Position.Row);
            }
        }
        /// <summary>
        /// Clears the cells selection in the table
        /// </summary>
        public void ClearSelection()
        {
            Start = null;
            End = null;
        }
        /// <summary>
        /// Set a single cell selection in the table
        /// </summary>
        public void SetSelection(TableCell cell)
        {
            if (cell == null)
                return;
            ClearSelection();
            int? colPos = null, rowPos = null;
            TableRow r = null;
            _getPosition(cell, ref r, ref rowPos, ref colPos);
            if (colPos != null && colPos != null)
            {
                Start = new TableSelectionCell(colPos.Value, rowPos.Value, cell);
                End = new TableSelectionCell(colPos.Value, rowPos.Value, cell);
            }
        }
        /// <summary>
        /// Set a cells selection range in the table
        /// </summary>
        public void SetSelection(TextSelection selection)
        {
            if (selection == null)
                return;
            ClearSelection();
            int? colStartPos = null, rowStartPos = null, rowEndPos = null, colEndPos = null;
            TableCell cs = null, ce = null;
            TableRow rs = null, re = null;
            if (selection.Start.Paragraph.Parent.GetType() == typeof(TableCell))
            {
                cs = (TableCell)selection.Start.Paragraph.Parent;
                _getPosition(cs, ref rs, ref rowStartPos, ref colStartPos);
            }
            //if selection was not inside the current cell, and the selection spans multiple cells (row span)...
            if (selection.End.Paragraph == null)
            {
                //...we get the last row and the last cell of that row that were selected
                if (selection.End.Parent.GetType() == typeof(TableRow))
                {
                    re = (TableRow)selection.End.Parent;
                    ce = null;
								  _getPosition(re, ref ce, ref rowEndPos, ref colEndPos);
                }
            }
            else
            {
                //otherwise, we the current cell included to the selection, and the selection spans only cells of the current row
                //(colum span)
                if (selection.End.Paragraph.Parent.GetType() == typeof(TableCell))
                {
                    ce = null;
						  TableCell tc = (TableCell)selection.End.Paragraph.Parent;
						  re = null;
						  _getPosition(tc, ref re, ref rowEndPos, ref colEndPos);
						  //if colum span is bigger than 0, we decrease the column index by 1 because the selection
						  //end does not belong to the last cell, but to an empty cell right after, so the last
						  //one is at the index minus 1
						  if(colEndPos != null && rowEndPos != null && colEndPos.Value > 0 && colEndPos.Value != colStartPos)
						  {
							  colEndPos = colEndPos - 1;
						  }
						  ce = re.Cells.ElementAt(colEndPos.Value);
                }
            }
            //finally, we set up the table cells in the selection: the start one and the end one
            if (colStartPos != null && rowStartPos != null)
                Start = new TableSelectionCell(colStartPos.Value, rowStartPos.Value, cs);
            if (rowEndPos != null && colEndPos != null)
                End = new TableSelectionCell(colEndPos.Value, rowEndPos.Value, ce);
        }
        /// <summary>
        /// Gets the selected rows number in the table
        /// </summary>
        public int SelectedRows
        {
            get
            {
                if (Start != null && End != null)
                {
                    int rs = 0, rc = 0;
                    // Reaches the table by going cell, then row, then row group, then table. Rows
                    // are always indexed through RowGroups[0], so positions count only within the
                    // first row group.
                    System.Windows.Documents.Table t = (System.Windows.Documents.Table)(((Start.Cell.Parent as TableRow).Parent as TableRowGroup).Parent);
                    // Rows hidden under a row span of the start-column cell are skipped, not
                    // counted again. Example: the cell in row 0 has RowSpan 3 and End is row 3.
                    // Row 0 adds 3, rows 1 and 2 are skipped, and row 3 adds its own span.
                    for (int r = Start.Position.Row; r <= End.Position.Row; r++)
                    {
                        if (rs > 0)
                            rs--;
                        else
                        {
                            rc += t.RowGroups[0].Rows[r].Cells[Start.Position.Col].RowSpan;
                            rs = t.RowGroups[0].Rows[r].Cells[Start.Position.Col].RowSpan - 1;
                        }
                    }
                    return rc;
                }
                return 0;
            }
        }
        /// <summary>
        /// Gets the selected columns number in the table
        /// </summary>
        public int SelectedColumns
        {
            get
            {
                if (Start != null && End != null)
                {
                    // Holds one column total per visited row. The widest of these is the result.
                    List<int> lengths = new List<int>();
                    System.Windows.Documents.Table t = (System.Windows.Documents.Table)(((Start.Cell.Parent as TableRow).Parent as TableRowGroup).Parent);
                    int rs = 0;
                    // Walks only the rows counted by SelectedRows, starting at the start row.
                    for (int r = Start.Position.Row; r < Start.Position.Row + SelectedRows; r++)
                    {
                        if (rs > 0)
                            rs--;
                        else
                        {
                            int cs = 0, cc = 0;
                            TableRow tr = t.RowGroups[0].Rows[r];
                            for (int c = Start.Position.Col; c <= End.Position.Col; c++)
                            {
                                if (cs > 0)
                                    cs--;
                                else
                                {
                                    // Adds the cell's ColumnSpan, so a merged cell counts for
                                    // every column it covers.
                                    cc += tr.Cells[c].ColumnSpan;
                                    if (c + 1 < End.Position.Col)
                                        cs = tr.Cells[c].ColumnSpan - 1;
                                    // The row span of the start-column cell decides how many
                                    // following rows are skipped.
                                    if (c == Start.Position.Col)
                                        rs = tr.Cells[c].RowSpan - 1;
                                }
                            }
                            lengths.Add(cc);
                        }
                    }
                    // After an ascending sort, Last() is the largest row width.
                    lengths.Sort();
                    return lengths.Last();
                }
                return 0;
            }
        }
        /// <summary>
        /// Merges two or more cells
        /// </summary>
        public void MergeCells()
        {
            // The rest of the method uses Start, so a null Start stops here.
            if (Start == null || End == null)
                return;
            //get positions
            List<RowColPosition> list = new List<RowColPosition>();
            // The XML row is the parent of the start cell's element. Rows and cells are then
            // walked through siblings.
            XmlNode row = (Start.Cell.Tag as XmlElement).ParentNode;
            for (int r = 0; r < SelectedRows; r++)
            {
                if (row == null)
                    break;
                XmlNode cell = row.ChildNodes.Item(Start.Position.Col);
                for (int c = 0; c < SelectedColumns; c++)
                {
                    if (cell == null)
                        break;
                    // A missing col_span or row_span attribute gives null here. If the value does
                    // not parse, TryParse leaves 0.
                    XmlNode colspan = cell.Attributes.GetNamedItem("col_span");
                    XmlNode rowspan = cell.Attributes.GetNamedItem("row_span");
                    int col_span = 0, row_span = 0;
                    int.TryParse(colspan.Value, out col_span);
                    int.TryParse(rowspan.Value, out row_span);
                    if (col_span > 1 || row_span > 1)
                    {
                        // Records the grid positions covered by this cell's spans. Only positions
                        // in this list are kept later.
                        for (int rs = r; rs < r + row_span; rs++)
                        {
                            for (int cs = c; cs < c + col_span; cs++)
                            {
                                if (!(row_span == 1 && cs == c))
                                    list.Add(new RowColPosition(cs, rs));
                            }
                        }
                    }
                    // The sibling is read before any removal, because a removed node no longer
                    // leads to the next cell.
                    XmlNode tmp = cell.NextSibling;
                    // A cell is removed unless it is the top-left cell of the selection or its
                    // position was recorded in the list.
                    if (!(r == 0 && c == 0) && list.Where(pos => pos.Col == c && pos.Row == r).ToList().Count <= 0)
                    {
                        row.RemoveChild(cell);
                        cell = tmp;
                        continue;
                    }
                    cell = tmp;
                }
                // The next row is read first, and a row that has lost all its cells is taken out
                // of the body.
                XmlNode tmpRow = row.NextSibling;
                if (row.ChildNodes.Count == 0)
                    row.ParentNode.RemoveChild(row);
                row = tmpRow;
            }
            //cell to be enlarged
            XmlElement xe = (XmlElement)Start.Cell.Tag;
            XmlNode colspanCell = xe.Attributes.GetNamedItem("col_span");
            XmlNode rowspanCell = xe.Attributes.GetNamedItem("row_span");
            int c1 = 0, r1 = 0;
            int.TryParse(colspanCell.Value, out c1);
            int.TryParse(rowspanCell.Value, out r1);
            // A span of 0, from a failed parse, is treated as 1.
            if (c1 == 0)
                c1++;
            if (r1 == 0)
                r1++;
            //update values
            colspanCell.Value = SelectedColumns.ToString();
            rowspanCell.Value = SelectedRows.ToString();
            ClearSelection();
        }

        /// <summary>
        /// Splits a single merged cell back to 1x1. It adds an empty cell for each grid slot the
        /// spans covered. Example: a 2x2 cell gets one empty cell after it in its own row and two
        /// in the row below.
        /// </summary>
        public void SplitCells()
        {
            // Splitting needs exactly one selected cell, and that cell must be merged.
            if (Start == null || IsRange || !Start.IsMerged) return;
            XmlElement xe = (XmlElement)Start.Cell.Tag;
            XmlNode colspanCell = xe.Attributes.GetNamedItem("col_span");
            int c1 = 0;
            int.TryParse(colspanCell.Value, out c1);
            XmlNode rowspanCell = xe.Attributes.GetNamedItem("row_span");
            int r1 = 0;
            int.TryParse(rowspanCell.Value, out r1);
            // The spans are reset before the loop. c1 and r1 keep the old values to size the
            // insertion.
            colspanCell.Value = "1";
            rowspanCell.Value = "1";
            XmlNode row = xe.ParentNode;
            for (int r = 0; r < r1; r++)
            {
                System.Xml.XPath.XPathNavigator reference;
                // In the first row the new cells go right after the former merged cell.
                if (r == 0)
                    reference = xe.CreateNavigator();
                else
                {
                    // In lower rows the anchor is the left neighbour of the start column. Column 0
                    // has no left neighbour, so the row's first child is used and the cells go
                    // before it.
                    if (Start.Position.Col == 0)
                        reference = row.FirstChild.CreateNavigator();
                    else
                        reference = row.ChildNodes[Start.Position.Col - 1].CreateNavigator();
                }
                for (int c = 0; c < c1; c++)
                {
                    // The slot at the first row and first column is the original cell itself, so
                    // nothing is inserted there.
                    if (!(r == 0 && c == 0))
                    {
                        if (Start.Position.Col == 0 && r != 0)
                            reference.InsertBefore(_emptyCell);
                        else
                            reference.InsertAfter(_emptyCell);
                    }
                }
                // Moves down to the next row that the former row span covered.
                row = row.NextSibling;
            }
            ClearSelection();
        }
        /// <summary>
        /// Inserts a new row after the current one
        /// </summary>
        public void AddRowAfter()
        {
            // Row and column insertion apply only to a single-cell selection.
            if (Start == null || IsRange)
                return;
            _createNewXmlRow(_insertPosition.After);
        }
        /// <summary>
        /// Inserts a new row in front of the current one
        /// </summary>
        public void AddRowBefore()
        {
            if (Start == null || IsRange)
                return;
            _createNewXmlRow(_insertPosition.Before);
        }
        /// <summary>
        /// Inserts a new column after the current one
        /// </summary>
        public void AddColumnAfter()
        {
            if (Start == null || IsRange)
                return;
            _createNewXmlColumn(_insertPosition.After);
        }
        /// <summary>
        /// Inserts a new column before the current one
        /// </summary>
        public void AddColumnBefore()
        {
            if (Start == null || IsRange)
                return;
            _createNewXmlColumn(_insertPosition.Before);
        }
        /// <summary>
        /// Deletes the current row
        /// </summary>
        public void DeleteRow()
        {
            if (Start == null || IsRange)
                return;
            // Cells that span downward from the deleted row would leave holes in the rows below,
            // so those slots are gathered first.
            TableRow tbr = (TableRow)Start.Cell.Parent;
            int rIndex = (tbr.Parent as TableRowGroup).Rows.IndexOf(tbr);
            List<TableCell> downSpannedCells = tbr.Cells.Where(cell => (cell.RowSpan > 1)).ToList();
            List<RowColPosition> cells = new List<RowColPosition>();
            foreach (TableCell tc in downSpannedCells)
            {
                for (int cc = rIndex + 1; cc < rIndex + tc.RowSpan; cc++)
                {
                    for (int sc = 0; sc < tc.ColumnSpan; sc++)
                    {
                        // Each position is a column slot in the following rows that the spanning
                        // cell covered.
                        cells.Add(new RowColPosition(tbr.Cells.IndexOf(tc) + sc, rIndex + cc));
                    }
                }
            }
            XmlNode row = (Start.Cell.Tag as XmlElement).ParentNode;
            XmlNode body = row.ParentNode;
            // The following row is read before the removal, because the removed row no longer has
            // a sibling.
            XmlNode current = row.NextSibling;
            body.RemoveChild(row);
            int? lastRow = null;
            foreach (RowColPosition pos in cells.OrderBy(p => p.Row).ThenBy(p => p.Col))
            {
                // Positions are grouped by row, so the XML row pointer advances when the row
                // number grows.
                if (lastRow != null && lastRow.Value < pos.Row)
                    current = current.NextSibling;
                lastRow = pos.Row;
                // A slot beyond the row's last child is filled by appending. Otherwise the empty
                // cell is placed in front of the cell now at that index.
                if (pos.Col > current.ChildNodes.Count - 1)
                    current.LastChild.CreateNavigator().InsertAfter(_emptyCell);
                else
                    current.ChildNodes[pos.Col].CreateNavigator().InsertBefore(_emptyCell);
            }
        }
        /// <summary>
        /// Deletes the current column
        /// </summary>
        public void DeleteColumn()
        {
            if (Start == null || IsRange)
                return;
            // Removes the cell at the start column from every row in the row group that has one.
            foreach (TableRow tbr in ((Start.Cell.Parent as TableRow).Parent as TableRowGroup).Rows)
            {
                if (Start.Position.Col >= tbr.Cells.Count)
                    continue;
                TableCell tbc = tbr.Cells[Start.Position.Col];
                // The span is read before removal. It is used to put back span - 1 empty cells so
                // the other columns keep their alignment. Example: a cell with ColumnSpan 3 is
                // replaced by 2 empty cells.
                int span = tbc.ColumnSpan;
                XmlElement xe = (XmlElement)tbc.Tag;
                XmlNode node = xe.ParentNode;
                node.RemoveChild(xe);
                // If the removed cell was the last in its row, the filler cells are appended at
                // the end of the row.
                if (Start.Position.Col >= node.ChildNodes.Count)
                {
                    System.Xml.XPath.XPathNavigator reference = node.CreateNavigator();
                    for (int i = 1; i < span; i++)
                        reference.AppendChild(_emptyCell);
                }
                else
                {
                    System.Xml.XPath.XPathNavigator reference = node.ChildNodes[Start.Position.Col].CreateNavigator();
                    for (int i = 1; i < span; i++)
                        reference.InsertBefore(_emptyCell);
                }
            }
        }

        /// <summary>
        /// Prova a ottenere la posizione della cella -tbc- all'interno della tabella (posizione del rowgroup e posizione del parente)
        /// </summary>
        private void _getPosition(TableCell tbc, ref TableRow tbr, ref int? r, ref int? c)
        {
            // Outputs are set only when the cell sits directly in a TableRow. Otherwise the refs
            // keep their incoming values.
            if (tbc.Parent.GetType() == typeof(TableRow))
            {
                tbr = (TableRow)tbc.Parent;
                if (tbr.Parent.GetType() == typeof(TableRowGroup))
                    r = (tbr.Parent as TableRowGroup).Rows.IndexOf(tbr);
                c = tbr.Cells.IndexOf(tbc);
            }
        }

        /// <summary>
        /// Prova a ottenere la posizione della riga -tbr- all'interno della tabella (posizione del rowgroup e posizione dell'ultima cella)
        /// </summary>
        private void _getPosition(TableRow tbr, ref TableCell tbc, ref int? r, ref int? c)
        {
            if (tbr.Parent.GetType() == typeof(TableRowGroup))
                r = (tbr.Parent as TableRowGroup).Rows.IndexOf(tbr);
            // The column is the index of the row's last cell, and tbc receives that cell.
            c = tbr.Cells.Count - 1;
            tbc = tbr.Cells.Last();
        }

        private enum _insertPosition
        {
            Before, After
        }

        /// <summary>
        /// Crea una nuova riga prima o dopo la riga corrente
        /// </summary>
        private void _createNewXmlRow(_insertPosition insPos)
        {
                XmlElement xe = Start.Cell.Tag as XmlElement;
                StringBuilder strb = new StringBuilder();
                // The width is the sum of ColumnSpan in the current row, so merged cells count in
                // full. Example: spans 1, 2, 1 give 4 empty cells.
                for (int c = 0; c < _getRowColumnsNumber((TableRow)Start.Cell.Parent); c++)
                    strb.Append(_emptyCell);
                // The new row is a sibling of the XML row that holds the start cell.
                if (insPos == _insertPosition.Before)
                    xe.ParentNode.CreateNavigator().InsertBefore(string.Format(_emptyRow, strb));
                else
                    xe.ParentNode.CreateNavigator().InsertAfter(string.Format(_emptyRow, strb));
        }

        /// <summary>
        /// Crea una nuova colonna prima o dopo la colonna corrente
        /// </summary>
        private void _createNewXmlColumn(_insertPosition insPos)
        {
            int c = Start.Position.Col;
            // The body is the parent of the start cell's row. One empty cell is inserted at index
            // c in every row of the body.
            XmlNode body = (Start.Cell.Tag as XmlElement).ParentNode.ParentNode;
            for (int r = 0; r < body.ChildNodes.Count; r++)
            {
                if (c >= body.ChildNodes[r].ChildNodes.Count)
                {
                    body.ChildNodes[r].CreateNavigator().AppendChild(_emptyCell);
                    continue;
                }
                System.Xml.XPath.XPathNavigator reference = body.ChildNodes[r].ChildNodes[c].CreateNavigator();
                if (insPos == _insertPosition.Before)
                    reference.InsertBefore(_emptyCell);
                else
                    reference.InsertAfter(_emptyCell);
            }
        }

        /// <summary>
        /// Gets the table row number of columns
        /// </summary>
        private int _getRowColumnsNumber(TableRow row)
        {
            // Counts grid columns, not cell elements.
            int n = 0;
            foreach (TableCell cell in row.Cells)
                n += cell.ColumnSpan;
            return n;
        }

        /// <summary>
        /// Cella vuota in formato Xml
        /// </summary>
        private string _emptyCell = "<ns:cella row_span=\"1\" col_span=\"1\" xmlns:ns=\"http://new.webservice.namespace\"><ns:flusso><ns:componente><ns:blocco_testo tipo=\"None\"><ns:paragrafo tipo=\"None\"><ns:elemento metadato=\"true\" contenuto=\"testo\" tipo=\"None\"><ns:testo><ns:UNI/></ns:testo></ns:elemento></ns:paragrafo></ns:blocco_testo></ns:componente></ns:flusso></ns:cella>";

        /// <summary>
        /// Riga vuota per la tabella in formato Xml
        /// </summary>
        private string _emptyRow = "<ns:riga extra_stile_riga=\"None\" xmlns:ns=\"http://new.webservice.namespace\">{0}</ns:riga>";
    }

    class TableSelectionCell
    {
        /// <summary>
        /// Gets the cell position
        /// </summary>
        public RowColPosition Position
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the table cell
        /// </summary>
        public TableCell Cell
        {
            get { return _cell as TableCell; }
            private set { _cell = value; }
        }
        private object _cell; // object: Mono cannot load a class with a WPF-typed field
        /// <summary>
        /// Gets a value indicating whether the cell is horizontally and/or vertically spanned with another cell
        /// </summary>
        public bool IsMerged
        {
            get
            {
                return Cell.RowSpan > 1 || Cell.ColumnSpan > 1;
            }
        }

        public TableSelectionCell(int col, int row, TableCell cell)
        {
            Position = new RowColPosition(col, row);
            Cell = cell;
        }
    }

    class RowColPosition
    {
        /// <summary>
        /// Gets the cell column
        /// </summary>
        public int Col
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the cell row
        /// </summary>
        public int Row
        {
            get;
            private set;
        }

        public RowColPosition(int col, int row)
        {
            Col = col;
            Row = row;
        }
    }
}
