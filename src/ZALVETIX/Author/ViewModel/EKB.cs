/*
 * View model for editing one EKB as an XML document, driven by mediator messages and data-model
 * events. The constructor starts a new document, subscribes to save completions and OI details,
 * and mirrors validation errors, search hits and the current error into the tree; Release detaches
 * the two data-model handlers. Most message sinks first check that the message targets this view,
 * by active document, document name or code, since every open EKB view receives the broadcast. The
 * IsUpdate flag ties a save request to the EKB reply that follows, and ModifiedObjects collects
 * the ids of OIs changed since the last load or save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using ZALVETIX.Imports.Exports.Tabella;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.Gerarchia;
using ZALVETIX.Schema.OI;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using MVVm.Core;
using OfficeOpenXml;
using ZALRANEX.GUI.Utils;
using System.Windows.Input;

namespace ZALVETIX.Author.ViewModel
{
    public class EKB : SharedEkbsOis, Plugin.ViewModel.IEkbViewModel
    {
        /// <summary>
        /// Created on first read of VersioneEKBCommand and reused afterwards.
        /// </summary>
        private RelayCommand _VersioneEKBCommand;

        public ICommand VersioneEKBCommand
        {
            get
            {
                if (_VersioneEKBCommand == null)
                {
                    // IsBusy brackets VersioneEKB, which runs synchronously on the thread that
                    // executes the command.
                    _VersioneEKBCommand = new RelayCommand(param =>
                    {
                        IsBusy = true;
                        this.VersioneEKB();
                        IsBusy = false;
                    });
                }
                return _VersioneEKBCommand;
            }
        }

        /// <summary>
        /// Built on first read: the matching-result event is wired to update IsEKBInGerarchia, and
        /// an empty node is assigned as the starting element.
        /// </summary>
        public ViewModel.Gerarchia.CreaElementi GerCreaElementiVM
        {
            get
            {
                if (_gerCreaElementiVM == null)
                {
                    _gerCreaElementiVM = new Gerarchia.CreaElementi();
                    _gerCreaElementiVM.ResultEKBGerarchiaAbbinamento += new Action<bool>(sendEKBGerarchiaAbbinamentoResult);
                    _gerCreaElementiVM.Nodo = new Schema.Gerarchia.nodo();
                }
                return _gerCreaElementiVM;
            }
        }
        private Gerarchia.CreaElementi _gerCreaElementiVM;

        public bool IsGerCreaElementi
        {
            get
            {
                return _isGerCreaElementi;
            }
            set
            {
                if (_isGerCreaElementi != value)
                {
                    _isGerCreaElementi = value;
                    OnPropertyChanged("IsGerCreaElementi");
                }
            }
        }
        private bool _isGerCreaElementi = false;

        public bool IsEKBInGerarchia
        {
            get
            {
                return _isEKBInGerarchia;
            }
            set
            {
                if (_isEKBInGerarchia != value)
                {
                    _isEKBInGerarchia = value;
                    OnPropertyChanged("IsEKBInGerarchia");
                }
            }
        }
        private bool _isEKBInGerarchia = false;

        /// <summary>
        /// Mirrors the hierarchy-matching result of the element-creation view model into
        /// IsEKBInGerarchia, whose setter raises a change only when the value differs.
        /// </summary>
        void sendEKBGerarchiaAbbinamentoResult(bool isEkbAbbinato)
        {
            IsEKBInGerarchia = isEkbAbbinato;
        }

        /// <summary>
        /// The parameterless constructor starts from an empty EKB_piatto.
        /// </summary>
        public EKB()
            : this(new EKB_piatto())
        {
        }

        /// <summary>
        /// The XmlDataProvider comes from the DI container; failures in the wiring below are logged
        /// and swallowed, so an instance can exist with only some of its handlers subscribed.
        /// </summary>
        public EKB(EKB_piatto ekb)
            : base(ekb, ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<XmlDataProvider>())
        {
            try
            {
                // AddNewEKB and IsNew come before the subscriptions, so no save or OI event
                // reaches this instance while the new document is being set up.
                AddNewEKB();
                IsNew = true;
                _ekbDM.UpdateEKBCompleted += new Action<bool, string, bool>(UpdateEKBCompleted);

                // Keeps tree highlighting in step with the document: errors are marked in
                // ItemsControl, search hits in TreeHelper.ItemsControl, and a change of
                // CurrentError brings its node into view.
                PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName.Equals("DocumentErrors"))
                    {
                        if (HasErrors)
                        {

                            List<XmlNode> ret = new List<XmlNode>();
                            foreach (var node in DocumentErrors)
                            {
                                ret.Add(node.ZALVETIXNode);
                            }
                            TreeViewHelper.SetErrors(ItemsControl, ret);
                        }
                        else
                        {
                            TreeViewHelper.SetNoErrors(ItemsControl);
                        }
                    }
                    else if (e.PropertyName.Equals("DocumentSearchResults"))
                    {
                        if (HasSearchResults)
                        {
                            List<XmlNode> ret = new List<XmlNode>();
                            foreach (var node in DocumentSearchResults)
                            {
                                ret.Add(node.ZALVETIXNode);
                            }
                            TreeViewHelper.SetSearchResults(TreeHelper.ItemsControl, ret);
                        }
                        else
                        {
                            // SetNoErrors also clears the marks when the search finds nothing.
                            TreeViewHelper.SetNoErrors(this.TreeHelper.ItemsControl);
                        }
                    }
                    // This test stands apart from the chain above; the property names differ, so
                    // at most one branch runs per notification.
                    if (e.PropertyName.Equals("CurrentError"))
                    {
                        this.TreeHelper.ShowTreeViewItem(CurrentError.ZALVETIXNode, true);
                    }
                };
                _oiDM.DettaglioOIReceived += new Action<object, riferimento_oi>(OIReceived);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        public override void Release()
        {
            // New delegate instances compare equal to the ones added in the constructor because
            // target and method match, so these lines detach them.
            _ekbDM.UpdateEKBCompleted -= new Action<bool, string, bool>(UpdateEKBCompleted);
            _oiDM.DettaglioOIReceived -= new Action<object, riferimento_oi>(OIReceived);
            base.Release();
        }

        /// <summary>
        /// <br>Richiesta apertura Excel</br>  
        /// <br>Ordine di esecuzione: 1</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("ZALRANEX.GetExcelPackage.EKB")]
        protected void GetExcelPackage(object package)
        {
            bool? replaceEntireOi = false;
            // Every EKB view receives this broadcast; only the active document imports.
            if (!IsCurrentDocument) { return; }

            ExcelPackage xlPackage = null;
            if (package is ExcelPackage)
            {
                xlPackage = (package as ExcelPackage);
                this.IsBusy = true;
                // Tree positions are stored and validation is held off before the document is
                // changed.
                TreeHelper.SetPositions(this.ItemsControl);
                this.CanValidate = false;
                // The sheet header must carry both the "COD. OI:" and "COD. TABELLA:" labels; the
                // dictionary indexer throws if either is absent.
                Dictionary<string, string> packageInfo = ExcelToTabella.GetGLAndOIFromTabella(xlPackage);
                string oiId = packageInfo["COD. OI:"].Trim();
                string tabId = packageInfo["COD. TABELLA:"].Trim();

                bool notFound = false;
                XmlNode firstOI = null;
                // Candidate source occurrences of the object; the same code can appear at several
                // places in the EKB.
                XmlNodeList originalOIs = Document.SelectNodes(string.Format("descendant::ns:riferimento_oi[ns:id='{0}']", oiId), NSMan);
                // If the code is empty or has no matches, notFound stays false with firstOI null,
                // so the worker's OuterXml access throws and the import fails. If every match is
                // read-only, nothing is imported and the busy state and import buttons are
                // restored.
                if (oiId != "" && (originalOIs != null && originalOIs.Count > 0))
                {
                    // Every match counts as read-only until a writable one is found; the first
                    // writable match becomes the import source.
                    notFound = true;
                    foreach (XmlNode oi in originalOIs)
                    {
                        if (!IsNodeReadOnly(oi as XmlElement))
                        {
                            notFound = false;
                            firstOI = oi;
                            break;
                        }
                    }
                }


                if (!notFound)
                {
                    // The spreadsheet import runs on a worker thread; RunWorkerCompleted is raised
                    // through the synchronization context captured by RunWorkerAsync, and the
                    // document is changed there.
                    BackgroundWorker worker = new BackgroundWorker();

                    worker.DoWork += (sender, e) =>
                    {
                        e.Result = null;
                        try
                        {
                            // The source occurrence is copied into a standalone document on the
                            // shared name table, so the import works on a copy and the live
                            // document is touched only in the completion handler.
                            XmlDocument xDoc = new XmlDocument(NSMan.NameTable);

                            xDoc.AppendChild(ZALRANEX.Utils.NodeFromString(firstOI.OuterXml, xDoc));
                            e.Result = ZALVETIX.Imports.Exports.Tabella.ExcelToTabella.ImportOISTabella(e.Argument as ExcelPackage, xDoc, true);
                        }
                        catch (Exception)
                        {
                            // e.Result stays null, so the completion handler takes the failure
                            // branch and sends the buttons message again.
                            Mediator.NotifyColleagues("ZALRANEX.Spreadsheet.Workbook.EnableImportButtons", "");
                        }
                    };

                    worker.RunWorkerCompleted += (sender, e) =>
                    {
                        // Success needs no cancellation, no worker error and an XmlDocument
                        // result.
                        if (!e.Cancelled && e.Error == null && e.Result != null && e.Result is XmlDocument)
                        {
                            // Table conversion is paused while nodes are swapped and resumed only
                            // after validation has run.
                            PauseTableConverter = true;


                            XmlDocument newOI = e.Result as XmlDocument;
                            XmlNode newTable = newOI.SelectSingleNode(string.Format("//ns:tabella[@id='{0}']", tabId), NSMan);
                            // The root's InnerXml holds the imported object's children, so a full
                            // replacement keeps each original element and its attributes and swaps
                            // only its content.
                            string newOIOuter = newOI.DocumentElement.InnerXml;
                            // Refresh stays deferred for the whole loop and is released once all
                            // occurrences are rewritten.
                            IsRefreshDeferred = true;
                            // Every occurrence with the code is rewritten here, read-only ones
                            // included; the read-only test above only chose the source copy.
                            foreach (XmlNode originalOI in Document.SelectNodes(string.Format("//ns:riferimento_oi[ns:id='{0}']", oiId), NSMan))
                            {
                                if (replaceEntireOi == true)
                                {
                                    originalOI.InnerXml = newOIOuter;
                                }
                                else
                                {
                                    // The search is limited to this occurrence of the object,
                                    // so each occurrence has its own table replaced.
                                    XmlNode replacedTable = originalOI.SelectSingleNode(string.Format("descendant::ns:tabella[@id='{0}']", tabId), NSMan);
                                    // If either the old or the imported table is missing, the
                                    // occurrence takes the whole imported content instead.
                                    if (replacedTable != null && newTable != null)
                                    {
                                        this.RemoveTableFromHistory(tabId);
                                        // Only the table itself is replaced; its sibling nodes
                                        // are kept.
                                        XmlNode importedTable = replacedTable.OwnerDocument.ImportNode(newTable, true);
                                        replacedTable.ParentNode.ReplaceChild(importedTable, replacedTable);
                                    }
                                    else
                                    {
                                        originalOI.InnerXml = newOIOuter;
                                    }
                                }
                            }

                            IsRefreshDeferred = false;
                            this.CanValidate = true;
                            // Validation is re-enabled before Validate runs, so the imported
                            // content is checked once.
                            Validate();

                            // The object's code is added to ModifiedObjects only once.
                            if (!string.IsNullOrEmpty(oiId) && !ModifiedObjects.Contains(oiId))
                            {
                                ModifiedObjects.Add(oiId);
                            }
                            this.IsBusy = false;
                            PauseTableConverter = false;
                        }
                        else
                        {
                            CanValidate = true;
                            IsBusy = false;
                            // On failure the flags are restored and the localized message is
                            // shown.
                            ZALRANEX.GUI.Utils.Messages.ZALRANEXMessageBoxOKCancel(T["TAB_EX_MSG_IMPORT_UNSUCCESSFUL"].CurrentValue, T["TAB_EX_MSG_IMPORT_UNSUCCESSFUL_TITLE"].CurrentValue);
                        }
                        // Import buttons are re-enabled after either outcome.
                        Mediator.NotifyColleagues("ZALRANEX.Spreadsheet.Workbook.EnableImportButtons", "");
                    };

                    worker.RunWorkerAsync(xlPackage);

                }
                else
                {
                    // Reached when every match is read-only; state is restored without importing.
                    CanValidate = true;
                    IsBusy = false;
                    Mediator.NotifyColleagues("ZALRANEX.Spreadsheet.Workbook.EnableImportButtons", "");
                }
            }
        }

        /// <summary>
        /// <br>Ottenimento EKB</br>  
        /// <br>Ordine di esecuzione: 2</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("EKB.Received.Detail")]
        protected void EKBReceived(object ekb_obj)
        {
            if (ekb_obj is EKB_piatto)
            {
                string ekb_code = ((EKB_piatto)ekb_obj).codice;
                // Only the view whose document name equals the received code handles the reply;
                // other open EKB views ignore it.
                if (DocumentControl != null && DocumentControl.DocumentName.Equals(ekb_code))
                {
                    EKBReceived(ekb_obj as EKB_piatto);
                }
            }
        }

        private void EKBReceived(EKB_piatto obj)
        {
            // Off the UI thread the method re-enters itself synchronously through
            // Dispatcher.Invoke, so the branch below always runs on the UI thread.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                this.IsBusy = true;
                // IsUpdate is set before a save request in NewEKBResultMessageSink, so a reply
                // with it set is the server copy after a save: tree positions are kept and the
                // flag cleared. Otherwise it is a fresh load that resets tree state and the save
                // lists.
                if (!IsUpdate)
                {
                    TreeHelper.ResetTreeState();
                    ArtifactOBJ = obj;

                    this.ResponseUpdateEKB = "";
                    SuccessfullySavedOIs.Clear();
                    UnsuccessfullySavedOIs.Clear();
                    OnLoad();

                }
                else
                {
                    IsUpdate = false;
                    ArtifactOBJ = obj;

                    TreeViewHelper.ResetTreePositions(ItemsControl, Document, TreeHelper);
                    this.ResponseUpdateEKB = string.Format("{0:t} - Salvataggio completato!", DateTime.Now);
                }
                // From here both branches agree: the loaded code becomes the original code, and
                // the document counts as saved and unmodified.
                OriginalEKBCode = this.Codice;
                IsNew = false;
                IsStructureModified = false;
                ModifiedObjects.Clear();
                if (!string.IsNullOrEmpty(obj.codice))
                {
                    // The hierarchy lookup is queued at Background priority so it runs after
                    // pending UI work; an EKB without a code skips it.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        IsEKBInGerarchia = _ekbDM.GetIsEKBInGerarchia(obj.codice);

                    }), System.Windows.Threading.DispatcherPriority.Background);
                }
                this.IsBusy = false;
                // The reply came with no user input, so WPF is asked to ask the commands again.
                CommandManager.InvalidateRequerySuggested();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action<EKB_piatto>(EKBReceived), obj);
            }

        }

        /// <summary>
        /// <br>Conferma salvataggio</br>  
        /// <br>Ordine di esecuzione: 3</br>
        /// </summary>
        private void UpdateEKBCompleted(bool obj, string ekbCode, bool refresh = false)
        {
            // A completion with no code applies only to the active document, and one with a code
            // only to the view whose Codice matches; e.g. ekbCode "A" is ignored by a view holding
            // "B".
            if ((string.IsNullOrEmpty(ekbCode) && !IsCurrentDocument) || (!string.IsNullOrEmpty(ekbCode) && !this.Codice.Equals(ekbCode))) { return; }
            if (obj)
            {
                OriginalEKBCode = this.Codice;
                if (DocumentControl != null)
                {
                    // The document name follows the saved code, so later replies, matched on
                    // DocumentName, reach this view.
                    DocumentControl.DocumentName = this.OriginalEKBCode;
                }
                // When a refresh is started, IsUpdate is left as it is; otherwise it is cleared
                // here, so the next received EKB takes the full-load branch.
                if (this.RefreshAfterSave || SaveAsSUThenRefresh || refresh)
                {
                    this.RefreshEKB();
                }
                else
                {
                    this.IsUpdate = false;
                }
                IsStructureModified = false;
                ModifiedObjects.Clear();
                IsNew = false;
                this.ResponseUpdateEKB = string.Format("{0:t} - Salvataggio completato!", DateTime.Now);
            }
            else
            {
                this.ResponseUpdateEKB = string.Format("{0:t} - Salvataggio non completato!", DateTime.Now);
            }
            // Busy is cleared and commands are requeried on both outcomes.
            this.IsBusy = false;
            CommandManager.InvalidateRequerySuggested();
        }

        [MVVm.Core.MediatorMessageSink("OI.Received.Detail")]
        protected void OIReceived(object o)
        {
            // The payload is an array of sender and OI; a shorter array throws, and only replies
            // whose sender is this instance are handled. The constructor also subscribes the
            // private overload to DettaglioOIReceived, so both routes reach the same code.
            object[] tab = o as object[];
            if (tab == null) { return; }
            object sender = tab[0];
            riferimento_oi oi = tab[1] as riferimento_oi;

            if (sender != null && sender == (object)this && oi != null)
            {
                OIReceived(sender, oi);
            }
        }

        private void OIReceived(object sender, riferimento_oi obj)
        {
            if (sender != null && sender == (object)this && obj != null)
            {
                // Without a selected OI the reply is dropped.
                if (CurrentOI != null)
                {
                    // The selected node's xml:lang, or an empty string when it has none.
                    string currentLang = CurrentOI.Attributes["xml:lang"] != null ? CurrentOI.Attributes["xml:lang"].Value : "";
                    // Canvas case: in canvas mode, an id ending in _CANVAS takes the selected
                    // node's language; the id is compared in upper case, so "x_canvas" matches.
                    if (IsCanvasMode == true && ((RiferimentoOITipo)obj).id.ToUpper().EndsWith("_CANVAS"))
                    {
                        obj.lang = currentLang;
                        ((RiferimentoOITipo)obj).natura_OI.lang = currentLang;
                    }

                    // Serialized with the ns prefix bound to the service namespace, so the text
                    // can replace a node of the document.
                    string xm = ZALRANEX.Utils.xmlObjectToString(typeof(riferimento_oi), obj, true, "ns", @"http://new.webservice.namespace");

                    // A memento of the whole document is recorded in History before any node is
                    // changed.
                    History.Do(new Plugin.ViewModel.Memento(Document));

                    if (IsCanvasMode == true && ((RiferimentoOITipo)obj).id.ToUpper().EndsWith("_CANVAS"))
                    {
                        XmlNode parent = CurrentOI.ParentNode;
                        // A read-only parent blocks the replacement, but the flags after this
                        // block still change and Document is still announced.
                        if (!IsNodeReadOnly(parent as XmlElement))
                        {
                            IsRefreshDeferred = true;
                            CurrentOI.CreateNavigator().ReplaceSelf(xm);
                            // The replaced node is found again as the parent's first
                            // riferimento_oi child; with several such children, the first is the
                            // one edited.
                            if (parent.SelectSingleNode(@"child::ns:riferimento_oi", NSMan) != null)
                            {
                                XmlNode newOI = parent.SelectSingleNode(@"child::ns:riferimento_oi", NSMan);
                                if (newOI.SelectSingleNode(@"child::ns:mandante", NSMan) != null)
                                {
                                    // The mandante child is removed from the inserted object.
                                    newOI.SelectSingleNode(@"child::ns:mandante", NSMan).CreateNavigator().DeleteSelf();
                                    newOI.SelectSingleNode(@"child::ns:mandante", NSMan);
                                }
                                if (newOI.SelectSingleNode(@"child::ns:id", NSMan) != null)
                                {
                                    // Ids inside the inserted object are renewed before its id is
                                    // read, so ModifiedObjects gets the new id.
                                    RenewAllIdsInOI(newOI, false);
                                    string id = newOI.SelectSingleNode(@"child::ns:id", NSMan).InnerText;
                                    if (!ModifiedObjects.Contains(id))
                                    {
                                        ModifiedObjects.Add(id);
                                    }
                                }
                            }
                            IsRefreshDeferred = false;
                        }
                        if (IsBusy)
                        {
                            this.IsBusy = false;
                        }
                        if (CanvasPopupOpen == true)
                        {
                            this.CanvasPopupOpen = false;
                        }
                        this.IsStructureModified = true;
                        this.OnPropertyChanged("Document");
                        return;
                    }
                    else
                    {
                        // Outside the canvas case only a selected riferimento_oi element is
                        // replaced; any other selected node leaves the reply unused.
                        if ((CurrentOI as XmlElement).LocalName.Equals("riferimento_oi"))
                        {
                            try
                            {
                                XmlDocument oiDoc = new XmlDocument(this.NSMan.NameTable);
                                // No resolver is set, so the parse fetches no external resources.
                                oiDoc.XmlResolver = null;
                                oiDoc.LoadXml(xm);
                                IsRefreshDeferred = true;

                                // The node is imported first because ReplaceChild needs a node
                                // owned by the target document.
                                XmlNode newOI = this.CurrentOI.OwnerDocument.ImportNode(oiDoc.DocumentElement, true);
                                this.CurrentOI.ParentNode.ReplaceChild(newOI, this.CurrentOI);
                                // While reloading, no prompt is shown and ids are kept; otherwise
                                // a Yes renews the ids and records the new id as modified.
                                if (!IsReloadingOI && MessageBox.Show(T["XML_MSG_OI_CNG_ID"].CurrentValue, T["XML_MSG_OI_CNG_ID_TITLE"].CurrentValue, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                                {
                                    RenewAllIdsInOI(newOI, false);
                                    string id = newOI.SelectSingleNode(@"child::ns:id", NSMan).InnerText;
                                    if (!ModifiedObjects.Contains(id))
                                    {
                                        ModifiedObjects.Add(id);
                                    }
                                }
                                IsRefreshDeferred = false;
                                if (!IsReloadingOI)
                                {
                                    this.TreeHelper.SetPositions(this.ItemsControl);
                                    // ArtifactOBJ is rebuilt by deserializing the whole edited
                                    // document, so it matches the tree after the replacement.
                                    object artifactObj = ZALRANEX.Utils.DeserializeObject(newOI.OwnerDocument.DocumentElement.OuterXml, typeof(EKB_piatto), this.NSMan.LookupNamespace("ns"));
                                    ArtifactOBJ = artifactObj as EKB_piatto;

                                    TreeViewHelper.ResetTreePositions(ItemsControl, Document, TreeHelper);
                                    IsStructureModified = true;
                                    this.OnPropertyChanged("Document");
                                }
                                else
                                {
                                    // A reloaded object matches the server again, so its id leaves
                                    // ModifiedObjects.
                                    string id = newOI.SelectSingleNode(@"child::ns:id", NSMan).InnerText;
                                    if (!string.IsNullOrEmpty(id) && ModifiedObjects.Contains(id))
                                    {
                                        ModifiedObjects.Remove(id);
                                    }
                                }
                                // Reset after either path; an exception above ends the method
                                // silently, leaving the flags as set so far.
                                this.IsReloadingOI = false;
                            }
                            catch (Exception) { return; }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// <br>Ricezione dialog di verso salvataggio da MainWindow dopo la richiesta di cambio id</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.NewEKBResult")]
        protected void NewEKBResultMessageSink(object o)
        {
            // Queued at Background priority. The payload holds five items: confirmation, old code,
            // new code, the OI-update choice and the new document; items of the wrong type become
            // null through the as casts.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(() =>
{
    if (o is object[])
    {
        object[] tab = o as object[];
        if (tab != null)
        {
            try
            {
                bool? result = tab[0] as bool?;
                string oldEkbCode = tab[1] as string;
                string newEkbCode = tab[2] as string;
                bool? updateOIs = tab[3] as bool?;
                XmlDocument newEKBDoc = tab[4] as XmlDocument;

                // Only the view still named with the old code applies the result, and only when
                // the confirmation is true.
                if (newEKBDoc != null && DocumentControl != null && DocumentControl.DocumentName.Equals(oldEkbCode))
                {
                    if (result == true)
                    {
                        Document = newEKBDoc;
                        XmlNode codNode = Document.DocumentElement.SelectSingleNode("//ns:EKB_piatto/ns:codice", NSMan);
                        if (codNode != null)
                        {
                            // The code node of the new document is set to the old code, which
                            // DocumentName still holds.
                            codNode.InnerText = oldEkbCode;
                        }

                        // Only the literal "DUPLICATE" value changes OI ids: updateOIs true calls
                        // ChangeAllOIIDs(true, false), null calls ChangeAllOIIDs(true, true) and
                        // false leaves them; UpdateWorkflowStatusesFromDefault runs in all three
                        // cases.
                        if (newEkbCode == "DUPLICATE")
                        {
                            if (updateOIs == true)
                            {
                                ChangeAllOIIDs(true, false);
                            }
                            else if (updateOIs == null)
                            {
                                ChangeAllOIIDs(true, true);
                            }
                            UpdateWorkflowStatusesFromDefault(true, null);
                        }

                        IsStructureModified = true;
                        ArtifactOBJ = GetEKBFlateFromXmlDocument();
                        if (this.EKBObj != null)
                        {
                            this.ResponseUpdateEKB = string.Empty;
                            SuccessfullySavedOIs.Clear();
                            UnsuccessfullySavedOIs.Clear();
                            // IsUpdate is set before the request so the EKB reply takes the save
                            // branch of EKBReceived.
                            IsUpdate = true;
                            this._ekbDM.RestUpdateEKB(this.EKBObj, true);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
            }
        }
    }
}), System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// <br>Backup</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.SharedEkbsOis.Backup")]
        protected void BackupEKB(object dummy)
        {
            // Only the active document backs up.
            if (!IsCurrentDocument) { return; }

            Backup();
        }

        /// <summary>
        /// <br>Salvataggio EKB</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("MF_MENU_FILE_EKB_SALVA")]
        protected void SaveFileEKBA(object input)
        {
            if (!IsCurrentDocument) { return; }

            SaveFileEKB();
        }

        /// <summary>
        /// <br>Apertura EKB</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("MF_MENU_FILE_EKB_OPEN")]
        protected void OpenFileEKB(object input)
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(() =>
            {
                // Queued at Loaded priority; only a view whose DocumentName is exactly "..." opens
                // a file, and the string "backup", in any letter case, selects the backup variant.
                if (DocumentControl != null && DocumentControl.DocumentName.Equals("...") && input != null && input is string)
                {
                    if ((input as string).ToLower().Equals("backup"))
                    {
                        OpenFileEKBBackup();
                    }
                    else
                    {
                        OpenFileEKB();
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// <br>Duplica EKB</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.MainWindow.DuplicateEKB")]
        protected void DuplicateEKB(object input)
        {
            if (input is object[])
            {
                object[] tab = input as object[];
                if (tab != null)
                {
                    try
                    {
                        string ekbCode = tab[0] as string;
                        // Every view receives the request; only the one named with the code in the
                        // first item duplicates. An empty array throws inside the try and is
                        // logged.
                        if (DocumentControl != null && DocumentControl.DocumentName.Equals(ekbCode))
                        {
                            base.DuplicateEKB(null);
                        }
                    }
                    catch (Exception e)
                    {
                        ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
                    }
                }
            }
        }


        /// <summary>
        /// <br>Duplica EKB</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.MainWindow.ControlledDuplicateEKB")]
        protected void ControlledDuplicateEKB(object input)
        {
            if (input is object[])
            {
                object[] tab = input as object[];
                if (tab != null)
                {
                    try
                    {
                        string ekbCode = tab[0] as string;
                        // Same routing as DuplicateEKB, calling the controlled variant.
                        if (DocumentControl != null && DocumentControl.DocumentName.Equals(ekbCode))
                        {
                            base.ControlledDuplicateEKB(null);
                        }
                    }
                    catch (Exception e)
                    {
                        ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
                    }
                }
            }
        }

        /// <summary>
        /// <br>Nuovo EKB</br>
        /// </summary>
        [MVVm.Core.MediatorMessageSink("MF_MENU_FILE_EKB_NUOVO")]
        protected void NewEKB(object input)
        {
            if (!IsCurrentDocument) { return; }

            this.NewEKB();
        }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.EKB.SetOIsSaved")]
        protected void SetOIsSaved(object data)
        {
            if (data is ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)
            {
                ZALVETIX.Author.DataModel.DataForAdvancedUnitLog logData = (ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)data;
                // Acts only when the log entry is for an EKB and its reference id equals this
                // view's Codice.
                if (logData.SourceType == ZALVETIX.Author.DataModel.DataForAdvancedUnitLog.SourceTypeEnum.isEKB && logData.ReferenceId == Codice)
                {
                    base.SetOIsSaved(logData.OIs);
                }
            }
        }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.EKB.SetOIsNotSaved")]
        protected void SetOIsNotSaved(object data)
        {
            if (data is ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)
            {
                ZALVETIX.Author.DataModel.DataForAdvancedUnitLog logData = (ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)data;
                if (logData.SourceType == ZALVETIX.Author.DataModel.DataForAdvancedUnitLog.SourceTypeEnum.isEKB && logData.ReferenceId == Codice)
                {
                    base.SetOIsNotSaved(logData.OIs);
                }
            }
        }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.EKB.SetEKBSaved")]
        protected void SetEKBSaved(object data)
        {
            if (data is ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)
            {
                ZALVETIX.Author.DataModel.DataForAdvancedUnitLog logData = (ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)data;
                if (logData.SourceType == ZALVETIX.Author.DataModel.DataForAdvancedUnitLog.SourceTypeEnum.isEKB && logData.ReferenceId == Codice)
                {
                    // Routed through UpdateEKBCompleted without a refresh, where the code from the
                    // log entry is checked again against Codice.
                    UpdateEKBCompleted(true, logData.EKB.codice, false);
                }
            }
        }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.EKB.SetEKBNotSaved")]
        protected void SetEKBNotSaved(object data)
        {
            if (data is ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)
            {
                ZALVETIX.Author.DataModel.DataForAdvancedUnitLog logData = (ZALVETIX.Author.DataModel.DataForAdvancedUnitLog)data;
                if (logData.SourceType == ZALVETIX.Author.DataModel.DataForAdvancedUnitLog.SourceTypeEnum.isEKB && logData.ReferenceId == Codice)
                {
                    UpdateEKBCompleted(false, logData.EKB.codice, false);
                }
            }
        }

        public override void UpdateDataFromConfigurationPallets(object message)
        {
            base.UpdateDataFromConfigurationPallets(message);

            // Only an EKB without a code is rebuilt, from freshly generated XML through the
            // EKBReceived path; IsNew is set again afterwards because that path clears it.
            // Failures are ignored.
            if (string.IsNullOrEmpty(Codice))
            {
                try
                {
                    string newXml = this.getNewEKBXml();
                    XmlDocument newXmlDoc = new XmlDocument();
                    newXmlDoc.XmlResolver = null;
                    newXmlDoc.LoadXml(newXml);
                    this.EKBReceived(GetEKBFlateFromXmlDocument(newXmlDoc));
                    IsNew = true;
                }
                catch (Exception) { }
            }

        }

    }
}
