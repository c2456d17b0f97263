/*
 * Drives the spreadsheet MainForm through its workbook: opening xlsx files into grids, editing
 * through the worksheet menu items, and saving back with EPPlus. Each test gets a fresh, shown
 * form and its own temporary folder. Book writes a two-sheet workbook with text, numbers and
 * merged ranges, and Shown selects a tab and pumps messages before its Grid is read. Grid cells
 * are indexed [row, column] from 1, as in the sheet. Column 0 holds row numbers, and a cell
 * covered by a span reads as null.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;
using SourceGrid;
using Xunit;
using ZALRANEX.Spreadsheet;

namespace ZALVETIX.Tests.Spreadsheet
{
    /// <summary>
    /// Disposable, so each test's form and folder are removed after it.
    /// </summary>
    public class SpreadsheetTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "sheets" + Guid.NewGuid().ToString("N"));
        readonly MainForm form;

        public SpreadsheetTests()
        {
            Directory.CreateDirectory(dir);
            // Finalizers still pending from earlier tests run before the new form is created.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            form = new MainForm();
            // The form is shown so its controls get handles and process messages.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(dir, true);
        }

        string Book()
        {
            // Every call rewrites the same book.xlsx.
            var file = new FileInfo(Path.Combine(dir, "book.xlsx"));
            using (var p = new ExcelPackage())
            {
                var info = p.Workbook.Worksheets.Add("INFO");
                info.Cells[1, 1].Value = "title";
                info.Cells[2, 1].Value = 3.5;
                info.Cells[3, 1].Value = "merged";
                // A3:B4 is a 2×2 merge, read back in the grid as RowSpan 2 and ColumnSpan 2 at [3,
                // 1].
                info.Cells["A3:B4"].Merge = true;
                var dati = p.Workbook.Worksheets.Add("DATI");
                dati.Cells[2, 3].Value = "second";
                dati.Cells[3, 3].Value = 42d;
                // C3:D3 merges two columns on the second sheet.
                dati.Cells["C3:D3"].Merge = true;
                p.SaveAs(file);
            }
            return file.FullName;
        }

        Grid Shown(string sheet)
        {
            var tab = form.workbook.TabPages.Single(t => t.Text == sheet);
            ((TabControl)tab.Parent).SelectedTab = tab;
            // Lets the messages queued by the tab change run before the grid is read.
            Application.DoEvents();
            // Each tab's first control is its Worksheet.
            return ((Worksheet)tab.Controls[0]).Grid;
        }

        [Fact]
        public void OpeningFillsEverySheetWithValuesAndSpans()
        {
            form.workbook.SetExcelPackage(Book());

            var info = Shown("INFO");
            var dati = Shown("DATI");
            Assert.Equal("title", info[1, 1].Value);
            Assert.Equal("merged", info[3, 1].Value);
            Assert.Equal(2, info[3, 1].RowSpan);
            Assert.Equal(2, info[3, 1].ColumnSpan);
            // B4 lies under the A3 span, so the grid holds no cell there.
            Assert.Null(info[4, 2]);
            Assert.Equal("second", dati[2, 3].Value);
            Assert.Equal(42d, dati[3, 3].Value);
        }

        [Fact]
        public void EditingInsertsRowsMergesCellsAndAddsSheets()
        {
            var sheet = form.workbook.Worksheets.Single();
            var grid = sheet.Grid;
            grid[1, 1].Value = "a";
            // LastPosition (1, 1) is the cell the menu commands act on.
            var events = new WorksheetEvents(grid) { LastPosition = new Position(1, 1) };
            int rows = grid.RowsCount;

            // The new row goes below LastPosition: row 2 is empty while "a" stays in row 1. Column
            // 0 is renumbered, so the last row shows the old count.
            events.GetInsertRowItem("").PerformClick();
            Assert.Equal(rows + 1, grid.RowsCount);
            Assert.Equal("", grid[2, 1].Value);
            Assert.Equal(rows, grid[rows, 0].Value);

            grid.Selection.SelectRange(new Range(new Position(1, 1), new Position(1, 2)), true);
            events.GetMergeSelectionItem("").PerformClick();
            // The merge keeps the top-left value and removes the covered cell.
            Assert.Equal(2, grid[1, 1].ColumnSpan);
            Assert.Equal("a", grid[1, 1].Value);
            Assert.Null(grid[1, 2]);
            // A selection whose top-left place lies under that span merges nothing.
            grid.Selection.SelectRange(new Range(new Position(1, 2), new Position(2, 3)), true);
            events.GetMergeSelectionItem("").PerformClick();
            Assert.Equal(1, grid[2, 2].ColumnSpan);

            // Adding a sheet from the menu gives two sheets.
            sheet.GetAddNewWorksheetItem().PerformClick();
            Assert.Equal(2, form.workbook.Worksheets.Count());
            // A sheet added after one was deleted gets a name no other sheet has, which saving needs.
            var tabs = form.workbook.TabPages.ToList();
            ((TabControl)tabs[0].Parent).SelectedTab = tabs[0];
            // Deletes the sheet of the selected tab, the first one.
            sheet.GetDeleteWorksheetItem().PerformClick();
            sheet = form.workbook.Worksheets.Single();
            sheet.GetAddNewWorksheetItem().PerformClick();
            // The save must succeed with the re-added sheet, which needs its name to differ from
            // the remaining sheet's.
            form.workbook.SaveFile(new FileInfo(Path.Combine(dir, "sheets.xlsx")));

            // A sheet renamed while another tab is selected gives its own tab the new caption.
            ((ToolStripTextBox)sheet.GetRenameWorksheetItem().DropDownItems[0]).Text = "Renamed";
            // Tabs are listed again after the first rename, and the second rename is made on
            // tabs[1] while tabs[0] is selected.
            tabs = form.workbook.TabPages.ToList();
            ((TabControl)tabs[0].Parent).SelectedTab = tabs[0];
            ((ToolStripTextBox)((Worksheet)tabs[1].Controls[0]).GetRenameWorksheetItem().DropDownItems[0]).Text = "Added";
            // Each rename reaches its own tab, so the captions read Renamed, then Added.
            Assert.Equal(new[] { "Renamed", "Added" }, tabs.Select(t => t.Text));
        }

        [Fact]
        public void SaveWritesValuesNumbersAndMerges()
        {
            form.workbook.SetExcelPackage(Book());
            var file = new FileInfo(Path.Combine(dir, "saved.xlsx"));

            form.workbook.SaveFile(file);

            // The saved file is read back through a separate ExcelPackage.
            using (var p = new ExcelPackage(file))
            {
                var info = p.Workbook.Worksheets["INFO"];
                Assert.Equal("title", info.Cells[1, 1].Value);
                // 3.5 is stored as a number, not as text.
                Assert.Equal(3.5, info.Cells[2, 1].Value);
                Assert.Equal("merged", info.Cells[3, 1].Value);
                // The merge is written back as the same range.
                Assert.Contains("A3:B4", info.MergedCells);
                Assert.Equal(42d, p.Workbook.Worksheets["DATI"].Cells[3, 3].Value);
            }
        }

        [Fact]
        public void TheWpfViewTabIsLeftOutOfSavesAndSheetDeletes()
        {
            form.workbook.SetExcelPackage(Book());
            // The tab AddWpfTab builds, without its WPF view, which Mono can't show.
            var tabs = (TabControl)form.workbook.TabPages.First().Parent;
            var view = new TabPage("view");
            view.Controls.Add(new ZALRANEX.Spreadsheet.WPF.Control { Tag = "ZALRANEX" });
            // Inserted first and selected, so saving and deleting must pass over it even in that
            // place.
            tabs.TabPages.Insert(0, view);
            tabs.SelectedTab = view;

            var file = new FileInfo(Path.Combine(dir, "saved.xlsx"));
            // Both the saved file and GetExcelPackageBytes list only the two grid sheets, in
            // order.
            form.workbook.SaveFile(file);
            using (var p = new ExcelPackage(file))
                Assert.Equal(new[] { "INFO", "DATI" }, p.Workbook.Worksheets.Select(w => w.Name));
            using (var p = new ExcelPackage(new MemoryStream(form.workbook.GetExcelPackageBytes())))
                Assert.Equal(new[] { "INFO", "DATI" }, p.Workbook.Worksheets.Select(w => w.Name));

            ((Worksheet)form.workbook.TabPages.Single(t => t.Text == "INFO").Controls[0]).GetDeleteWorksheetItem().PerformClick();
            // Deleting INFO removes only its tab; the view tab stays, and the workbook is not left
            // busy.
            Assert.Equal(new[] { "view", "DATI" }, form.workbook.TabPages.Select(t => t.Text));
            Assert.False(form.workbook.IsBusy);
        }

        [Fact]
        public void OpeningAfterACellWasFocusedShowsTheNewFile()
        {
            form.workbook.SetExcelPackage(Book());
            var grid = Shown("DATI");
            // Puts focus inside the DATI grid before another file is opened over it.
            grid.Controls[0].Focus();
            Application.DoEvents();
            Assert.True(grid.ContainsFocus);

            // Reopening rebuilds the tabs from the file even while focus sat inside a grid that is
            // being replaced.
            form.workbook.OpenFile(new FileInfo(Book()));

            Assert.Equal(new[] { "INFO", "DATI" }, form.workbook.TabPages.Select(t => t.Text));
            Assert.Equal("second", Shown("DATI")[2, 3].Value);
        }

        [Fact]
        public void AFileThatIsNotXlsxOpensAsAnEmptySheet()
        {
            var file = Path.Combine(dir, "notes.xlsx");
            // Plain text under an xlsx name, so it is not a valid package.
            File.WriteAllText(file, "plain text");

            // Opening falls back to one empty sheet named Sheet.
            form.workbook.SetExcelPackage(file);

            var sheet = form.workbook.Worksheets.Single();
            Assert.Equal("Sheet", sheet.SheetName);
            Assert.Equal("", sheet.Grid[1, 1].Value);
            // The file is forgotten, so Save asks for a name instead of writing the empty sheet over it.
            Assert.Null(form.workbook.File);
            // Opening a real book and then the bad file again still leaves File null instead of
            // keeping the book's path.
            form.workbook.OpenFile(new FileInfo(Book()));
            form.workbook.OpenFile(new FileInfo(file));
            Assert.Null(form.workbook.File);
        }
    }
}
