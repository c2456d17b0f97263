/*
 * Keeps a tabbed workbook of grid sheets in step with an EPPlus ExcelPackage, and answers mediator
 * messages for opening, saving, adding and deleting sheets and for hosting WPF views. Loading goes
 * one way: a package is assigned through the ExcelPackage setter, whose change notification makes
 * Workbook_PropertyChanged clear the tabs and call AddGridTab once per Excel worksheet, copying
 * values and merged ranges into each grid. Saving goes the other way: SaveFile and
 * GetExcelPackageBytes build a fresh package from the grid tabs, so the held package is never
 * written back. The File field and the held package are the shared state. The rebuild on a new
 * package only runs once Workbook_Load has subscribed to PropertyChanged; until then a package is
 * only stored, and Load itself builds the tabs from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using ZALRANEX.Spreadsheet.ViewModel;
using MVVm.Core;
using OfficeOpenXml;
using SourceGrid.Grids;
using SourceGrid;

namespace ZALRANEX.Spreadsheet
{
    public partial class Workbook : ControlBase
    {

        /// <summary>
        /// The file is only replaced by a non-null value. Assigning null keeps the current file and
        /// raises no notification. A failed load forgets the file, so that Save asks for a name.
        /// </summary>
        FileInfo _file;
        /// <summary>
        /// Setting a file does not load it. OpenFile and SetExcelPackage(FileInfo) pair the
        /// assignment with a load, and SaveFile(object) reads it to choose between overwriting and
        /// asking for a name.
        /// </summary>
        public FileInfo File
        {
            get { return _file; }
            set
            {
                // A null value is ignored: only a failed load sets File back to null.
                if (value != null)
                {
                    _file = value;
                    OnPropertyChanged("File");
                }
            }
        }

        /// <summary>
        /// Holds the package last loaded. The getter fills it lazily, and the private setter
        /// replaces it and raises "ExcelPackage".
        /// </summary>
        ExcelPackage _pkg;

        public ExcelPackage ExcelPackage
        {
            get
            {
                // The package is created on first read without any notification, so reading the
                // property never triggers a tab rebuild.
                if (this._pkg == null)
                    this._pkg = new ExcelPackage();
                // A package with no worksheets, such as a new one, gets a sheet named "Sheet"
                // whose A1 holds an empty string. This gives Workbook_Load at least one worksheet
                // to turn into a tab.
                if (this._pkg.Workbook.Worksheets.Count < 1)
                {
                    this._pkg.Workbook.Worksheets.Add("Sheet");
                    this._pkg.Workbook.Worksheets["Sheet"].Cells[1, 1].Value = "";
                }
                return _pkg;
            }
            private set
            {
                // A null package is ignored. Each non-null assignment, even of the same object,
                // raises "ExcelPackage", which rebuilds every tab once Load has subscribed.
                if (value != null)
                {
                    this._pkg = value;
                    OnPropertyChanged("ExcelPackage");
                }
            }
        }

        /// <summary>
        /// Все вкладки
        /// </summary>
        public IEnumerable<TabPage> TabPages
        {
            // The sequence is evaluated lazily, so each enumeration reflects the tabs present at
            // that moment.
            get { return this.tabControl1.TabPages.Cast<TabPage>(); }
        }

        /// <summary>
        /// Все листы
        /// </summary>
        public IEnumerable<Worksheet> Worksheets
        {
            // Only controls whose exact type is Worksheet count, so subclasses and the WPF hosts
            // are left out. Tabs are searched in order, so sheets come in tab order.
            get { return this.TabPages.SelectMany(xx => xx.Controls.Cast<Control>()).Where(xx => xx.GetType().Equals(typeof(Worksheet))).Cast<Worksheet>(); }
        }

        public IEnumerable<WPF.Control> WPFControls
        {
            // The exact type is matched here too. Like Worksheets, the result is lazy and follows
            // tab order.
            get { return this.TabPages.SelectMany(xx => xx.Controls.Cast<Control>()).Where(xx => xx.GetType().Equals(typeof(WPF.Control))).Cast<WPF.Control>(); }
        }

        public Workbook()
        {
            try
            {
                InitializeComponent();
                // Tabs are built on Load, not here, so a package assigned between construction and
                // Load is the one that gets shown.
                this.Load += new EventHandler(Workbook_Load);
            }
            catch (Exception exc)
            {
                string e = exc.Message.ToLower();
            }
        }




        // Обработка сообщений Mediator
        #region Message

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.NotifyPropertyChanged")]
        protected void NotifyPropertyChanged(object property)
        {
            // Lets other components raise a change notification on this workbook. Sending
            // "ExcelPackage", for example, makes Workbook_PropertyChanged rebuild all tabs from
            // the held package. Payloads that are not strings are ignored.
            if (property is string)
            {
                this.OnPropertyChanged(property as string);
            }
        }

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.AddWpfTab")]
        protected void AddWpfTab(object dummy)
        {
            // Payloads that are not WPF controls are ignored.
            if (dummy is System.Windows.Controls.Control)
            {
                System.Windows.Controls.Control wpfTab = dummy as System.Windows.Controls.Control;

                WPF.Control wpfcontrolhost = null;
                // Looks for a tab that already hosts a control whose Tag is "zalranex", compared
                // case-insensitively. If one exists, every WPF view reuses that one tab instead of
                // adding another.
                IEnumerable<TabPage> tabpages = this.tabControl1.TabPages.Cast<TabPage>().Where(xx => xx.Controls != null && xx.Controls.Count > 0 && xx.Controls.Cast<Control>().Where(yy => yy.Tag != null && (yy.Tag is string) && (yy.Tag as string).ToLower().Equals(@"zalranex")).Count() > 0);
                TabPage ttp = null;

                if (tabpages != null && tabpages.Count() > 0)
                {
                    // Only the first tagged tab is reused, even if several match.
                    ttp = tabpages.FirstOrDefault();

                    if (ttp.HasChildren)
                    {
                        // The host is looked up by exact type. A tagged tab without one gets a new
                        // host, and that new host is not tagged itself.
                        IEnumerable<Control> controls = ttp.Controls.Cast<Control>().Where(xx => xx.GetType().Equals(typeof(WPF.Control)));

                        if (controls != null && controls.Count() > 0)
                        {
                            wpfcontrolhost = controls.FirstOrDefault() as WPF.Control;
                        }
                        else
                        {
                            wpfcontrolhost = new WPF.Control();
                            ttp.Controls.Add(wpfcontrolhost);
                        }
                    }
                    else
                    {
                        wpfcontrolhost = new WPF.Control();
                        ttp.Controls.Add(wpfcontrolhost);
                    }
                }
                else
                {
                    // No tagged tab exists yet. A new tab is captioned from the view's Tag when it
                    // is a string, and its host is tagged "ZALRANEX", so the lowercase search
                    // above finds this tab next time.
                    string name = @"";
                    if (wpfTab.Tag != null && wpfTab.Tag is string)
                    {
                        name = (wpfTab.Tag as string);
                    }
                    ttp = new TabPage(name);
                    this.tabControl1.TabPages.Add(ttp);
                    wpfcontrolhost = new WPF.Control();
                    wpfcontrolhost.Tag = @"ZALRANEX";
                    ttp.Controls.Add(wpfcontrolhost);
                }

                if (ttp!=null)
                {
                    // The caption is overwritten with the view's Name in every branch, so the
                    // Tag-based caption set above does not last.
                    ttp.Text = wpfTab.Name;
                }
                
                // Removing and reinserting moves the tab to index 0. SaveFile and
                // GetExcelPackageBytes skip tabs whose first control is not a Worksheet.
                this.tabControl1.TabPages.Remove(ttp);
                this.tabControl1.TabPages.Insert(0, ttp);
                

                
                // Assigning Child replaces any view the reused host showed before, and docking
                // both the host and its element host fills the tab.
                wpfcontrolhost.wpfElementHost.Child = wpfTab;
                wpfcontrolhost.Dock = System.Windows.Forms.DockStyle.Fill;
                wpfcontrolhost.wpfElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
                wpfTab.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                wpfTab.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

                 
                this.tabControl1.SelectedTab = ttp;
            }
        }

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.GetWpfTabs")]
        protected void GetWpfTabs(object dummy)
        {
            // The reply carries the lazy WPFControls sequence, so the receiver sees the hosts
            // present when it enumerates, not when the message was sent.
            Mediator.NotifyColleagues<IEnumerable<WPF.Control>>("ZALVETIX.Author.UserControl.SpreadsheetControl.GetWPFTabs", this.WPFControls);
        }

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.SaveFile")]
        protected void SaveFile(object dummy)
        {
            this.IsBusy = true;
            // An existing file is overwritten without a dialog. A workbook that was never saved,
            // or whose file was deleted or forgotten after a failed load, goes through the Save As
            // dialog instead.
            if (this.File != null && this.File.Exists)
            {
                this.SaveFile(File);
            }
            else
            {
                this.SaveAsFile();
            }
            this.IsBusy = false;
        }

        /// <summary>
        /// Выбор файла сохранения документа
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.SaveAsFile")]
        protected void SaveAsFile(object dummy)
        {
            this.IsBusy = true;
            this.SaveAsFile(); 
            this.IsBusy = false;
        }

        /// <summary>
        /// Выбор файла открытия документа
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.OpenFile")]
        protected void OpenFile(object dummy)
        {
            this.IsBusy = true;
            this.OpenFile();
            this.IsBusy = false;
        }

        /// <summary>
        /// Добавление нового листа
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.AddNewSheet")]
        protected void AddGridTab(object dummy)
        {
            this.IsBusy = true;
            this.AddGridTab();
            this.IsBusy = false;
        }

        /// <summary>
        /// Удаление текущего листа
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.DeleteSheet")]
        protected void RemoveGridTab(object dummy)
        {
            this.IsBusy = true;
            TabPage tabpage = this.tabControl1.SelectedTab;
            // The sheet named in the message is removed: the one on the selected tab, or, when
            // that tab holds another sheet or the WPF view, the named sheet's own tab. A workbook
            // with no sheet of that name keeps its tabs. Both the tab and the grid are disposed
            // after the tab is removed.
            Worksheet worksheet = tabpage.Controls[0] as Worksheet;
            // dummy is compared through Equals on the sheet name, so it must be a string equal to
            // that name, case included.
            if (worksheet == null || !worksheet.SheetName.Equals(dummy))
            {
                worksheet = this.Worksheets.FirstOrDefault(xx => xx.SheetName.Equals(dummy));
                if (worksheet == null)
                {
                    this.IsBusy = false;
                    return;
                }
                // A sheet found through Worksheets always has a tab page as its parent, because
                // that property only searches the controls of tab pages.
                tabpage = (TabPage)worksheet.Parent;
            }
            // The tab is taken out of the collection before it is disposed, so the tab control
            // never holds a disposed page.
            this.tabControl1.TabPages.Remove(tabpage);
            tabpage.Dispose();
            worksheet.Dispose();
            this.IsBusy = false;
        }

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.SetExcelPackageBytes")]
        protected void SetExcelPackageBytes(object dummy)
        {
            this.IsBusy = true;
            // The payload is loaded as xlsx bytes through SetExcelPackage(byte[]). Unreadable
            // content ends in an empty package.
            this.SetExcelPackage((byte[])dummy);
            this.IsBusy = false;
        }

        #endregion

        #region Работа с документами
        public void OpenFile()
        {
            // The dialog starts on the desktop. Cancelling leaves File and the package unchanged.
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.InitialDirectory =
            Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            fileDialog.Filter = @"";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                FileInfo selectedFile = new FileInfo(fileDialog.FileName);

                this.OpenFile(selectedFile);
            }
        }

        public void OpenFile(FileInfo file)
        {
            // The setter ignores a null file, so OpenFile(null) reloads the previous File.
            this.File = file;
            SetExcelPackage();
        }

        /// <summary>
        /// Выбор файла для сохранения в формат XLSX
        /// </summary>
        public void SaveAsFile()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // File is set before writing, so a later SaveFile message overwrites this file
                // without asking.
                this.File = new FileInfo(fileDialog.FileName);
                this.SaveFile(this.File);
            }
        }

        public void SaveFile(FileInfo file)
        {
            // The package is built fresh from the grids. Only values and merges are carried over,
            // and the package held in ExcelPackage is not used.
            using (ExcelPackage package = new ExcelPackage())
            {
                // Every sheet tab becomes one worksheet, and the tab's caption becomes the sheet
                // name. A tab whose first control is not a Worksheet (the WPF view) is skipped.
                for (int x = 0; x < tabControl1.TabPages.Count; x++)
                {
                    TabPage tp = tabControl1.TabPages[x];
                    Worksheet ws = tp.Controls[0] as Worksheet;
                    if (ws == null)
                        continue;
                    // EPPlus refuses a second worksheet with the same name, so tab captions must
                    // differ.
                    ExcelWorksheet exl = package.Workbook.Worksheets.Add(tp.Text);

                    // Grid row 0 and column 0 are not copied. Grid index r, c lands in Excel row
                    // r, column c, so a grid of 11 rows fills Excel rows 1 to 10.
                    for (int r = 1; r <= ws.Grid.Rows.Count - 1; r++)
                    {
                        for (int c = 1; c <= ws.Grid.Columns.Count - 1; c++)
                        {
                            var gridcell = ws.Grid[r, c];
                            if (gridcell != null)
                            {
                                // Only non-empty values are written, numbers included.
                                if (gridcell.Value != null && !string.IsNullOrEmpty(gridcell.Value.ToString()))
                                {
                                    // A cell spanning 2 rows and 3 columns at (2, 2) gives rowspn
                                    // 1 and colspn 2. The Excel range (2,2)-(3,4) is merged and
                                    // the value goes to its top-left cell.
                                    int rowspn = gridcell.RowSpan - 1;
                                    int colspn = gridcell.ColumnSpan - 1;
                                    if (rowspn > 0 || colspn > 0)
                                    {
                                        // The merge is skipped when the cell already lies in a
                                        // merged block, because EPPlus rejects overlapping merges.
                                        if (!exl.Cells[r, c].GetMergeRange(exl).Merge)
                                        {
                                            exl.Cells[r, c, r + rowspn, c + colspn].Merge = true;
                                            exl.Cells[r, c].Value = gridcell.Value;
                                        }
                                        continue;
                                    }
                                    else if (!exl.Cells[r, c].Merge)
                                    {
                                        // A single cell inside a block merged earlier in this loop
                                        // is not written, so the block keeps only its top-left
                                        // value.
                                        exl.Cells[r, c].Value = gridcell.Value;
                                    }
                                }
                            }
                        }                        
                    }
                }
                package.SaveAs(file);
            }
        }

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.GetExcelPackageBytes")]
        protected void GetExcelPackageBytes(object dummy)
        {
            // Only the payloads "oi" and "ekb", in any case, get an answer. The reply topic ends
            // with the payload in upper case, so "ekb" is answered on the topic ending ".EKB".
            if (dummy is string)
            {
                if ((dummy as string).ToLower().Equals("oi") || (dummy as string).ToLower().Equals("ekb"))
                {
                    Mediator.NotifyColleagues<byte[]>(string.Format(@"ZALVETIX.Author.ViewModel.SpreadsheetControl.SendExcelPackage.{0}",(dummy as string).ToUpper()), GetExcelPackageBytes()); 
                }
            }
        }

        /// <summary>
        /// Builds the same package as SaveFile, with the same row, column and merge rules, but
        /// writes it into memory. The returned xlsx bytes can be loaded back through
        /// SetExcelPackage(byte[]).
        /// </summary>
        public byte[] GetExcelPackageBytes()
        {
            byte[] bytes = null;
            using(MemoryStream str = new MemoryStream())
            {
                using (ExcelPackage package = new ExcelPackage())
                {
                    for (int x = 0; x < tabControl1.TabPages.Count; x++)
                    {
                        TabPage tp = tabControl1.TabPages[x];
                        Worksheet ws = tp.Controls[0] as Worksheet;
                        if (ws == null)
                            continue;
                        ExcelWorksheet exl = package.Workbook.Worksheets.Add(tp.Text);

                        for (int r = 1; r <= ws.Grid.Rows.Count - 1; r++)
                        {
                            for (int c = 1; c <= ws.Grid.Columns.Count - 1; c++)
                            {
                                var gridcell = ws.Grid[r, c];
                                if (gridcell != null)
                                {
                                    if (gridcell.Value != null && !string.IsNullOrEmpty(gridcell.Value.ToString()))
                                    {
                                        int rowspn = gridcell.RowSpan - 1;
                                        int colspn = gridcell.ColumnSpan - 1;
                                        if (rowspn > 0 || colspn > 0)
                                        {

                                            if (!exl.Cells[r, c].GetMergeRange(exl).Merge)
                                            {
                                                exl.Cells[r, c, r + rowspn, c + colspn].Merge = true;
                                                exl.Cells[r, c].Value = gridcell.Value;
                                            }
                                            continue;
                                        }
                                        else if (!exl.Cells[r, c].Merge)
                                        {
                                            exl.Cells[r, c].Value = gridcell.Value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    package.SaveAs(str);
                    // ToArray copies the stream's content, so the bytes stay valid after the
                    // stream is disposed.
                    bytes = str.ToArray();
                }
            }
            return bytes;
        }

        public void AddGridTab()
        {
            // The new sheet is numbered after the current tab count, so with two tabs it is named
            // "Sheet 3". After a tab has been removed the number is raised past the names in use,
            // as a workbook cannot save two sheets of the same name.
            int number = tabControl1.TabPages.Count + 1;
            // The count includes a WPF tab, so with two sheets and a WPF view the first candidate
            // is "Sheet 4".
            while (this.Worksheets.Any(xx => xx.SheetName == String.Format("{0} {1}", "Sheet", number)))
                number++;
            Worksheet worksheet = this.GetNewWorksheet(String.Format("{0} {1}","Sheet",number));
            // AddSheet captions the tab from the control's Name, not from SheetName. The handler
            // below changes the caption only when SheetName changes after it is attached.
            TabPage tabpage = this.AddSheet(worksheet);
            tabControl1.TabPages.Add(tabpage);
            worksheet.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                if (e.PropertyName == @"SheetName")
                {
                    // Renaming updates the caption of the tab that owns this sheet, selected or not.
                    tabpage.Text = worksheet.SheetName;
                }
            };
            tabControl1.SelectedTab = tabpage;
            // Listeners of Worksheets are told by hand, because adding a tab raises nothing by
            // itself.
            this.OnPropertyChanged("Worksheets");
        }

        public void AddGridTab(ExcelWorksheet ws)
        {
            // This overload neither checks names nor raises "Worksheets". Workbook_Load and the
            // rebuild raise it once, after all sheets are added.
            Worksheet worksheet = this.GetNewWorksheet((ws.Name));
            TabPage tp = this.AddSheet(worksheet);
            tabControl1.TabPages.Add(tp);


            worksheet.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                if (e.PropertyName == @"SheetName")
                {
                    tp.Text = worksheet.SheetName;
                }
            };

            // This handler updates the caption as well and lets a sheet remove its own tab: when
            // the sheet raises "Delete" with Delete true, the tab is removed, and then both tab
            // and grid are disposed.
            worksheet.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                if (e.PropertyName == @"SheetName")
                {
                    tp.Text = worksheet.SheetName;
                }
                if (e.PropertyName == @"Delete")
                {
                    if (worksheet.Delete)
                    {
                        tabControl1.TabPages.Remove(tp);
                        tp.Dispose();
                        worksheet.Dispose();
                    }
                }
            };

            // Dimension is null for a sheet with no cells, and such a sheet gives an empty grid.
            if (ws.Dimension != null)
            {
                for (int r = ws.Dimension.Start.Row; r <= ws.Dimension.End.Row; r++)
                {
                    for (int c = ws.Dimension.Start.Column; c <= ws.Dimension.End.Column; c++)
                    {
                        // GetMergeRange returns the whole merged block. Every cell inside a
                        // merge first receives the value of the block's top-left cell.
                        var cell = ws.Cells[r, c].GetMergeRange(ws);
                        if (cell != null)
                        {
                            // A cell is skipped when its merge block's value is null. Otherwise
                            // the top-left value is written, with null turned into an empty
                            // string.
                            if (cell.Value != null)
                            {
                                worksheet.Grid.SetCellValue(r, c, ws.Cells[cell.Start.Row, cell.Start.Column].Value ?? "");
                            }
                        }                    
                    }
                }
            }
            try
            {
                // Merged blocks are applied after all values, so each block's top-left cell
                // already holds the value copied above.
                var ranges = ws.GetMergedRanges();
                foreach (var range in ranges)
                {
                    int r0 = range.Start.Row;
                    int c0 = range.Start.Column;
                    // A merge may reach past the sheet's cells: the grid is grown to its end.
                    worksheet.Grid.SetCellValue(range.End.Row, range.End.Column, "");

                    for (int r = range.Start.Row; r <= range.End.Row; r++)
                    {
                        for (int c = range.Start.Column; c <= range.End.Column; c++)
                        {
                            // All cells but the top-left one become null. A 2 by 2 block B2:C3
                            // keeps grid cell (2, 2) and clears (2, 3), (3, 2) and (3, 3).
                            object val = worksheet.Grid[r, c].Value;

                            if (r == range.Start.Row && c == range.Start.Column)
                            {
                                worksheet.Grid.SetCellValue(r, c, val);
                            }
                            else
                            {
                                worksheet.Grid[r, c] = null;
                            }
                        }
                    }
                    if (worksheet.Grid[r0, c0] != null)
                    {
                        // For B2:C3 this sets RowSpan 2 and ColumnSpan 2, which SaveFile turns
                        // back into a merge of the same size.
                        worksheet.Grid[r0, c0].RowSpan = range.End.Row - range.Start.Row + 1;
                        worksheet.Grid[r0, c0].ColumnSpan = range.End.Column - range.Start.Column + 1;
                    }
                }
            }
            catch (Exception exc)
            {
                // An error in any block stops the remaining blocks, but the values copied above
                // stay.
                string a = exc.Message.ToLower();
            }

            // Each loaded sheet is selected in turn, so after a rebuild the last sheet's tab is
            // shown.
            this.tabControl1.SelectedTab = tp;
        }

        private TabPage AddSheet()
        {
            return AddSheet(String.Format("{0} {1}", "Sheet", tabControl1.TabPages.Count + 1));
        }

        private TabPage AddSheet(string name)
        {
            return AddSheet(this.GetNewWorksheet(name));
        }

        /// <summary>
        /// Добавление вкладки по умолчанию
        /// </summary>
        private TabPage AddSheet(Worksheet worksheet)
        {
            TabPage tabpage = new TabPage(worksheet.Name);
            tabpage.Controls.Add(worksheet);

            // All tabs share one MouseDown handler on the tab control. Removing it first keeps
            // repeated AddSheet calls from attaching it more than once.
            tabControl1.MouseDown -= tp_MouseDown;
            tabControl1.MouseDown += tp_MouseDown;
            return tabpage;
        }

        private void tp_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Right))
            {
                // The event comes from the tab control, so e.Location is in its coordinates, as
                // GetTabRect expects. A click outside every header sends a null tab.
                TabPage tp = GetPageByPoint(tabControl1, e.Location);
                object[] outcome = new object[] { tp, e.Location };
                Mediator.NotifyColleagues<object[]>("ZALRANEX.Spreadsheet.Worksheet.ShowTabHeaderContextMenu", outcome);
            }
        }

        private Worksheet GetNewWorksheet(string name)
        {
            return new Worksheet{ Dock = DockStyle.Fill, SheetName = name };
        }

        void Workbook_Load(object sender, EventArgs e)
        {
            // This clears the designer's placeholder page and any tabs added before Load. Removing
            // from the end keeps the indexes valid.
            if (this.tabControl1.TabPages != null && this.tabControl1.TabPages.Count > 0)
            {
                for (int x = this.tabControl1.TabPages.Count - 1; x >= 0; x--)
                {
                    this.tabControl1.TabPages.RemoveAt(x);
                }
            }

            // The handler is subscribed here. Before this point, assigning a package only stores
            // it.
            PropertyChanged += Workbook_PropertyChanged;

            // Reading ExcelPackage creates a package with one sheet if none was set, so a fresh
            // workbook shows one empty tab.
            foreach (ExcelWorksheet ws in this.ExcelPackage.Workbook.Worksheets)
            {
                AddGridTab(ws);
            }
            this.OnPropertyChanged("Worksheets");
        }

        void Workbook_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ExcelPackage"))
            {
                // The tabs are rebuilt from scratch, which also drops any WPF tabs. The focus leaves
                // the pages first: Mono moves it while the collection is half cleared and throws.
                this.ActiveControl = this.tabControl1;
                this.tabControl1.TabPages.Clear();
                foreach (ExcelWorksheet ws in this.ExcelPackage.Workbook.Worksheets)
                {
                    AddGridTab(ws);
                }
                this.OnPropertyChanged("Worksheets");
                return;
            }
            if (e.PropertyName.Equals("Worksheets"))
            {
                var worksheetCount = this.Worksheets.Count().ToString();
            }
        }


        /// <summary>
        /// The headers are walked left to right by index. The first header rectangle that contains
        /// the point wins; otherwise the result is null.
        /// </summary>
        private TabPage GetPageByPoint(TabControl tabControl, Point point)
        {
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                TabPage page = tabControl.TabPages[i];
                if (tabControl.GetTabRect(i).Contains(point))
                    return page;
            }
            return null;
        }
        #endregion

        #region Excel Package
        public void SetExcelPackage()
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // A missing file, or any failure while loading, leaves an empty package. Either
                // way the assignment triggers a rebuild of the tabs. A file that fails to load is
                // forgotten, so that saving the empty package cannot overwrite it.
                if (this.File.Exists)
                {
                    this.ExcelPackage = new ExcelPackage(this.File);
                }
                else
                {
                    this.ExcelPackage = new ExcelPackage();
                }
            }
            catch (Exception)
            {
                this._file = null;
                this.ExcelPackage = new ExcelPackage();
            }
            sw.Stop();
        }

        public void SetExcelPackage(string file)
        {            
            // A path that does not exist is ignored, and the package and File stay as they are.
            // The FileInfo overload instead swaps in an empty package.
            if(System.IO.File.Exists(@file))
            {
                SetExcelPackage(new FileInfo(@file));
                
            }
        }
        public void SetExcelPackage(FileInfo file)
        {
            try
            {
                // File changes only when the file exists. For a missing file the previous File is
                // kept beside an empty package.
                if (file.Exists)
                {
                    this.File = file;
                    this.ExcelPackage = new ExcelPackage(File);
                }
                else
                {
                    this.ExcelPackage = new ExcelPackage();
                }
            }
            catch (Exception exc)
            {
                // The field is set directly, so no "File" notification is raised.
                this._file = null;
                this.ExcelPackage = new ExcelPackage();
            }
        }

        public void SetExcelPackage(Stream pkg)
        {
            try
            {
                // Any read failure, such as a stream that is not an xlsx package, falls back to an
                // empty package, which still triggers the rebuild. File is left unchanged by both
                // stream overloads.
                this.ExcelPackage = new ExcelPackage(pkg);
            }
            catch (Exception exc)
            {
                this.ExcelPackage = new ExcelPackage();
            }
        }

        public void SetExcelPackage(Stream pkg, bool ignoreCheck)
        {
            try
            {
                this.ExcelPackage = new ExcelPackage(pkg);
            }
            catch (Exception exc)
            {
                this.ExcelPackage = new ExcelPackage();
            }
        }


        public void SetExcelPackage(byte[] bytes)
        {
            try
            {
                // A null array makes the MemoryStream constructor throw, which lands in the catch
                // and yields an empty package.
                using (var ms = new MemoryStream(bytes))
                {
                    this.ExcelPackage = new ExcelPackage(ms);
                }
            }
            catch (Exception exc)
            {
                this.ExcelPackage = new ExcelPackage();
            }
        } 
        #endregion
    }

}
