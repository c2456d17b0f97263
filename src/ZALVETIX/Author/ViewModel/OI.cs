/*
 * View model for one OI document, the riferimento_oi XML edited in the author tree view, built on
 * SharedEkbsOis, which holds the document, its code and its state flags. The constructor starts a
 * new OI, then subscribes to the OI data model's save-finished and detail-received events. It also
 * subscribes to its own PropertyChanged, which mirrors error and search results onto the tree.
 * Release removes the data-model subscriptions. Most mediator handlers first check that the
 * payload belongs to this instance, by document name, code prefix or current document, before
 * replacing ArtifactOBJ or marking the structure modified.
 */
namespace ZALVETIX.Author.ViewModel
{
    using ZALRANEX.Plugin.DI;
    using ZALVETIX.Author.DataModel;
    using ZALVETIX.Author.Plugin.ViewModel;
    using ZALVETIX.Imports.Exports.Tabella;
    using ZALVETIX.Schema;
    using ZALVETIX.Schema.OI;
    using MVVm.Core;
    using Microsoft.Win32;
    using OfficeOpenXml;
    using System;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Windows.Data;

    /// <summary>
    /// Gestisce le OI nelle UI.
    /// </summary>
    public class OI : SharedEkbsOis, IOiViewModel
    {

        #region Public Properties

        private bool _isViewTable = false;
        public bool IsViewTable
        {
            get
            {
                return _isViewTable;
            }
            set
            {
                if (!_isViewTable.Equals(value))
                {
                    _isViewTable = value;
                    OnPropertyChanged("IsViewTable");
                }
            }
        }
        #endregion Public Properties
        #region DataModel

        private NameValueCollection _appSettings
        {
            get
            {
                return ConfigurationManager.AppSettings;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza di <see cref="OI"/>.
        /// </summary>
        public OI()
            : this(new riferimento_oi(), new System.Windows.Data.XmlDataProvider())
        { }

        /// <summary>
        /// The constructor body runs inside one try: an exception is written to the console and the
        /// event log and then swallowed, so the instance is still created but every subscription
        /// after the failing step is missing.
        /// </summary>
        public OI(riferimento_oi oi, XmlDataProvider xdp)
            : base(oi, xdp)
        {
            try
            {
                // The OI passed in is handed to the base constructor; the body then calls AddNewOI
                // and marks the view model as new, until a successful save clears the flag.
                AddNewOI();
                IsNew = true;
                // The handler is kept in _updateOIFinished because a lambda can only be removed
                // later through the same delegate instance, which is what Release does.
                _oiDM.UpdateOIFinishedMessage += _updateOIFinished = (obj, oiCode) =>
                {
                    var serverOICodeVersionDiv = "";
                    if (Settings.ContainsKey("ServerOICodeVersionDiv"))
                    {
                        serverOICodeVersionDiv = Settings["ServerOICodeVersionDiv"];
                    }
                    // A non-empty oiCode targets only the OI whose Codice begins with oiCode plus
                    // the ServerOICodeVersionDiv setting, which is empty when the setting is
                    // absent; an empty oiCode targets only the current document. For example,
                    // oiCode "A" with divider "-" is handled by Codice "A-2" and ignored by "B-2".
                    var localOICodeVersionDiv = oiCode + serverOICodeVersionDiv;
                    if (String.IsNullOrEmpty(oiCode) && !IsCurrentDocument || !String.IsNullOrEmpty(oiCode) && !Codice.StartsWith(localOICodeVersionDiv))
                    {
                        return;
                    }
                    // obj is the save outcome; on success, modification tracking is reset, the tab
                    // is renamed from the document's ns:id and the OI is no longer marked new.
                    if (obj)
                    {
                        IsStructureModified = false;
                        ModifiedObjects.Clear();
                        if (DocumentControl != null && Document != null)
                        {
                            if (Document.DocumentElement.LocalName == "riferimento_oi")
                            {
                                var oiIdNode = Document.DocumentElement.SelectSingleNode("child::ns:id", NSMan);
                                if (oiIdNode != null)
                                {
                                    DocumentControl.DocumentName = oiIdNode.InnerText;
                                }
                            }
                        }
                        IsNew = false;
                        // {0:t} formats the current time in the culture's short time pattern.
                        ResponseUpdateOI = String.Format("{0:t} - Salvataggio completato!", DateTime.Now);
                    }
                    else
                    { ResponseUpdateOI = String.Format("{0:t} - Salvataggio non completato!", DateTime.Now); }
                    // Busy is cleared on both outcomes.
                    IsBusy = false;
                    // The reply came with no user input, so WPF is asked to ask the commands again.
                    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                };
                _oiDM.DettaglioOIReceived += OIReceived;
                // Mirrors validation and search state onto the tree: the XML nodes behind each
                // listed tree node are highlighted, an empty list clears the highlighting through
                // SetNoErrors, and a change of CurrentError scrolls to its node.
                this.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName.Equals("DocumentErrors"))
                    {
                        if (HasErrors)
                        {
                            List<XmlNode> nodeToSet = new List<XmlNode>();
                            foreach (ViewModelHelper.XmlDocumentTreeNode item in DocumentErrors)
                            {
                                nodeToSet.Add(item.ZALVETIXNode);
                            }
                            ViewModelHelper.TreeViewHelper.SetErrors(ItemsControl, nodeToSet);
                        }
                        else
                        {
                            ViewModelHelper.TreeViewHelper.SetNoErrors(ItemsControl);
                        }
                    }
                    else if (e.PropertyName.Equals("DocumentSearchResults"))
                    {
                        if (HasSearchResults)
                        {
                            List<XmlNode> nodeToSet = new List<XmlNode>();
                            foreach (ViewModelHelper.XmlDocumentTreeNode item in DocumentSearchResults)
                            {
                                nodeToSet.Add(item.ZALVETIXNode);
                            }
                            ViewModelHelper.TreeViewHelper.SetSearchResults(TreeHelper.ItemsControl, nodeToSet);
                        }
                        else
                        {
                            ViewModelHelper.TreeViewHelper.SetNoErrors(TreeHelper.ItemsControl);
                        }
                    }
                    else if (e.PropertyName.Equals("CurrentError"))
                    {
                        TreeHelper.ShowTreeViewItem(CurrentError.ZALVETIXNode, true);
                    }
                };
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", String.Format("{0}: {1}\t{2}", exc.Source, exc.TargetSite, exc.Message));
            }
        }

        #endregion Constructors

        private Action<bool, string> _updateOIFinished;

        /// <summary>
        /// Detaches from the data model so its events stop calling into this instance and stop
        /// referencing it; the PropertyChanged handler attached to this object itself is not
        /// removed.
        /// </summary>
        public override void Release()
        {
            _oiDM.UpdateOIFinishedMessage -= _updateOIFinished;
            _oiDM.DettaglioOIReceived -= OIReceived;
            base.Release();
        }


        #region Mediator messages

        [MediatorMessageSink("OI.Received.Detail")]
        protected void OIReceived(object o)
        {
            // The payload must be object[] { sender, riferimento_oi }; anything else is ignored,
            // and only the OI whose DocumentControl name equals the received id takes it.
            var oArray = o as object[];
            if (oArray == null)
                return;

            var sender = oArray[0];
            var obj = oArray[1] as riferimento_oi;
            if (obj != null)
            {
                if (this.DocumentControl != null && DocumentControl.DocumentName.Equals(obj.id))
                    OIReceived(sender, obj);
            }
        }

        private void OIReceived(object sender, riferimento_oi obj)
        {
            // Off the UI thread, the call is re-sent synchronously through the application
            // dispatcher to this same overload, so the body below always runs on the UI thread.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // Details sent by an EKB view model are ignored, as are null senders; for any
                // other sender, busy is cleared and commands are requeried even when obj is null.
                if (sender != null && !sender.GetType().Equals(typeof(EKB)))
                {
                    if (obj != null)
                    {
                        if (obj.GetType().Equals(typeof(riferimento_oi)))
                        {
                            IsBusy = true;
                            // The current Document is pushed onto History as a Memento before
                            // ArtifactOBJ replaces it.
                            History.Do(new ZALVETIX.Author.Plugin.ViewModel.Memento(Document));
                            IsStructureModified = false;
                            ModifiedObjects.Clear();
                            // An id containing "_canvas", in any letter case, prompts for new ids;
                            // on Yes, RenewAllIdsInOI runs and the document is marked modified.
                            if (obj.id.ToLower().Contains("_canvas"))
                            {
                                if (MessageBox.Show(T["XML_MSG_OI_CNG_ID"].CurrentValue, T["XML_MSG_OI_CNG_ID_TITLE"].CurrentValue, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                                {
                                    RenewAllIdsInOI(obj);
                                    IsStructureModified = true;
                                    OnPropertyChanged("Document");
                                }
                            }
                            ArtifactOBJ = obj;
                            if (DocumentControl != null)
                            {
                                DocumentControl.DocumentName = obj.id;
                            }
                        }
                    }
                    IsBusy = false;
                    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke((Action<object, riferimento_oi>)this.OIReceived, sender, obj);
            }
        }

        [MediatorMessageSink("ZALRANEX.GetExcelPackage.OI")]
        protected void GetExcelPackage(object o)
        {
            var oArray = o as object[];
            if (oArray == null)
                return;

            // The payload is object[] { package, code prefix }; a non-empty prefix that Codice
            // does not start with means the package is for another OI, while an empty prefix is
            // accepted by every instance.
            var excelObj = oArray[0];
            var ekbCodeFileName = oArray[1] as string;
            if (!String.IsNullOrEmpty(ekbCodeFileName) && !Codice.StartsWith(ekbCodeFileName))
                return;

            if (excelObj is ExcelPackage)
            {
                var excelPackage = excelObj as ExcelPackage;
                // Tree positions are saved first so that ResetTreePositions can reapply them to
                // the tree after ArtifactOBJ is replaced.
                TreeHelper.SetPositions(ItemsControl);
                // The Excel package is imported against the current Document, and the resulting
                // XML is deserialized back into a riferimento_oi in the "ns" namespace.
                var doc = ExcelToTabella.ImportOISTabella(excelPackage, Document, false).InnerXml;
                var retObj = ZALRANEX.Utils.DeserializeObject(doc, typeof(riferimento_oi), NSMan.LookupNamespace("ns"));
                if (retObj != null && retObj is riferimento_oi)
                {
                    ArtifactOBJ = retObj as riferimento_oi;
                    ViewModelHelper.TreeViewHelper.ResetTreePositions(ItemsControl, Document, TreeHelper);
                }
                // Set whenever an ExcelPackage arrives, even if deserialization produced no
                // riferimento_oi.
                IsStructureModified = true;
            }
        }

        #endregion Mediator messages

        #region Private Methods
        /// <summary>
        /// Consente di restituire la OI a run-time.
        /// </summary>
        /// <returns>La OI generata a run-time.</returns>
        private riferimento_oi GetOIFromXmlDocument()
        {
            riferimento_oi retval;
            try
            {
                // Deserializes the live Document using a fixed namespace; a null result or any
                // exception falls back to OIObj, and exceptions are logged instead of thrown.
                var retobj = ZALRANEX.Utils.DeserializeObject(Document.OuterXml, typeof(riferimento_oi), "http://new.webservice.namespace");
                if (retobj != null)
                    retval = retobj as riferimento_oi;
                else
                    retval = OIObj;
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", String.Format("{0}: {1}\t{2}", exc.Source, exc.TargetSite, exc.Message));
                retval = OIObj;
            }
            return retval;
        }
        private void ChangeShowCodes()
        {
            IsShowCodes = !IsShowCodes;
        }

        private void ChangeEdit()
        {
            // Readonly switches to edit; any other mode, canvas included, switches to readonly.
            if (OIMode.Equals(OIModeType.IsReadonly))
                OIMode = OIModeType.IsEdit;
            else
                OIMode = OIModeType.IsReadonly;
        }

        private void ChangeToCanvasMode()
        {
            // From edit mode, the canvas is requested unless a load is already running, and the
            // mode becomes canvas at once; from any other mode, it goes back to edit.
            if (OIMode.Equals(OIModeType.IsEdit))
            {
                if (!IsOICanvasLoading)
                    GetOICanvas();
                OIMode = OIModeType.IsCanvas;
            }
            else
                OIMode = OIModeType.IsEdit;
        }
        #endregion Private Methods

        #region Mediator messages

        [MediatorMessageSink("MF_MENU_FILE_OI_NUOVO")]
        protected void NewOI(object input)
        {
            // Resets this instance through the base NewOI, then shows the OI view and brings the
            // main window to the front.
            this.NewOI();
            this.Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "OI", "" });
            this.Mediator.NotifyColleagues<string>("ZALVETIX.Author.MainWindow.BringToFront", "");
        }

        [MediatorMessageSink("ZALVETIX.Author.ViewModel.SharedEkbsOis.Backup")]
        protected void BackupOIS(object dummy)
        {
            Backup();
        }

        [MediatorMessageSink("MF_MENU_FILE_OI_OPEN")]
        protected void OpenFileOI(object input)
        {
            // The menu entry first brings a "..." document forward; only that one opens the file.
            if (!IsCurrentDocument) { return; }
            if (input != null && input is string)
            {
                // Only the argument "backup", compared case-insensitively, is acted on; other
                // strings do nothing.
                if ((input as string).ToLower().Equals("backup"))
                {
                    OpenFileOIBackup();
                }
            }
        }

        public void OpenFileOIBackup()
        {
            // The dialog is queued on the current dispatcher, so the ShowView and BringToFront
            // messages below are sent before it opens.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                // The current directory is saved and restored because the file dialog can change
                // it.
                var oldCurDir = Environment.CurrentDirectory;
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "OI xml (*.xml)|OI*.xml|All Files (*.*)|*.*";
                ofd.InitialDirectory = Settings.SpecialFoldersProperty.ZalranexAuthorBackupDir.FullName;
                bool? result = ofd.ShowDialog();
                if (result == true)
                {
                    try
                    {
                        var docx = new XmlDocument(NSMan.NameTable);
                        // A null XmlResolver keeps the load from fetching external DTDs or
                        // entities referenced by the file.
                        docx.XmlResolver = null;
                        docx.Load(ofd.FileName);
                        // The first riferimento_oi element anywhere in the file is deserialized,
                        // so a backup may wrap it in other elements; files without one are
                        // ignored, and load or parse errors are only logged.
                        if (docx != null && docx.DocumentElement != null && docx.DocumentElement.SelectSingleNode("//ns:riferimento_oi", NSMan) != null)
                        {
                            var returnObj = ZALRANEX.Utils.DeserializeObject(docx.DocumentElement.SelectSingleNode("//ns:riferimento_oi", NSMan).OuterXml, typeof(riferimento_oi), NSMan.LookupNamespace("ns"));
                            if (returnObj != null)
                            {
                                ArtifactOBJ = returnObj as riferimento_oi;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", String.Format("{0}: {1}\t{2}", exc.Source, exc.TargetSite, exc.Message));
                    }
                }
                Environment.CurrentDirectory = oldCurDir;
            }), System.Windows.Threading.DispatcherPriority.Normal);

            this.Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "OI", "" });
            this.Mediator.NotifyColleagues<string>("ZALVETIX.Author.MainWindow.BringToFront", "");
        }
        [MediatorMessageSink("ZALVETIX.Author.ViewModel.EKB.SetOISaved")]
        protected void SetOISaved(object data)
        {
            if (data is DataForAdvancedUnitLog)
            {
                var dataForAdvancedUnitLog = (DataForAdvancedUnitLog)data;
                // Acts only on OI-sourced logs whose ReferenceId equals this Codice, passing on
                // the id of the first listed OI; First throws if OIs is empty.
                if (dataForAdvancedUnitLog.SourceType == DataForAdvancedUnitLog.SourceTypeEnum.isOI && dataForAdvancedUnitLog.ReferenceId == Codice)
                {
                    base.SetOISaved(dataForAdvancedUnitLog.OIs.First().riferimento_oi.id);
                }
            }

        }
        [MediatorMessageSink("ZALVETIX.Author.ViewModel.EKB.SetOINotSaved")]
        protected void SetOINotSaved(object data)
        {
            if (data is DataForAdvancedUnitLog)
            {
                var dataForAdvancedUnitLog = (DataForAdvancedUnitLog)data;
                // Uses the same filter as SetOISaved and reports the first listed OI as not saved.
                if (dataForAdvancedUnitLog.SourceType == DataForAdvancedUnitLog.SourceTypeEnum.isOI && dataForAdvancedUnitLog.ReferenceId == Codice)
                {
                    base.SetOINotSaved(dataForAdvancedUnitLog.OIs.First().riferimento_oi.id);
                }
            }
        }
        #endregion //Mediator messages
    }
}
