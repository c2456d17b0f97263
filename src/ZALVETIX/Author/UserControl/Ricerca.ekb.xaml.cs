/*
 * Code-behind for the search results panel. It resolves its view model lazily from the DI
 * container and uses it as DataContext. It copies the selected list item into the view model's
 * current result and mirrors the date-range control's error flag into it. When the mediator
 * message arrives, it exports the result list to a chosen .xlsx file: one sheet, a header row in
 * row 1 localized through VM.T and chosen by the first result's type code, then one row per
 * result.
 */
using ZALRANEX.GUI.Utils;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZALRANEX.Plugin.DI;
using ZALVETIX.WS.EKB;
using OfficeOpenXml;

namespace ZALVETIX.Author.UserControl
{
    public partial class Ricerca : ZALVETIX.Author.Plugin.UserControlBase
    {
        /// <summary>
        /// Backing field for VM, filled on first read.
        /// </summary>
        ZALVETIX.Author.ViewModel.Ricerca _vm;
        public ZALVETIX.Author.ViewModel.Ricerca VM 
        { 
            get 
            { 
                // The container is queried only while the field is null, so every later read,
                // including the DataContext assignment in the constructor, returns the same
                // instance.
                if (_vm == null) _vm = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.ViewModel.Ricerca>();
                return _vm;
            }
        }

        public Ricerca() : base()
        {
            // Any exception here, including one from InitializeComponent or from resolving VM, is
            // written to the console and swallowed, so the control can end up partly initialized.
            try
            {
                this.Name = "Ricerca";
                this.LabelKey = "MF_TAB_TITLE_RICERCA";
                this.Activate = true;
                this.InitializeComponent();
                // Set after InitializeComponent so the bindings defined in the markup resolve
                // against the view model.
                this.DataContext = this.VM;
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }

        #region ResultHanlding

        private void lstBx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item counts; a change that only removes items leaves
            // CurrentResult as it was.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                ricercaCodiceEKBSOUTEKBSEKB current = e.AddedItems[0] as ricercaCodiceEKBSOUTEKBSEKB;
                // Added items of any other type are ignored.
                if (current!= null) VM.Result.CurrentResult = current;
            }
        }

        /// <summary>
        /// Maps the exact runtime type to a code: 1 full-text EKB, 2 OI full-text, 3 unmatched OI
        /// list, 4 search by code, 0 for the base type or any other type. Because Equals compares
        /// exact types, a subclass of one of these four also yields 0. The export uses this code to
        /// pick both the header and the columns of each row.
        /// </summary>
        private static int GetResultsTypeInt(ricercaCodiceEKBSOUTEKBSEKB result)
        {
            int resultType = 0;

            if (result.GetType().Equals(typeof(ZALVETIX.Author.ViewModel.EKBFullTextResult))) resultType = 1;
            else if (result.GetType().Equals(typeof(ZALVETIX.Author.ViewModel.OIFullTextSearchResult))) resultType = 2;
            else if (result.GetType().Equals(typeof(ZALVETIX.Author.ViewModel.ListOINonAbbinatiResult))) resultType = 3;
            else if (result.GetType().Equals(typeof(ZALVETIX.Author.ViewModel.EKBSearchByCodeResult))) resultType = 4;

            return resultType;
        }

        #region MF Attribute
        /// <summary>
        /// Invoked through the mediator with this message key; the argument is not used.
        /// </summary>
        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.UserControl.Ricerca.RicercaResultsToExcel")]
        protected void ExportRicercaResults(object dummy)
        {
            // With no results nothing is exported and only IsBusy is cleared below.
            if (VM.Result != null && VM.Result.List != null && VM.Result.List.Count > 0)
            {
                VM.IsBusy = true;
                string outFileName = "";
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                sfd.Filter = "Excel 2007/2010 (*.xlsx)|*.xlsx";
                if (sfd.ShowDialog() == true)
                {
                    outFileName = sfd.FileName;
                }
                // A cancelled dialog leaves outFileName empty, so the busy flag is cleared and
                // nothing is written.
                if (string.IsNullOrEmpty(outFileName))
                {
                    VM.IsBusy = false;
                    return;
                }
                FileInfo destFI = new FileInfo(outFileName);
                // The in-use check comes before deleting the old file, so a file open elsewhere is
                // left untouched and the user gets the message in the else branch.
                if (!ZALRANEX.Utils.IsFileUsedbyAnotherProcess(destFI.FullName))
                {
                    try
                    {
                        // A failed delete is only reported; the export still goes on and SaveAs
                        // below writes to the same path.
                        if (File.Exists(outFileName))
                            File.Delete(outFileName);
                    }
                    catch (Exception ex)
                    {
                        ZALRANEX.GUI.Utils.Messages.ZALRANEXMessageBoxOKCancel(ex.Message, VM.T["TX_ERROR_TITLE"].CurrentValue);
                    }
                    // The workbook is built in memory and reaches disk only through SaveAs at the
                    // end.
                    using (var exPackage = new OfficeOpenXml.ExcelPackage())
                    {
                        var excelworkbook = exPackage.Workbook;
                        string wsName = "Results";
                        // The sheet is named after the searched code, reduced to a valid sheet name,
                        // when there is one, otherwise "Results".
                        if (!string.IsNullOrEmpty(VM.SearchCodice))
                        {
                            // For example, a searched code of "AB/12:x" becomes "AB12x". The cut
                            // to 31 characters happens before trimming, so the final name can be
                            // shorter; a name that trims to nothing keeps "Results".
                            string cleanName = new string(VM.SearchCodice.Where(ch => "\\/?*[]:".IndexOf(ch) < 0).ToArray());
                            if (cleanName.Length > 31) cleanName = cleanName.Substring(0, 31);
                            cleanName = cleanName.Trim(' ', '\t', '\r', '\n', '\'');
                            if (cleanName.Length > 0) wsName = cleanName;
                        }

                        // A fresh package has no sheets, so this adds the single sheet, which the
                        // next lines fetch as the first one.
                        if (excelworkbook.Worksheets.Count < 1)
                            excelworkbook.Worksheets.Add(wsName);

                        var _cfw = from xx in exPackage.Workbook.Worksheets select xx;
                        var cfw = _cfw.First();
                        
                        // Row 1 holds the headers, so data starts at row 2.
                        int row = 2;

                        foreach (var result in VM.Result.List)
                        {
                            int resultType = GetResultsTypeInt(result);

                            #region Write XSLX Header
                            // Headers are written only while handling the first result, so the
                            // column titles follow that result's type code alone.
                            if (row == 2)
                            {
                                switch (resultType)
                                {
                                    case (1):
                                        {
                                            SetCellValue(cfw, 1, 1, VM.T["RIC_TX_CODICE"].CurrentValue);
                                            SetCellValue(cfw, 1, 2, VM.T["RIC_TX_RIS_PARAM"].CurrentValue);
                                            SetCellValue(cfw, 1, 3, VM.T["RIC_TX_RIS_CONTEST"].CurrentValue);
                                            break;
                                        }
                                    case (2):
                                        {
                                            SetCellValue(cfw, 1, 1, VM.T["RIC_TX_CODICE"].CurrentValue);
                                            SetCellValue(cfw, 1, 2, VM.T["RIC_TX_VERSION"].CurrentValue);
                                            SetCellValue(cfw, 1, 3, VM.T["RIC_TX_RIS_PARAM"].CurrentValue);
                                            SetCellValue(cfw, 1, 4, VM.T["RIC_TX_RIS_CONTEST"].CurrentValue);
                                            break;
                                        }
                                    case (3):
                                        {
                                            SetCellValue(cfw, 1, 1, VM.T["RIC_TX_CODICE"].CurrentValue);
                                            SetCellValue(cfw, 1, 2, VM.T["RIC_TX_VERSION"].CurrentValue);
                                            break;
                                        }
                                    case (4):
                                        {
                                            SetCellValue(cfw, 1, 1, VM.T["RIC_TX_CODICE"].CurrentValue);
                                            SetCellValue(cfw, 1, 2, VM.T["RIC_TX_STATO_VITA"].CurrentValue);
                                            SetCellValue(cfw, 1, 3, VM.T["RIC_TX_STATO_LAV"].CurrentValue);
                                            SetCellValue(cfw, 1, 4, VM.T["RIC_TX_DT_MOD"].CurrentValue);
                                            break;
                                        }
                                    // Code 0 gets the same four titles as code 4.
                                    default:
                                        SetCellValue(cfw, 1, 1, VM.T["RIC_TX_CODICE"].CurrentValue);
                                        SetCellValue(cfw, 1, 2, VM.T["RIC_TX_STATO_VITA"].CurrentValue);
                                        SetCellValue(cfw, 1, 3, VM.T["RIC_TX_STATO_LAV"].CurrentValue);
                                        SetCellValue(cfw, 1, 4, VM.T["RIC_TX_DT_MOD"].CurrentValue);
                                        break;
                                }
                            }
                            #endregion

                            // The cast below matches the type code, so each "as" yields the exact
                            // type that GetResultsTypeInt tested for.
                            switch (resultType)
                            {
                                case (1):
                                    {
                                        var res = result as ZALVETIX.Author.ViewModel.EKBFullTextResult;
                                        SetCellValue(cfw, row, 1, res.codice);
                                        SetCellValue(cfw, row, 2, res.parametro);
                                        SetCellValue(cfw, row, 3, res.stato_vita);
                                        break;
                                    }
                                case (2):
                                    {
                                        var res = result as ZALVETIX.Author.ViewModel.OIFullTextSearchResult;
                                        SetCellValue(cfw, row, 1, res.oi_codice);
                                        SetCellValue(cfw, row, 2, res.versione);
                                        SetCellValue(cfw, row, 3, res.parametro);
                                        SetCellValue(cfw, row, 4, res.stato_vita);
                                        break;
                                    }
                                case (3):
                                    {
                                        var res = result as ZALVETIX.Author.ViewModel.ListOINonAbbinatiResult;
                                        SetCellValue(cfw, row, 1, res.oi_codice);
                                        SetCellValue(cfw, row, 2, res.versione);
                                        break;
                                    }
                                case (4):
                                    {
                                        var res = result as ZALVETIX.Author.ViewModel.EKBSearchByCodeResult;
                                        SetCellValue(cfw, row, 1, res.codice);
                                        SetCellValue(cfw, row, 2, res.stato_vita);
                                        SetCellValue(cfw, row, 3, res.stato_lavorazione);
                                        SetCellValue(cfw, row, 4, res.data_modifica);
                                        break;
                                    }
                                // Base-type results fill the same four columns as code 4.
                                default:
                                    {
                                        var res = result as ricercaCodiceEKBSOUTEKBSEKB;
                                        SetCellValue(cfw, row, 1, res.codice);
                                        SetCellValue(cfw, row, 2, res.stato_vita);
                                        SetCellValue(cfw, row, 3, res.stato_lavorazione);
                                        SetCellValue(cfw, row, 4, res.data_modifica);
                                        break;
                                    }
                            }
                            // For example, three results fill rows 2, 3 and 4 under the header.
                            row++;
                        }
                        // Writes the finished package to the path the user chose.
                        exPackage.SaveAs(destFI);
                    }
                }
                else
                {
                    // The file is open elsewhere, so only the localized error is shown and nothing
                    // is written.
                    ZALRANEX.GUI.Utils.Messages.ZALRANEXMessageBoxOKCancel(VM.T["TX_ERROR_FILE_IN_USE"].CurrentValue, VM.T["TX_ERROR_TITLE"].CurrentValue);
                }
            }
            // Also reached when the result list is empty, so the flag ends cleared whether or not
            // an export happened.
            VM.IsBusy = false;
        }
        #endregion
        /// <summary>
        /// Writes one cell at a 1-based row and column. A null value is skipped and leaves the cell
        /// empty. An exception from SetValue is logged as a warning and swallowed, so one bad value
        /// does not abort the export.
        /// </summary>
        static void SetCellValue(OfficeOpenXml.ExcelWorksheet ws, int row, int col, object val)
        {
            try
            {
                if (val != null) ws.SetValue(row, col, val);
            }
            catch (Exception e) { Console.WriteLine("WARN:\t{0}", e.Message); }
        }
        #endregion

        private void ctlRange_HasErrorsChanged(object sender, BoolValueChangedEventArgs e)
        {
            // Copies the date-range control's error state into the view model on every change.
            this.VM.DateRangeHasErrors = e.NewValue;
        }
    }
}
