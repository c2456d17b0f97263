/*
 * Turns a SourceGrid grid into an editable spreadsheet page with numbered row and column headers,
 * context menus and sheet-specific setup. Construction runs the designer layout and then
 * Worksheet_Load, which builds a header row, a header column, twelve data columns and one data
 * row. Header cells share two lazily built controllers: ordinary headers auto-size on
 * double-click, and the corner selects every body cell on click. The last header in each direction
 * appends a row or column on double-click. Every row or column insert or removal rebuilds the
 * headers, so the numbers and the appending header follow the grid's size. Methods marked as
 * mediator sinks rebuild the menus on a culture change, show the tab-header menu, fill the "DATI"
 * sheet's second column with combo boxes and fill the "INFO" sheet's labels and dropdowns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

using MVVm.Core;

using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZALVETIX.Author.Plugin;
using GridRange = SourceGrid.Range;
using SourceGrid.Grids;

namespace ZALRANEX.Spreadsheet
{
    /// <summary>
    /// Represents a single worksheet in the workbook.
    /// </summary>
    public partial class Worksheet : ControlBase
    {
        /// <summary>
        /// One controller is added to the grid's own controller list, so a right mouse-down on any
        /// cell reaches eventsController_MouseDown.
        /// </summary>
        private SourceGrid.Cells.Controllers.CustomEvents eventsController = new CustomEvents();
        /// <summary>
        /// Menu for a right-click on a cell, shown at the clicked cell's top-left corner.
        /// </summary>
        private ContextMenuStrip contextMenu = new ContextMenuStrip();
        /// <summary>
        /// Menu for a right-click anywhere on the grid control, shown at the mouse point.
        /// </summary>
        private ContextMenuStrip contextMenuForGrid = new ContextMenuStrip();
        /// <summary>
        /// Menu for the sheet's tab header, shown only through the ShowTabHeaderContextMenu
        /// message.
        /// </summary>
        private ContextMenuStrip contextMenuForTabHeader = new ContextMenuStrip();

        /// <summary>
        /// A single editor instance is shared by every column-1 cell of the "DATI" sheet, so
        /// changing its StandardValues changes the choices of all those cells at once.
        /// </summary>
        SourceGrid.Cells.Editors.ComboBox cbStileRighe = new SourceGrid.Cells.Editors.ComboBox(typeof(string));
        /// <summary>
        /// Backing field for Delete; it only ever changes from false to true.
        /// </summary>
        private bool _delete;
        /// <summary>
        /// Built on first use by HeaderCellEvents and shared by every ordinary header cell.
        /// </summary>
        private SourceGrid.Cells.Controllers.CustomEvents _headerEvents;
        /// <summary>
        /// Built on first use by HeaderButtonCellEvents and shared by the last row header and the
        /// last column header.
        /// </summary>
        private SourceGrid.Cells.Controllers.CustomEvents _headerButtonEvents;
        /// <summary>
        /// Built on first use by customEvents.
        /// </summary>
        private WorksheetEvents _customEvents;

        /// <summary>
        /// Labels written one per grid row, from row 1 down, into column 1 of the "INFO" sheet. The
        /// array index also selects the case in SetupInfoSheet's switch, so reordering the labels
        /// changes which dropdown fills which row. There are 17 entries, and the last four (indices
        /// 13 to 16) get a label but no value.
        /// </summary>
        public string[] InfoSheetFields = new string[]{"MANDANTE:",
                                                        "COD. TABELLA:",
                                                        "COD. EKBS:",
                                                        "COD. GL:",
                                                        "TIPO GL:",
                                                        "REV. GL:",
                                                        "COD. OI:",
                                                        "TIPO OI:",
                                                        "TIPO TABELLA:",
                                                        "MOSTRA INTESTAZIONE:",
                                                        "PRESET RIGHE:",
                                                        "PRESET CONTENUTI COLONNE:",
                                                        "PRESET PERCENTUALI COLONNE:",
                                                        "TITOLO:",
                                                        "SOTTOTITOLO:",
                                                        "DESCRIZIONE PRIMA:",
                                                        "DESCRIZIONE DOPO:"};
        #region [Constructors]

        /// <summary>
        /// Initializes a new instance of the <see cref="Worksheet"/> class.
        /// </summary>

        public Worksheet()
        {
            // Any exception thrown while building the grid is caught and dropped, so construction
            // finishes even if setup stopped partway.
            try
            {
                // Must run first, because Worksheet_Load works on the grid field that this call
                // creates.
                InitializeComponent();
                // Called directly rather than subscribed to an event, so the grid is fully set up
                // when the constructor returns.
                Worksheet_Load(this, EventArgs.Empty);
            }
            catch (Exception)
            {
            }

        }

        #endregion

        #region [Properties]
        /// <summary>
        /// Gets or sets the name of the worksheet.
        /// </summary>
        public string SheetName
        {
            // The sheet name is stored in the control's Name.
            get
            {
                return this.Name;
            }
            set
            {
                // Raises the change notification only when the value differs, so assigning the
                // current name is silent.
                if (this.Name != value)
                {
                    this.Name = value;
                    this.OnPropertyChanged("SheetName");
                }
            }
        }

        /// <summary>
        /// Works as a one-way latch: assigning false does nothing, and only the first assignment of
        /// true raises "Delete".
        /// </summary>
        public bool Delete
        {
            get { return _delete; }
            set
            {
                if (value && value != _delete)
                {
                    _delete = value;
                    this.OnPropertyChanged("Delete");
                }
            }
        }

        public SourceGrid.Grid Grid
        {
            get { return grid; }
        }

        string lang { get { return System.Globalization.CultureInfo.CurrentCulture.Name; } }


        #endregion

        #region [Events]

        /// <summary>
        /// The handlers are attached before any row or column is inserted, so every insert below
        /// already rebuilds the headers. In this trace, ColumnsCount 1 plus InsertRow(0) leaves a
        /// single header cell. The loop then grows the grid to 13 columns, and InsertRow(1) adds
        /// the first data row. That row's header is the last one, so it becomes the append-row
        /// header.
        /// </summary>
        void Worksheet_Load(object sender, EventArgs e)
        {
            AddGridContextMenu();
            AddContextMenu();
            AddHeaderContextMenu();
            //Setup the view mode to a particular cell or a entire row.
            this.grid.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid.Selection.EnableMultiSelection = true;
            this.grid.ClipboardMode = SourceGrid.ClipboardMode.All;
            this.grid.AllowOverlappingCells = true;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            grid.Rows.RowsAdded += grid_Rows_RowsAdded;
            grid.Rows.RowsRemoved += grid_Rows_RowsRemoved;
            this.grid.Columns.ColumnsAdded += grid_Columns_ColumnsAdded;
            this.grid.Columns.ColumnsRemoved += grid_Columns_ColumnsRemoved;
            this.grid.ColumnsCount = 1;
            this.grid.FixedRows = 1;
            this.grid.FixedColumns = 1;
            this.grid.InsertRow(0);


            // i is the column index, running from 1 to 12. The character runs from 'A' to 'L' and
            // is used only to spot the last pass.
            int i = 1;
            // The corner cell is the one whose click selects every body cell.
            this.grid[0, 0] = new SourceGrid.Cells.ColumnHeader();
            ((SourceGrid.Cells.ColumnHeader)this.grid[0, 0]).AutomaticSortEnabled = false;
            this.grid[0, 0].AddController(HeaderCellEvents);

            for (char ch = 'A'; ch <= 'L'; ch++)
            {
                // Each insert fires ColumnsAdded, which rebuilds all column headers. The new
                // header, as the last one, briefly gets the button controller, and the lines below
                // overwrite it.
                this.grid.InsertColumn(i);                
                this.grid.Columns[i].MinimalWidth = 40;

                // On every pass except the last, the new column gets the ordinary controller. Only
                // column 12 ('L') keeps the append-column controller.
                if (ch != 'L')
                {
                    this.grid[0, i] = new SourceGrid.Cells.ColumnHeader(i);
                    ((SourceGrid.Cells.ColumnHeader)this.grid[0, i]).AutomaticSortEnabled = false;
                    this.grid[0, i].AddController(HeaderCellEvents);
                }
                else
                {
                    this.grid[0, i] = new SourceGrid.Cells.ColumnHeader(i);
                    ((SourceGrid.Cells.ColumnHeader)this.grid[0, i]).AutomaticSortEnabled = false;
                    this.grid[0, i].AddController(HeaderButtonCellEvents);
                }
                i++;
            }

            // Adds data row 1. RowsAdded numbers its header and makes it the append-row header,
            // because it is the last row.
            this.grid.InsertRow(1);
            this.grid.AutoSizeCells();
        }

        /// <summary>
        /// Runs on the culture-change message. It empties all three menus back to front and refills
        /// them, so each item text is read again from T. The MouseDown handlers are not wired
        /// again, because the Setup methods only add items.
        /// </summary>
        [MediatorMessageSink("Translations.ChangeCulture")]
        protected void Refresh(object dummy)
        {
            for (int i = this.contextMenu.Items.Count - 1; i >= 0; i--)
            {
                this.contextMenu.Items.RemoveAt(i);
            }

            for (int i = this.contextMenuForGrid.Items.Count - 1; i >= 0; i--)
            {
                this.contextMenuForGrid.Items.RemoveAt(i);
            }

            for (int i = this.contextMenuForTabHeader.Items.Count - 1; i >= 0; i--)
            {
                this.contextMenuForTabHeader.Items.RemoveAt(i);
            }

            this.SetupGridContextMenuItems();
            this.SetupContextMenuItems();
            this.SetupHeaderContextMenuItems();
        }

        void grid_Columns_ColumnsRemoved(object sender, SourceGrid.IndexRangeEventArgs e)
        {

            // A removal can take away the last column, so the append role must move to the new
            // last header.
            this.ResetColumnHeaderValues();
        }

        void grid_Columns_ColumnsAdded(object sender, SourceGrid.IndexRangeEventArgs e)
        {
            this.ResetColumnHeaderValues();
        }

        void grid_Rows_RowsRemoved(object sender, SourceGrid.IndexRangeEventArgs e)
        {
            // Renumbers the headers after a removal and re-fits column 0. For example, going from
            // 10 rows to 9 narrows the widest header number.
            this.ResetRowHeaderValues();
            grid.Columns.AutoSizeColumn(0);
        }

        void grid_Rows_RowsAdded(object sender, SourceGrid.IndexRangeEventArgs e)
        {
            // Same as for removals: the new last row becomes the append header, and column 0
            // widens if the numbers gain a digit.
            this.ResetRowHeaderValues();
            grid.Columns.AutoSizeColumn(0);
        }

        /// <summary>
        /// Replaces every row header from row 1 onward with a fresh RowHeader showing its index.
        /// Row 0 is skipped because it holds the column headers. The last row gets the append
        /// controller and the others get the ordinary one. Example: with 5 rows, headers 1 to 3 are
        /// ordinary and header 4 appends. With only the header row, the loop does not run.
        /// </summary>
        public void ResetRowHeaderValues()
        {
            for (int i = 1; i < this.grid.Rows.Count; i++)
            {
                if (i != this.grid.Rows.Count - 1)
                {
                    this.grid[i, 0] = new SourceGrid.Cells.RowHeader(i);
                    this.grid[i, 0].AddController(HeaderCellEvents);
                }
                else
                {
                    this.grid[i, 0] = new SourceGrid.Cells.RowHeader(i);
                    this.grid[i, 0].AddController(HeaderButtonCellEvents);
                }
            }
        }

        /// <summary>
        /// Rebuilds column headers the same way as ResetRowHeaderValues. The designer enables
        /// sorting, so each header turns off AutomaticSortEnabled to keep header clicks from
        /// sorting.
        /// </summary>
        public void ResetColumnHeaderValues()
        {
            for (int i = 1; i < this.grid.Columns.Count; i++)
            {
                if (i != this.grid.Columns.Count - 1)
                {
                    this.grid[0, i] = new SourceGrid.Cells.ColumnHeader(i);
                    ((SourceGrid.Cells.ColumnHeader)this.grid[0, i]).AutomaticSortEnabled = false;
                    this.grid[0, i].AddController(HeaderCellEvents);
                }
                else
                {
                    this.grid[0, i] = new SourceGrid.Cells.ColumnHeader(i);
                    ((SourceGrid.Cells.ColumnHeader)this.grid[0, i]).AutomaticSortEnabled = false;
                    this.grid[0, i].AddController(HeaderButtonCellEvents);
                }
            }
        }

        /// <summary>
        /// Creates the controller once and wires its handlers once, however often the headers are
        /// rebuilt.
        /// </summary>
        SourceGrid.Cells.Controllers.CustomEvents HeaderCellEvents
        {
            get
            {
                if (_headerEvents == null)
                {
                    _headerEvents = new SourceGrid.Cells.Controllers.CustomEvents();
                    AddHeaderCellEvents(_headerEvents);
                }

                return _headerEvents;
            }
        }

        /// <summary>
        /// Same lazy pattern for the append controller.
        /// </summary>
        SourceGrid.Cells.Controllers.CustomEvents HeaderButtonCellEvents
        {
            get
            {
                if (_headerButtonEvents == null)
                {
                    _headerButtonEvents = new SourceGrid.Cells.Controllers.CustomEvents();
                    AddHeaderButtonCellEvents(_headerButtonEvents);
                }

                return _headerButtonEvents;
            }
        }

        void AddHeaderCellEvents(CustomEvents headerEvents)
        {
            headerEvents.Click += new EventHandler(eventsController_Click);
            headerEvents.DoubleClick += new EventHandler(eventsController_DoubleClick);
        }

        /// <summary>
        /// Only the corner cell reacts. It selects from (1,1) to the last row and column, which is
        /// every non-header cell. Example: with 2 rows and 13 columns, it selects (1,1) to (1,12).
        /// </summary>
        void eventsController_Click(object sender, EventArgs e)
        {
            SourceGrid.CellContext context = (SourceGrid.CellContext)sender;

            int row = context.CellRange.Start.Row;
            int col = context.CellRange.Start.Column;

            if (row == 0 && col == 0)
            {
                this.grid.Selection.SelectRange(
                    new SourceGrid.Range(new SourceGrid.Position(1, 1), new SourceGrid.Position(this.grid.Rows.Count - 1, this.grid.Columns.Count - 1)),
                    true);
            }
        }

        /// <summary>
        /// A double-click on a column header auto-sizes that column, and one on a row header
        /// auto-sizes that row. The corner cell and body cells do nothing.
        /// </summary>
        void eventsController_DoubleClick(object sender, EventArgs e)
        {
            SourceGrid.CellContext context = (SourceGrid.CellContext)sender;

            int row = context.CellRange.Start.Row;
            int col = context.CellRange.Start.Column;

            if (row != 0 || col != 0)
            {
                if (row == 0)
                {
                    grid.Columns.AutoSizeColumn(col);
                }
                else if (col == 0)
                {
                    grid.Rows.AutoSizeRow(row);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Append headers react only to double-click. They have no click handling and no auto-size.
        /// </summary>
        void AddHeaderButtonCellEvents(CustomEvents headerEvents)
        {
            headerEvents.DoubleClick += new EventHandler(headerEvents_DoubleClick);
        }

        /// <summary>
        /// Appends at index Count, so 13 columns become 14. The ColumnsAdded or RowsAdded handler
        /// then makes the new header the append header and turns the old one into an ordinary
        /// header.
        /// </summary>
        void headerEvents_DoubleClick(object sender, EventArgs e)
        {
            SourceGrid.CellContext context = (SourceGrid.CellContext)sender;

            int row = context.CellRange.Start.Row;
            int col = context.CellRange.Start.Column;

            if (row != 0 || col != 0)
            {
                if (row == 0)
                {
                    grid.InsertColumn(grid.Columns.Count);

                }
                else if (col == 0)
                {
                    grid.InsertRow(grid.Rows.Count);
                }
                else
                {
                    return;
                }
            }
        }

        #endregion



        #region [Testo delle cell da mettere su tasto destro]


        /// <summary>
        /// One instance bound to the grid supplies the row, column, merge and image items for both
        /// menus. It also receives LastPosition from eventsController_MouseDown.
        /// </summary>
        private WorksheetEvents customEvents
        {
            get
            {
                if (_customEvents == null)
                {
                    _customEvents = new WorksheetEvents(this.grid);
                }
                return _customEvents;
            }
        }

        /// <summary>
        /// Only fills the items; the menu is shown by ShowTabHeaderContextMenu.
        /// </summary>
        private void AddHeaderContextMenu()
        {
            this.SetupHeaderContextMenuItems();
        }

        private void SetupHeaderContextMenuItems()
        {
            this.contextMenuForTabHeader.Items.Add(GetAddNewWorksheetItem());

            this.contextMenuForTabHeader.Items.Add(GetRenameWorksheetItem());

            this.contextMenuForTabHeader.Items.Add(GetDeleteWorksheetItem());
        }




        /// <summary>
        /// Menù contestuale per l'area.
        /// </summary>
        private void AddGridContextMenu()
        {
            this.SetupGridContextMenuItems();

            // This handler is wired once. Refresh refills the items but does not subscribe again.
            Grid.MouseDown +=
                (sender, e) =>
                {
                    if (e.Button != MouseButtons.Right)
                    {
                        return;
                    }

                    // e.Location is relative to the grid, which is the control passed to Show.
                    this.contextMenuForGrid.Show(grid, e.Location);
                };
        }

        private void SetupGridContextMenuItems()
        {
            this.contextMenuForGrid.Items.Add(this.customEvents.GetInsertRowItem(T[@"TAB_TX_INSERT_ROWS"].CurrentValue));
            this.contextMenuForGrid.Items.Add(this.customEvents.GetInsertColItem(T[@"TAB_TX_INSERT_COLUMNS"].CurrentValue));
            this.contextMenuForGrid.Items.Add(new ToolStripSeparator());
            this.contextMenuForGrid.Items.Add(GetAddNewWorksheetItem());
            this.contextMenuForGrid.Items.Add(GetRenameWorksheetItem());
            this.contextMenuForGrid.Items.Add(GetDeleteWorksheetItem());
        }



        /// <summary>
        /// Menù contestuale per le celle.
        /// </summary>
        private void AddContextMenu()
        {

            this.SetupContextMenuItems();

            this.eventsController.MouseDown += this.eventsController_MouseDown;
            // Adding the controller at grid level applies it to every cell, without touching the
            // header cells' own controllers.
            this.grid.Controller.AddController(this.eventsController);
        }

        private void SetupContextMenuItems()
        {
            this.contextMenu.Items.Add(this.customEvents.GetAddImageItem(T[@"TAB_TX_ADD_IMAGE"].CurrentValue));
            this.contextMenu.Items.Add(new ToolStripSeparator());
            this.contextMenu.Items.Add(this.customEvents.GetInsertRowItem(T[@"TAB_TX_INSERT_ROWS"].CurrentValue));
            this.contextMenu.Items.Add(this.customEvents.GetRemoveRowItem(T[@"TAB_TX_DELETE_ROWS"].CurrentValue));
            this.contextMenu.Items.Add(this.customEvents.GetInsertColItem(T[@"TAB_TX_INSERT_COLUMNS"].CurrentValue));
            this.contextMenu.Items.Add(this.customEvents.GetRemoveColItem(T[@"TAB_TX_DELETE_COLUMNS"].CurrentValue));
            this.contextMenu.Items.Add(new ToolStripSeparator());
            this.contextMenu.Items.Add(this.customEvents.GetMergeSelectionItem(T[@"TAB_TX_MERGE_CELLS"].CurrentValue));
            this.contextMenu.Items.Add(this.customEvents.GetUnMergeSelectionItem(T[@"TAB_TX_UNMERGE_CELLS"].CurrentValue));
            this.contextMenu.Items.Add(new ToolStripSeparator());
            this.contextMenu.Items.Add(this.GetAddNewWorksheetItem());
            this.contextMenu.Items.Add(this.GetRenameWorksheetItem());
            this.contextMenu.Items.Add(this.GetDeleteWorksheetItem());
        }

        /// <summary>
        /// Only a right button opens the menu. The cell is selected first, so selection-based items
        /// act on it, and its position is stored in customEvents. The menu then opens at the cell's
        /// top-left corner.
        /// </summary>
        private void eventsController_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            SourceGrid.CellContext context = (SourceGrid.CellContext)sender;
            this.grid.Selection.SelectCell(context.Position, true);
            System.Drawing.Rectangle rect = this.grid.RangeToRectangle(new GridRange(context.Position, context.Position));
            this.customEvents.LastPosition = context.Position;

            this.contextMenu.Show(this.grid, rect.Location);
        }

        /// <summary>
        /// Expects an object array holding a tab-page Control and a Point. A null array, or one
        /// that does not have exactly two entries, is ignored.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.Worksheet.ShowTabHeaderContextMenu")]
        protected void ShowTabHeaderContextMenu(object TabPageLocationPointArray)
        {
            object[] objArray = (object[])TabPageLocationPointArray;

            if (objArray != null && objArray.Length == 2)
            {
                object objTabPage = objArray[0];
                Control tabPage = null;

                if (objTabPage != null && objTabPage is Control)
                {
                    tabPage = objTabPage as Control;
                }

                object objPoint = objArray[1];
                Point p = Point.Empty;

                if (objPoint != null && objPoint is Point)
                {
                    p = (Point)objPoint;
                }

                // A missing control or a point equal to Point.Empty (0,0) opens the menu without
                // an anchor. Otherwise it opens 50 pixels above the point. Example: (120, 80) is
                // shown at (120, 30).
                if (tabPage != null && !p.Equals(Point.Empty))
                {
                    this.contextMenuForTabHeader.Show(tabPage, p.X, p.Y - 50);
                }
                else
                {
                    this.contextMenuForTabHeader.Show();
                }
            }
        }

        public ToolStripMenuItem GetAddNewWorksheetItem()
        {
            ToolStripMenuItem addSheetItem = new ToolStripMenuItem(T[@"TAB_TX_ADD_SHEET"].CurrentValue);

            addSheetItem.Click += (sender, e) =>
            {
                // Sends the "new" argument with the AddNewSheet message.
                Mediator.Instance.NotifyColleagues(@"ZALRANEX.Spreadsheet.Workbook.AddNewSheet", "new");
            }; ;

            return addSheetItem;
        }

        /// <summary>
        /// Name captured when the pointer enters the rename item and compared when its dropdown
        /// closes.
        /// </summary>
        private string oldName;
        /// <summary>
        /// The rename flow works in three steps. Entering the item snapshots the name and fills the
        /// box. Each text change renames the sheet at once through SheetName. Closing the dropdown
        /// notifies the workbook with "Worksheets" only if the final name differs from the
        /// snapshot.
        /// </summary>
        public ToolStripMenuItem GetRenameWorksheetItem()
        {
            ToolStripMenuItem renameSheetItem = new ToolStripMenuItem(T[@"TAB_TX_RENAME_SHEET"].CurrentValue);

            ToolStripTextBox renameBox = new ToolStripTextBox();

            renameSheetItem.DropDownItems.Add(renameBox);

            renameSheetItem.MouseEnter += (sender, e) =>
            {
                this.oldName = SheetName;
                renameBox.Text = SheetName;
            };

            renameBox.TextChanged += (sender, e) =>
            {
                this.SheetName = renameBox.Text;
            };

            renameSheetItem.DropDownClosed += (sender, e) =>
            {
                if (!this.SheetName.Equals(oldName))
                {
                    Mediator.NotifyColleagues("ZALRANEX.Spreadsheet.Workbook.NotifyPropertyChanged", "Worksheets");

                }
            };

            return renameSheetItem;
        }

        public ToolStripMenuItem GetDeleteWorksheetItem()
        {
            ToolStripMenuItem deleteSheetItem = new ToolStripMenuItem(T[@"TAB_TX_DELETE_SHEET"].CurrentValue);

            deleteSheetItem.Click += (sender, e) =>
            {
                // The current name is read when clicked, so a rename made after the menu was built
                // is respected.
                Mediator.Instance.NotifyColleagues(@"ZALRANEX.Spreadsheet.Workbook.DeleteSheet", this.SheetName);
            };

            return deleteSheetItem;
        }

        #endregion

        /// <summary>
        /// A string-sequence payload replaces the shared editor's choices on any sheet. Only a
        /// sheet named exactly "DATI" (case-sensitive) then rebuilds column 1. Each data row gets a
        /// new cell that uses the shared combo editor and keeps its old string. Example: with
        /// RowsCount 4, rows 1 to 3 are rebuilt.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.Worksheet.SetupDataSheet")]
        protected void SetupDataSheet(object stiliRighe)
        {
            if (stiliRighe is IEnumerable<string>)
            {
                this.cbStileRighe.StandardValues = (stiliRighe as IEnumerable<string>).ToArray();
            }

            if (this.SheetName.Equals("DATI"))
            {
                // Editing starts on focus, single click, any key or F2.
                this.cbStileRighe.EditableMode = SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.AnyKey | SourceGrid.EditableMode.F2Key;
                for (int i = 0; i < this.Grid.RowsCount - 1; i++)
                {
                    string val = "";
                    // A missing cell, a non-string value or an empty string all become "".
                    if (this.Grid[i + 1, 1] != null && !String.IsNullOrEmpty(this.Grid[i + 1, 1].Value as string))
                    {
                        val = this.Grid[i + 1, 1].Value as string;
                    }

                    this.Grid[i + 1, 1] = new SourceGrid.Cells.Cell(val, this.cbStileRighe);
                }
            }
        }

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Worksheet.SetupInfoSheet")]
        protected void SetupInfoSheet(object dropDownsDictionary)
        {
            // Works only on a sheet named exactly "INFO". A dropdown payload fills values into
            // column 2, and any other payload writes the labels into column 1.
            if (this.SheetName.Equals("INFO"))
            {
                if (dropDownsDictionary is IDropdownTexts)
                {
                    IDropdownTexts vals = dropDownsDictionary as IDropdownTexts;
                    // 17 fields, of which cases 0 to 12 set a value. Row i + 1 skips the header
                    // row.
                    int count = this.InfoSheetFields.Count();
                    for (int i = 0; i < count; i++)
                    {
                        switch (i)
                        {
                            case 0: //MANDANTE
                                // Reads the first entry directly, without the key and empty-list
                                // checks that SetValues makes.
                                SetGridCellValue(i + 1, 2, vals["MANDANTE"][0]);
                                break;
                            case 1: //COD. TABELLA
                                SetValues("TABS", i, 2, vals);
                                break;
                            case 2: //COD. EKBS
                                SetGridCellValue(i + 1, 2, vals["EKBS"][0]);
                                break;
                            case 3: //COD. GL
                                SetValues("GLS", i, 2, vals);
                                break;
                            case 4: //TIPO GL
                                SetValues("TIPO_GL", i, 2, vals);
                                break;
                            case 5: //REV. GL
                                // The revision is always set to "1".
                                SetGridCellValue(i + 1, 2, "1");
                                break;
                            case 6: //COD. OI
                                SetValues("OIS", i, 2, vals);
                                break;
                            case 7: //TIPO OI
                                SetValues("TIPO_OI", i, 2, vals);
                                break;
                            case 8: //TIPO TABELLA
                                SetValues("TIPO_TABELLA", i, 2, vals);
                                break;
                            case 9: //MOSTRA INTESTAZIONE
                                // This row gets a checkbox instead of a dropdown.
                                this.SetGridCellValueBool(i + 1, 2);
                                break;
                            case 10: //PRESET RIGHE
                                SetValues("PRESET_STILI_RIGHE", i, 2, vals);
                                break;
                            case 11: //PRESET CONTENUTI COLONNE
                                SetValues("PRESET_CONTENUTI_COLONNE", i, 2, vals);
                                break;
                            case 12: //PRESET PERCENTUALI COLONNE
                                SetValues("PRESET_PERCENTUALI_COLONNE", i, 2, vals);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < this.InfoSheetFields.Count(); i++)
                    {
                        SetGridCellValue(i + 1, 1, this.InfoSheetFields[i]);
                    }
                }
            }
        }

        /// <summary>
        /// r is the zero-based field index, and the grid row is r + 1. A missing key or a null or
        /// empty list leaves the cell untouched. Exceptions are caught here.
        /// </summary>
        private void SetValues(string key, int r, int c, IDropdownTexts vals)
        {
            try
            {
                if (vals.ContainsKey(key))
                {
                    ObservableCollection<string> valList = vals[key];
                    if (valList != null && valList.Count > 0)
                    {
                        this.SetGridCellValues(r + 1, c, valList);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToLower();
            }
        }

        private void SetGridCellValue(int r, int c, string val)
        {
            this.Grid.SetCellValue(r, c, val);
        }

        /// <summary>
        /// An empty cell becomes an unchecked checkbox, and a cell whose Value is true is replaced
        /// by a checked one. Any other existing cell is left as it is.
        /// </summary>
        private void SetGridCellValueBool(int r, int c)
        {
            if (this.Grid[r, c] == null)
            {
                this.Grid[r, c] = new SourceGrid.Cells.CheckBox("", false);
            }
            else
            {
                if (this.Grid[r, c].Value != null && ((bool)this.Grid[r, c].Value))
                {
                    this.Grid[r, c] = new SourceGrid.Cells.CheckBox("", true);
                }
            }
        }

        /// <summary>
        /// Keeps the cell's current string, makes sure the cell has a combo editor, and sets its
        /// choices from editorValues. The current value is added to those choices, so it stays
        /// selectable. Example: value "B" with the list {"C","A"} makes the list {"C","A","B"} and
        /// the choices ["A","B","C"]. An empty cell adds "", which sorts first.
        /// </summary>
        private void SetGridCellValues(int r, int c, ObservableCollection<string> editorValues)
        {
            try
            {
                string val = "";

                if (this.Grid[r, c] != null && this.Grid[r, c].Value != null && !String.IsNullOrEmpty(this.Grid[r, c].Value as string))
                {
                    val = this.Grid[r, c].Value as string;
                }

                // Unlike the "DATI" sheet, each cell here gets its own new ComboBox editor.
                if (this.Grid[r, c] == null || !this.Grid[r, c].Editor.GetType().Equals(typeof(SourceGrid.Cells.Editors.ComboBox)))
                {
                    this.Grid.SetCellValue(r, c, val);
                    try
                    {
                        SourceGrid.Cells.Editors.ComboBox cbEditor = new SourceGrid.Cells.Editors.ComboBox(typeof(string));
                        this.Grid[r, c].Editor = cbEditor;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }
                if (!editorValues.Contains(val))
                {
                    // Adds to the collection passed in, not to a copy, so the value stays in it
                    // for later calls.
                    editorValues.Add(val);
                }

                string[] vals = editorValues.ToArray();
                // Only the array copy is sorted; the collection keeps its order.
                Array.Sort(vals);
                this.Grid[r, c].Editor.StandardValues = vals;
            }
            catch (Exception ex)
            {
                ex.Message.ToLower();
            }
        }

    }
}
