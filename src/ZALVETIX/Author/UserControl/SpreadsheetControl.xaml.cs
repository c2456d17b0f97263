/*
 * Shows the shared spreadsheet workbook inside the Tabella plugin view and tracks whether that
 * workbook has the layout of a ZALRANEX table. The constructor registers the view model, TableInfo
 * and Workbook as container singletons, places the workbook in the host once the host has loaded,
 * and listens for workbook changes. When the worksheet list changes, IsZALRANEXTable is set from
 * whether sheets named info and dati both exist. GetTableInfoData then reads the info sheet's
 * second column into a dictionary keyed by row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using ZALVETIX.Author.ViewModel;
using ZALVETIX.Author.Plugin;
using ZALRANEX.Plugin.DI;
using ZALRANEX.Spreadsheet;
using ZALRANEX.Spreadsheet.ViewModel;

namespace ZALVETIX.Author.UserControl 
{
    /// <summary>
    /// Logica di interazione per SpreadsheetControl.xaml
    /// </summary>
    public partial class SpreadsheetControl : Plugin.UserControlBase 
    {
        private ViewModel.SpreadsheetControl _vm;
        /// <summary>
        /// Resolved once from the container. Because the constructor registers it as a singleton,
        /// other code resolving it gets the same view model.
        /// </summary>
        public ViewModel.SpreadsheetControl VM
        {
            get
            {
                if (_vm == null)
                {
                    _vm = EntryPoint.Instance.Container.GetInstance<ViewModel.SpreadsheetControl>();
                }
                return _vm;
            }
        }

        private TableInfo _tabInfoVM;
        public TableInfo TabInfoVM
        {
            get
            {
                if (_tabInfoVM == null)
                {
                    _tabInfoVM = EntryPoint.Instance.Container.GetInstance<TableInfo>();
                }
                return _tabInfoVM;
            }
        }

        /// <summary>
        /// Null until the host's Loaded handler has placed the workbook as its child.
        /// </summary>
        private ZALRANEX.Spreadsheet.Workbook Workbook
        {
            get 
            {
                return host.Child as Workbook;
            }
        }

        /// <summary>
        /// Returns the first worksheet named info in any letter case, or null when none exists.
        /// </summary>
        private ZALRANEX.Spreadsheet.Worksheet Infosheet
        {
            get
            {
                IEnumerable<ZALRANEX.Spreadsheet.Worksheet> infoWorksheets = Workbook.Worksheets.Where(xx => xx.Name.ToLower().Equals("info"));

                ZALRANEX.Spreadsheet.Worksheet infoWorksheet = null;
                if (infoWorksheets != null && infoWorksheets.Count() > 0)
                {
                    infoWorksheet = infoWorksheets.FirstOrDefault();
                }
                return infoWorksheet;
            }
        }

        public SpreadsheetControl()
        {
            try
            {
                Name = "Tabella";
                LabelKey = "MF_TAB_TITLE_SPREADSHEET";

                try
                {
                    // Any exception from configuring the container is caught here, and the control
                    // goes on to initialize with whatever registrations already exist.
                    EntryPoint.Instance.Container.Configure(xx =>
                    {
                        xx.For<ViewModel.SpreadsheetControl>().Singleton();
                        xx.For<TableInfo>().Singleton();
                        xx.For<Workbook>().Singleton();
                    });
                }
                catch (Exception ex1) { }

                Activate = true;

                InitializeComponent();
                // The workbook is put into the host only after the host has loaded. Because
                // Workbook is a singleton, it is the same instance subscribed to below.
                host.Loaded += (esender, ee) =>
                {
                    Workbook workbook = EntryPoint.Instance.Container.GetInstance<Workbook>();
                    host.Child = workbook;
                };

                DataContext = VM;

                VM.PropertyChanged += SpreadsheetControl_PropertyChanged;

                // Subscribing at construction means worksheet changes are seen even before the
                // host shows the workbook.
                var sharedWorkbook = EntryPoint.Instance.Container.GetInstance<ZALRANEX.Spreadsheet.Workbook>();
                sharedWorkbook.PropertyChanged += workbook_PropertyChanged;
            }
            catch (Exception exx)
            {
                l.error(exx, exx.Message);
            }
        }

        void SpreadsheetControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsZALRANEXTable"))
            {
                bool ee = VM.IsZALRANEXTable;
            }
        }

        void workbook_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Workbook wb = sender as Workbook;
            if (wb != null)
            {
                // ExcelPackage changes are ignored, and only a change to Worksheets re-checks the
                // layout.
                if (!e.PropertyName.Equals("ExcelPackage"))
                {
                    if (e.PropertyName.Equals("Worksheets"))
                    {

                        bool hasInfoSheet = false;
                        bool hasDatiTableSheet = false;

                        IEnumerable<ZALRANEX.Spreadsheet.Worksheet> infoWorksheets = wb.Worksheets.Where(xx => xx.Name.ToLower().Equals("info"));
                        
                        if (infoWorksheets != null && infoWorksheets.Count() > 0)
                        {
                            ZALRANEX.Spreadsheet.Worksheet infoWorksheet = infoWorksheets.FirstOrDefault();
                            hasInfoSheet = true;
                        }

                        IEnumerable<ZALRANEX.Spreadsheet.Worksheet> datiWorksheets = wb.Worksheets.Where(xx => xx.Name.ToLower().Equals("dati"));
                        if (datiWorksheets != null && datiWorksheets.Count() > 0)
                        {
                            ZALRANEX.Spreadsheet.Worksheet datiWorksheet = datiWorksheets.FirstOrDefault();
                            hasDatiTableSheet = true;
                        }

                        // Both sheets are needed: info without dati, or dati without info, sets
                        // the flag to false. Names are compared after ToLower, so Info or DATI
                        // also match.
                        if (hasInfoSheet && hasDatiTableSheet)
                        {
                            VM.IsZALRANEXTable = true;
                        }
                        else
                        {
                            VM.IsZALRANEXTable = false;
                        }
                    }
                }
            }
        }

        private Dictionary<int, string> GetTableInfoData()
        {
            // Returns null when the workbook is not a ZALRANEX table, and an empty dictionary if
            // no info sheet is found.
            Dictionary<int, string> result = null;
            if (VM.IsZALRANEXTable)
            {
                result = new Dictionary<int, string>();

                IEnumerable<ZALRANEX.Spreadsheet.Worksheet> infoWorksheets = Workbook.Worksheets.Where(xx => xx.Name.ToLower().Equals("info"));
               
                if (infoWorksheets != null && infoWorksheets.Count() > 0)
                {
                    ZALRANEX.Spreadsheet.Worksheet infoWorksheet = infoWorksheets.FirstOrDefault();
                    // Row 0 is skipped, and rows 1 to RowsCount - 1 are read with keys starting at
                    // 0. With RowsCount 4, rows 1, 2 and 3 become keys 0, 1 and 2. Column 2
                    // supplies the text, and a missing cell or an empty DisplayText gives an empty
                    // string.
                    for (int i = 1; i <= (infoWorksheet.Grid.RowsCount - 1); i++)
                    {
                        string text = "";
                        if (infoWorksheet.Grid[i, 2] != null)
                        {
                            if (!string.IsNullOrEmpty(infoWorksheet.Grid[i, 2].DisplayText))
                            {
                                text = infoWorksheet.Grid[i, 2].DisplayText;
                            }
                        }
                        result.Add(i - 1, text);
                    }
                }
            }

            return result;
        }
    }
}
