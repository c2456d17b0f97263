/*
 * Backs a spreadsheet view by turning its commands into named mediator messages and handling the
 * byte-array replies. The create command serializes an empty package into the spreadsheet and asks
 * the main window to show the "Tabella" view. The two send commands request the workbook bytes
 * tagged "EKB" or "OI", and they are enabled only while IsZALRANEXTable is true. The OI sink
 * rebuilds a package from the bytes, reads the OI code from the INFO sheet, forwards both and
 * shows the "OI" view. The EKB sink clears ImportEnabled, which stays false until the
 * EnableImportButtons message sets it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MVVm.Core;
using ZALRANEX.Plugin;
using OfficeOpenXml;

namespace ZALVETIX.Author.ViewModel
{
    public class SpreadsheetControl : MediatorEnabledViewModel<object>
    {
        /// <summary>
        /// Static, so every instance shares one cached lookup. A failed container lookup is
        /// swallowed and leaves null, so the next read of T tries again.
        /// </summary>
        private static ITranslationItems _t;
        public ITranslationItems T { get { if (_t == null) { try { _t = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ITranslationItems>(); } catch (Exception) { } } return _t; } }

        private bool _isOpen;
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // Notification is raised only when the value actually changes, so assigning the
                // same value again sends nothing.
                if (_isOpen != value)
                {
                    _isOpen = value;
                    OnPropertyChanged("IsOpen");
                }
            }
        }

        private bool _isZALRANEXTable;
        public bool IsZALRANEXTable
        {
            get { return _isZALRANEXTable; }
            set
            {
                if (_isZALRANEXTable != value)
                {
                    _isZALRANEXTable = value;
                    OnPropertyChanged("IsZALRANEXTable");
                }
            }
        }

        /// <summary>
        /// Starts true, so import is available before any EKB send. SendExcelPackageEKB clears it,
        /// and EnableImportButtons or a failure in that sink sets it again.
        /// </summary>
        private bool _importEnabled = true;
        public bool ImportEnabled
        {
            get { return _importEnabled; }
            set
            {
                if (_importEnabled != value)
                {
                    _importEnabled = value;
                    OnPropertyChanged("ImportEnabled");
                }
            }
        }


        private RelayCommand _saveCommand;
        /// <summary>
        /// Each command is built on first read and then cached. The payload is an empty string, so
        /// the message name alone selects the action.
        /// </summary>
        public RelayCommand SaveCommand { get { if (_saveCommand == null) { _saveCommand = new RelayCommand(param => { Mediator.NotifyColleagues<string>("ZALRANEX.Spreadsheet.Workbook.SaveFile", ""); }); } return _saveCommand; } }

        private RelayCommand _saveAsCommand;
        public RelayCommand SaveAsCommand { get { if (_saveAsCommand == null) { _saveAsCommand = new RelayCommand(param => { Mediator.NotifyColleagues<string>("ZALRANEX.Spreadsheet.Workbook.SaveAsFile", ""); }); } return _saveAsCommand; } }

        private RelayCommand _openCommand;
        public RelayCommand OpenCommand { get { if (_openCommand == null) { _openCommand = new RelayCommand(param => { Mediator.NotifyColleagues<string>("ZALRANEX.Spreadsheet.Workbook.OpenFile", ""); }); } return _openCommand; } }

        private RelayCommand _createZALRANEXTableCommand;
        /// <summary>
        /// The empty package's bytes reach the spreadsheet before the main window is asked to show
        /// "Tabella" with an empty second element.
        /// </summary>
        public RelayCommand CreateZALRANEXTableCommand { get { if (_createZALRANEXTableCommand == null) { _createZALRANEXTableCommand = new RelayCommand(param => { SetWorkbookEPPlus(ZALRANEX.Spreadsheet.Util.ExcelUtilities.GetEmptyZALRANEXTablePackage()); Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "Tabella", "" }); }); } return _createZALRANEXTableCommand; } }

        private RelayCommand _sendExcelPackageEKBCommand;
        /// <summary>
        /// Can only run while IsZALRANEXTable is true; the spreadsheet replies with the bytes, which
        /// presumably come back through the SendExcelPackage.EKB sink.
        /// </summary>
        public RelayCommand SendExcelPackageEKBCommand { get { if (_sendExcelPackageEKBCommand == null) { _sendExcelPackageEKBCommand = new RelayCommand(param => { Mediator.NotifyColleagues<string>("ZALRANEX.Spreadsheet.Workbook.GetExcelPackageBytes", "EKB"); }, param => this.IsZALRANEXTable); } return _sendExcelPackageEKBCommand; } }

        private RelayCommand _sendExcelPackageOICommand;
        /// <summary>
        /// Same as the EKB command except that it passes "OI"; it shares the IsZALRANEXTable
        /// execute condition.
        /// </summary>
        public RelayCommand SendExcelPackageOICommand { get { if (_sendExcelPackageOICommand == null) { _sendExcelPackageOICommand = new RelayCommand(param => { Mediator.NotifyColleagues<string>("ZALRANEX.Spreadsheet.Workbook.GetExcelPackageBytes", "OI"); }, param => this.IsZALRANEXTable); } return _sendExcelPackageOICommand; } }


        public SpreadsheetControl()
        {
        }

        /// <summary>
        /// Collects label and value pairs from the INFO sheet. The result always contains the "COD.
        /// GL:" and "COD. OI:" keys.
        /// </summary>
        public Dictionary<string, string> GetGLAndOIFromTabella(ExcelPackage xlIn)
        {
            var returnInfoDic = new Dictionary<string, string>();
            // The caller's package stays open: the import that follows reads and disposes it.
            ExcelPackage p = xlIn;
            {
                ExcelWorksheet infoWorksheet = p.Workbook.Worksheets["INFO"];
                // Covers rows 1 through 17, with the key in column 1 and the value in column 2,
                // both converted by ToString. Example: a row holding "COD. OI:" and " 1234 " gives
                // the entry "COD. OI:" → " 1234 ", and the caller does the trimming.
                for (var i = 1; i < 18; i++)
                {
                    // Rows with an empty value or an empty key are skipped, and a repeated key
                    // throws on Add.
                    if (infoWorksheet.Cells[i, 2].Value != null && infoWorksheet.Cells[i, 1].Value != null)
                        returnInfoDic.Add(infoWorksheet.Cells[i, 1].Value.ToString(), infoWorksheet.Cells[i, 2].Value.ToString());
                }
            }

            // Missing codes get an empty string, so callers can index these keys directly; with no
            // OI row, codeOI in SendExcelPackageOI becomes "".
            if (!returnInfoDic.ContainsKey("COD. GL:"))
                returnInfoDic.Add("COD. GL:", "");
            if (!returnInfoDic.ContainsKey("COD. OI:"))
                returnInfoDic.Add("COD. OI:", "");
            return returnInfoDic;
        }

        /// <summary>
        /// Writes the package to a memory stream and sends the resulting bytes, so the spreadsheet
        /// receives a serialized workbook rather than the package object.
        /// </summary>
        private void SetWorkbookEPPlus(ExcelPackage xlPackage)
        {
            byte[] bytesArray = null;
            using (var ms = new MemoryStream())
            {
                xlPackage.SaveAs(ms);
                bytesArray = ms.ToArray();
            }
            Mediator.NotifyColleagues<byte[]>("ZALRANEX.Spreadsheet.Workbook.SetExcelPackageBytes", bytesArray);
        }

        #region Mediator Messages

        [MediatorMessageSink("ZALVETIX.Author.ViewModel.SpreadsheetControl.SendExcelPackage.OI")]
        protected void SendExcelPackageOI(object dummy)
        {
            try
            {
                // A null payload does nothing, and a payload that is not a byte array fails this
                // cast.
                byte[] bytesArray = (byte[])dummy;
                if (bytesArray != null)
                {
                    // The package wraps the MemoryStream and is passed on without being disposed.
                    // Its receivers get it first, together with the trimmed OI code, and only then
                    // is the "OI" view requested with the same code.
                    ExcelPackage xlPackage = new ExcelPackage(new MemoryStream(bytesArray));
                    var infoDictionary = GetGLAndOIFromTabella(xlPackage);
                    string codeOI = infoDictionary["COD. OI:"].Trim();
                    Mediator.NotifyColleagues<object[]>("ZALRANEX.SendExcelPackage.OI", new object[] { xlPackage, codeOI });
                    Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "OI", codeOI });
                }
            }
            catch (System.InvalidOperationException invOpEx)
            {
                // Only InvalidOperationException is handled. It goes to the console and to the log
                // under "ZALVETIX_Author" as source, target site and message.
                Console.WriteLine(invOpEx.Message);
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", invOpEx.Source, invOpEx.TargetSite, invOpEx.Message));
            }
        }

        [MediatorMessageSink("ZALVETIX.Author.ViewModel.SpreadsheetControl.SendExcelPackage.EKB")]
        protected void SendExcelPackageEKB(object dummy)
        {
            try
            {
                byte[] bytesArray = (byte[])dummy;
                if (bytesArray != null)
                {
                    // Cleared before the package is built and sent. It is restored here only after
                    // an InvalidOperationException; otherwise it stays false until
                    // EnableImportButtons runs.
                    this.ImportEnabled = false;
                    ExcelPackage xlPackage = new ExcelPackage(new MemoryStream(bytesArray));
                    Mediator.NotifyColleagues<ExcelPackage>("ZALRANEX.SendExcelPackage.EKB", xlPackage);
                }
            }
            catch (System.InvalidOperationException invOpEx)
            {
                Console.WriteLine(invOpEx.Message);
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", invOpEx.Source, invOpEx.TargetSite, invOpEx.Message));
                this.ImportEnabled = true;
            }
        }

        [MediatorMessageSink("ZALRANEX.RecieveExcelPackage")]
        protected void RecieveExcelPackage(object package)
        {
            ExcelPackage xlPackage = null;
            // Only ExcelPackage payloads are pushed back into the spreadsheet as bytes; null and
            // any other object are ignored.
            if (package is ExcelPackage)
            {
                xlPackage = package as ExcelPackage;
                SetWorkbookEPPlus(xlPackage);
            }
        }

        [MediatorMessageSink("ZALRANEX.Spreadsheet.Workbook.EnableImportButtons")]
        public void EnableImportButtons(object dummy)
        {
            // The payload is ignored; any message on this name re-enables import.
            this.ImportEnabled = true;
        }
        #endregion

    }
}
