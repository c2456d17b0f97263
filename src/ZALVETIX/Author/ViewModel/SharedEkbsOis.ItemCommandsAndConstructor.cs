/*
 * Exposes the WPF commands and helpers that edit an XML document of EKB or OI content through an
 * XmlNamespaceManager whose "ns" prefix maps the document namespace. Most item commands take the
 * node from their parameter or, when it is null, from CurrentNode. They wrap the work in IsBusy
 * and, in their can-execute checks, require IsEdit and that the parent element is not read-only
 * under IsNodeReadOnly. Canvas mode switches OIMode and fills OICanvasDict on a BackgroundWorker,
 * and OICanvasTypes is later built from that dictionary's keys. The remaining methods convert
 * Document to and from EKB_piatto objects, check read-only and language state, translate text and
 * dispatch file actions by IsEKB or IsOI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Reflection;
using ZALRANEX.Plugin.Api;
using ZALVETIX.Author.DataModel;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.UserControl;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.OI;
using MVVm.Core;

namespace ZALVETIX.Author.ViewModel
{
    public partial class SharedEkbsOis : XmlMementoBase
    {
        #region Private Fields

        private Oi _oiClient = new Oi();
        private bool _advancedUnitHistoryEnabled = true;
        private ObservableCollectionWithCurrent<string> _oiCanvas = new ObservableCollectionWithCurrent<string>();
        private string _translatedText = "";
        private string _sourceText;
        /// <summary>
        /// Accessors that hand out the shared namespace manager and document, so helpers run their
        /// XPath against the same "ns" prefix mapping.
        /// </summary>
        private XmlNamespaceManager GetNamespaceManager() { return NSMan; }
        private XmlDocument GetDocument() { return Document; }
        private object lockHandle = new object();

        /// <summary>
        /// Built once on first read and then cached, like every command here. Both the action and
        /// the can-execute check fall back to CurrentNode when no parameter is bound.
        /// </summary>
        public System.Windows.Input.ICommand MoveDownItemCommand
        {
            get
            {
                if (_MoveDownItemCommand == null)
                    _MoveDownItemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            if (param == null)
                            {
                                param = CurrentNode;
                            }

                            MoveDownItem(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null)
                            {
                                param = CurrentNode;
                            }
                            // Guards the cast below: a text node, attribute or null has no element
                            // parent to test, so the command is disabled.
                            if (param is XmlElement == false) return false;

                            // The check runs on the parent, because moving an item changes the
                            // parent's child order; a read-only container blocks it even if the
                            // item itself is writable.
                            return IsEdit && !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement);
                        }
                    );
                return _MoveDownItemCommand;
            }

        }

        /// <summary>
        /// Copies one of six item kinds. In an OI with no node selected, it copies the first
        /// riferimento_oi in the document instead.
        /// </summary>
        public System.Windows.Input.ICommand CopyItemCommand
        {
            get
            {

                if (_CopyItemCommand == null)
                    _CopyItemCommand = new RelayCommand(
                        param =>
                        {
                            if (param == null)
                                param = CurrentNode;


                            IsBusy = true;

                            // Reached only when both the parameter and CurrentNode are null, so
                            // the whole OI reference stands in for the missing selection.
                            if (param == null && IsOI)
                            {
                                param = Document.SelectSingleNode("//ns:riferimento_oi", NSMan);
                                CopyItem(param);
                            }
                            else if (param != null)
                            {
                                var name = ((((XmlNode)param)).LocalName);
                                // Other element names are ignored silently: the command runs but
                                // does nothing. The can-execute check below keeps the button
                                // disabled for them.
                                if ((name == "gruppo_logico") || (name == "riferimento_oi") ||
                                    (name == "blocco_testo") || (name == "paragrafo") ||
                                    (name == "box_ancorato") || (name == "item"))
                                {
                                    CopyItem(param);
                                }
                            }
                            IsBusy = false;
                        },
                        param =>
                        {
                            // Unlike Paste, copying only reads the node, so there is no read-only
                            // check here.
                            if (!(IsEdit && CanChange)) return false;

                            if (param == null)
                                param = CurrentNode;

                            if (param != null)
                            {
                                var name = ((((XmlNode)param)).LocalName);
                                if ((name == "gruppo_logico") || (name == "riferimento_oi") || (name == "blocco_testo") ||
                                    (name == "paragrafo") || (name == "box_ancorato") || (name == "item"))
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                // With nothing selected, copying is allowed only in an OI,
                                // matching the riferimento_oi fallback in the action.
                                return IsOI;
                            }

                            return false;
                        }
                    );
                return _CopyItemCommand;
            }


        }

        /// <summary>
        /// Mirrors CopyItemCommand in accepted names and fallback, but its can-execute check also
        /// blocks pasting into a read-only parent.
        /// </summary>
        public System.Windows.Input.ICommand PasteItemCommand
        {
            get
            {
                if (_PasteItemCommand == null)
                    _PasteItemCommand = new RelayCommand(
                        param =>
                        {
                            if (param == null)
                                param = CurrentNode;

                            IsBusy = true;

                            if (param == null && IsOI)
                            {
                                param = Document.SelectSingleNode("//ns:riferimento_oi", NSMan);
                                PasteItem(param);
                            }
                            else if (param != null)
                            {
                                var name = ((((XmlNode)param)).LocalName);
                                if ((name == "gruppo_logico") || (name == "riferimento_oi") ||
                                    (name == "blocco_testo") || (name == "paragrafo") ||
                                    (name == "box_ancorato") || (name == "item"))
                                {
                                    PasteItem(param);
                                }
                            }
                            IsBusy = false;

                        },
                        param =>
                        {
                            if (!(IsEdit && CanChange == true)) return false;

                            if (param == null)
                                param = CurrentNode;

                            if (param != null)
                            {

                                var name = ((((XmlNode)param)).LocalName);
                                if ((name == "gruppo_logico") || (name == "riferimento_oi") ||
                                    (name == "blocco_testo") || (name == "paragrafo") ||
                                    (name == "box_ancorato") || (name == "item"))
                                {
                                    // The cast assumes a node with one of these names is an
                                    // XmlElement, which holds for element names selected from the
                                    // document.
                                    return !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement);
                                }
                            }
                            else
                            {
                                return IsOI;
                            }

                            return false;
                        }
                    );
                return _PasteItemCommand;
            }
        }

        /// <summary>
        /// Duplicates only riferimento_oi nodes. With no selection in an OI it falls back to the
        /// document's first riferimento_oi.
        /// </summary>
        public System.Windows.Input.ICommand DuplicateOiCommand
        {
            get
            {

                if (_DuplicateOiCommand == null)
                    _DuplicateOiCommand = new RelayCommand(
                        param =>
                        {
                            if (param == null)
                                param = CurrentNode;

                            IsBusy = true;

                            if (param == null && IsOI)
                            {
                                param = Document.SelectSingleNode("//ns:riferimento_oi", NSMan);
                                DuplicateOI(param);
                            }
                            else if (param != null)
                            {
                                var name = ((((XmlNode)param)).LocalName);
                                if ((name == "riferimento_oi"))
                                {
                                    DuplicateOI(param);
                                }
                            }

                            IsBusy = false;

                        },
                        param =>
                        {
                            if (!(IsEdit && CanChange)) return false;

                            if (param == null)
                                param = CurrentNode;

                            if (param != null)
                            {
                                var name = ((((XmlNode)param)).LocalName);
                                if ((name == "riferimento_oi"))
                                {
                                    return true;
                                }
                                // Any other selected node disables the command, even inside an OI.
                                // Only an empty selection defers to IsOI.
                                return false;
                            }
                            return IsOI;
                        }
                    );
                return _DuplicateOiCommand;
            }
        }

        /// <summary>
        /// Adds a paragraph after the given or current node. Enabled only for an element whose
        /// parent is not read-only.
        /// </summary>
        public System.Windows.Input.ICommand AddParagrafoAfterItemCommand
        {
            get
            {
                if (_AddParagrafoAfterItemCommand == null)
                    _AddParagrafoAfterItemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;

                            if (param == null)
                            {
                                param = CurrentNode;
                            }

                            AddParagrafoAfterItem(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null)
                            {
                                param = CurrentNode;
                            }
                            return IsEdit && param != null && ((XmlNode)param)
                                       .NodeType == XmlNodeType.Element &&
                                   !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement);
                        }
                    );
                return _AddParagrafoAfterItemCommand;
            }
        }

        /// <summary>
        /// Moves a value down within its parent. It uses the same element and parent read-only
        /// checks as MoveDownItemCommand.
        /// </summary>
        public System.Windows.Input.ICommand MoveDownValueCommand
        {
            get
            {
                if (_moveDownValueCommand == null)
                    _moveDownValueCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;

                            if (param == null)
                            {
                                param = CurrentNode;
                            }

                            MoveDownValue(param);

                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null)
                            {
                                param = CurrentNode;
                            }
                            if (param is XmlElement == false) return false;

                            return IsEdit && !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement);
                        }
                    );
                return _moveDownValueCommand;
            }
        }

        /// <summary>
        /// Moves a value up within its parent. It uses the same element and parent read-only checks
        /// as MoveDownItemCommand.
        /// </summary>
        public System.Windows.Input.ICommand MoveUpValueCommand
        {
            get
            {
                if (_moveUpValueCommand == null)
                    _moveUpValueCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            
                            if (param == null)
                            {
                                param = CurrentNode;
                            }

                            MoveUpValue(param);

                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null)
                            {
                                param = CurrentNode;
                            }
                            if (param is XmlElement == false) return false;

                            return IsEdit && !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement);
                        }
                    );
                return _moveUpValueCommand;
            }
        }

        /// <summary>
        /// Bound to the OI id text box's TextChanged event. It works with OiIdGotFocus and
        /// OiIdLostFocus through _oldOiIdValue, which holds the last id already processed.
        /// </summary>
        public System.Windows.Input.ICommand OiIdTextChanged
        {
            get
            {
                if (_OiIdTextChanged == null)
                    _OiIdTextChanged = new RelayCommand(
                        param =>
                        {
                            var txtbox = (TextBox)(param as TextChangedEventArgs).Source;
                            if (txtbox != null)
                            {
                                // Skips events whose text matches the stored value, so the same id
                                // is not processed twice in a row.
                                if (txtbox.Text == _oldOiIdValue) return;
                                _oldOiIdValue = txtbox.Text;
                                if (txtbox.DataContext is XmlElement)
                                {
                                    var el = txtbox.DataContext as XmlElement;

                                    // Runs only when the box is bound to an XmlElement. The
                                    // element is passed with true to RenewAllIdsInOI.
                                    RenewAllIdsInOI(el, true);  
                                }
                            }

                        }
                    );
                return _OiIdTextChanged;
            }
        }

        /// <summary>
        /// Stores the box's text when it gains focus. A later TextChanged with the same text is
        /// then ignored.
        /// </summary>
        public System.Windows.Input.ICommand OiIdGotFocus
        {
            get
            {
                if (_OiIdGotFocus == null)
                    _OiIdGotFocus = new RelayCommand(
                        param =>
                        {
                            var txtbox = (TextBox)(param as RoutedEventArgs).Source;
                            if (txtbox != null)
                            {
                                _oldOiIdValue = txtbox.Text;
                            }
                        }
                    );
                return _OiIdGotFocus;
            }
        }

        /// <summary>
        /// Clears the stored value on leaving the box, but only if the text was not changed. A
        /// changed value stays stored until the next focus.
        /// </summary>
        public System.Windows.Input.ICommand OiIdLostFocus
        {
            get
            {
                if (_OiIdLostFocus == null)
                    _OiIdLostFocus = new RelayCommand(
                        param =>
                        {
                            var txtbox = (TextBox)(param as RoutedEventArgs).Source;
                            if (txtbox != null)
                            {
                                if (_oldOiIdValue == txtbox.Text)
                                    _oldOiIdValue = string.Empty;
                            }
                        }
                    );
                return _OiIdLostFocus;
            }
        }

        /// <summary>
        /// Opens the unit history dialog. It passes a list of two values: Codice first, then the
        /// text of the first id at or below CurrentNode.
        /// </summary>
        public ICommand OpenHistoryPopup
        {
            get
            {
                if (_openHistoryPopup == null)
                    _openHistoryPopup = new RelayCommand(
                        param =>
                        {
                            Console.WriteLine(this.Codice);
                            List<string> list = new List<string>();
                            list.Add(this.Codice);
                            // Needs a selected node that has an ns:id with a text child; otherwise
                            // SelectSingleNode or FirstChild returns null and this line throws.
                            list.Add(this.CurrentNode.SelectSingleNode("descendant-or-self::ns:id", this.NSMan)
                                .FirstChild.Value);
                            this._openHistoryDialog(
                                "ZALVETIX.Author.ViewModel.UnitHistory.HistoryPopup",
                                list);
                        }
                    );

                return _openHistoryPopup;
            }
        }

        /// <summary>
        /// Opens the EKB references dialog, which receives only the id text found at or below
        /// CurrentNode.
        /// </summary>
        public ICommand OpenRiferimentiEKBPopup
        {
            get
            {
                if (_openRiferimentiEKBPopup == null)
                    _openRiferimentiEKBPopup = new RelayCommand(
                        param =>
                        {
                            Console.WriteLine(this.Codice);
                            List<string> list = new List<string>();
                            list.Add(this.Codice);
                            list.Add(this.CurrentNode.SelectSingleNode("descendant-or-self::ns:id", this.NSMan)
                                .FirstChild.Value);


                            this._openRiferimentiEKBDialog(this.CurrentNode
                                .SelectSingleNode("descendant-or-self::ns:id", this.NSMan).FirstChild.Value);
                        }
                    );

                return _openRiferimentiEKBPopup;
            }
        }

        /// <summary>
        /// Raises a change notification on every assignment, even when the value is the same.
        /// </summary>
        public XmlNode MyBox
        {
            get { return _myBox; }
            set
            {
                _myBox = value;
                OnPropertyChanged("MyBox");
            }
        }

        /// <summary>
        /// Enabled only when the current node is a writable paragrafo. The action checks
        /// CurrentNode directly, so a bound parameter does not change what is exported.
        /// </summary>
        public System.Windows.Input.ICommand ClipboardParagrafiCommand
        {
            get
            {
                if (_ClipboardParagrafiCommand == null)
                    _ClipboardParagrafiCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;

                            if (param == null)
                            {
                                param = CurrentNode;
                            }

                            if (CurrentNode.LocalName.Equals("paragrafo"))
                            {
                                // Does not export anything itself. It sends a mediator message,
                                // and the clipboard view model answers on that channel.
                                this.Mediator.NotifyColleagues("ZALVETIX.Author.ViewModel.Clipboard.ExportCurrent", new object());
                            }
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit && CurrentNode != null && CurrentNode.LocalName.Equals("paragrafo") && !IsNodeReadOnly(CurrentNode);
                        }
                    );
                return _ClipboardParagrafiCommand;
            }
        }

        /// <summary>
        /// Receives paragraphs sent back by the clipboard over the mediator. It inserts every
        /// paragrafo found under the node, in document order, after the current paragrafo.
        /// </summary>
        [MediatorMessageSink("ZALVETIX.Author.ViewModel.SharedEkbsOis.Clipboard.Import")]
        public void ExportClipboardData(XmlNode node)
        {
            IsBusy = true;
            if (node != null && CurrentNode != null && CurrentNode.LocalName.Equals("paragrafo") &&
                !IsNodeReadOnly(CurrentNode))
            {
                // The node itself is never inserted, only its paragrafo descendants. A node with
                // none of them does nothing beyond toggling IsBusy.
                var nodelist = node.SelectNodes("descendant::ns:paragrafo", NSMan);

                if (nodelist != null && nodelist.Count > 0)
                {
                    // Found before the loop moves CurrentNode, so the OI that gets marked as
                    // modified is the one that held the selection at the start.
                    var oiExt = CurrentNode.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan);

                    int nAdded = 0;

                    // Defers refreshes while inserting, so several paragraphs cause one refresh
                    // rather than one per insert.
                    IsRefreshDeferred = true;
                    foreach (XmlNode child in nodelist)
                    {
                        //Add the new paragraph
                        if (CurrentNode != null)
                        {
                            // Each paragraph is inserted after CurrentNode, and CurrentNode then
                            // moves to the new sibling, so the next one lands after it. Pasting A
                            // then B gives current, A, B.
                            CurrentNode.CreateNavigator().InsertAfter(child.OuterXml);
                            // If the next sibling is not an element, CurrentNode becomes null, and
                            // the null check above skips the paragraphs that remain.
                            CurrentNode = CurrentNode.NextSibling as XmlElement;
                            nAdded++;
                        }
                    }

                    IsRefreshDeferred = false;

                    if (oiExt != null)
                    {
                        // Records the OI id only once, so ModifiedObjects holds no duplicates. An
                        // empty id is not recorded.
                        string oiID = oiExt.SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!string.IsNullOrEmpty(oiID))
                        {
                            if (!ModifiedObjects.Contains(oiID))
                                ModifiedObjects.Add(oiID);
                        }
                    }

                    // Raising "Document" also raises "Codice" through the handler attached in the
                    // constructor.
                    OnPropertyChanged("Document");
                    if (IsEdit)
                    {
                        TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
            IsBusy = false;
        }

        /// <summary>
        /// Switches between edit and canvas mode. It can run only while editing.
        /// </summary>
        public System.Windows.Input.ICommand CanvasModeCommand
        {
            get
            {
                if (_canvasModeCommand == null)
                    _canvasModeCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeToCanvasMode();
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit;
                        }
                    );
                return _canvasModeCommand;
            }
        }

        /// <summary>
        /// Notifies only when the value actually changes, so setting the same value again does not
        /// reopen or close the popup twice.
        /// </summary>
        public bool CanvasPopupOpen
        {
            get { return _canvasPopupOpen; }
            set
            {
                if (_canvasPopupOpen != value)
                {
                    _canvasPopupOpen = value;
                    OnPropertyChanged("CanvasPopupOpen");
                }
            }
        }

        /// <summary>
        /// Works as a toggle. While the popup is open, a call just closes it. Otherwise it loads
        /// the canvases for the given riferimento_oi's tipo and opens the popup if any are found.
        /// </summary>
        public System.Windows.Input.ICommand OpenOICanvasPopupCommand
        {
            get
            {
                if (_openOICanvasPopupCommand == null)
                    _openOICanvasPopupCommand = new RelayCommand(
                        param =>
                        {
                            if (CanvasPopupOpen)
                            {
                                CanvasPopupOpen = false;
                                return;
                            }

                            // Proceeds only for a riferimento_oi with a non-empty ns:tipo text.
                            // Any other parameter leaves the popup closed and IsBusy unchanged.
                            if (param is XmlNode && (param as XmlNode).LocalName == "riferimento_oi" &&
                                (param as XmlNode).SelectSingleNode("child::ns:tipo", NSMan) != null &&
                                !string.IsNullOrEmpty((param as XmlNode).SelectSingleNode("child::ns:tipo/text()", NSMan)
                                    .Value))
                            {
                                IsBusy = true;
                                BusyMessage = "Evaluating Canvas...";

                                string tipoOI = (param as XmlNode).SelectSingleNode("child::ns:tipo/text()", NSMan)
                                    .Value;

                                if (!string.IsNullOrEmpty(tipoOI))
                                {
                                    List<string> listaOiCanvas = new List<string>();
                                    // Passes the tipo text and "canvas" to ListaOICanvas. The
                                    // result is used as a list of canvas names.
                                    listaOiCanvas = OiDM.ListaOICanvas(tipoOI, "canvas");
                                    if (listaOiCanvas.Count > 0)
                                    {
                                        // A first entry containing this marker text, compared in
                                        // lower case, counts as no result. An empty list leaves
                                        // the popup closed as well.
                                        if (listaOiCanvas[0].ToLower().Contains("nessun canvas trovato"))
                                            CanvasPopupOpen = false;
                                        else
                                        {
                                            // Duplicates are dropped before the names are shown.
                                            // For example, a list of A, B, A becomes A, B.
                                            OICanvas = new ObservableCollectionWithCurrent<string>(
                                                listaOiCanvas.Distinct());
                                            CanvasPopupOpen = true;
                                        }
                                    }
                                }
                                else
                                {
                                    CanvasPopupOpen = false;
                                }

                                IsBusy = false;
                                BusyMessage = "";
                            }
                        },
                        param =>
                        {
                            return IsEdit && param != null && param is XmlElement &&
                                   !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement);
                        }
                    );
                return _openOICanvasPopupCommand;
            }
        }

        /// <summary>
        /// Inserts the canvas named by a string parameter. Enabled only in edit mode while canvas
        /// mode is on.
        /// </summary>
        public ICommand InserireOICanvasCommand
        {
            get
            {
                if (_inserireOICanvasCommand == null)
                    _inserireOICanvasCommand = new RelayCommand(
                        param =>
                        {
                            if (param != null && param is string)
                            {
                                InserireOICanvas(param as string);
                            }
                        },
                        param => { return IsEdit && IsCanvasMode; }
                    );
                return _inserireOICanvasCommand;
            }
        }

        #endregion Commands

        /// <summary>
        /// Defaults to the current user's desktop folder.
        /// </summary>
        private string _initialDirectory =
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

        private List<KeyValuePair<string, string>> _tablesHistory = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Sets up the view model for one artifact, then attaches two handlers. One makes every
        /// Document change also raise Codice. The other refreshes ServerLang whenever the server
        /// settings change.
        /// </summary>
        public SharedEkbsOis(ZALVETIX.Schema.ArtifactBase artifact, XmlDataProvider xdp) : base(xdp)
        {
            try
            {
                // The dialog service is resolved from the plugin's DI container. An exception here
                // or in any later step ends setup at that step, and the catch below discards it.
                dialogService = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<MvvmDialogs.IDialogService>();

                // A new view model always starts in edit mode.
                OIMode = OIModeType.IsEdit;

                ArtifactOBJ = artifact;
                CanExportTabella = true;
                CanImportTabella = true;
                IsShowCodes = false;

                PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
                {
                    if (e.PropertyName.Equals("Document"))
                    {
                        OnPropertyChanged("Codice");
                    }
                };

                // ServerLang becomes "" when the "language" key is missing. The read-only and
                // language checks below treat that as no server language.
                Settings.ServerConfig.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
                {
                    string tmp = null;
                    Settings.ServerConfig.TryGetValue("language", out tmp);

                    if (tmp == null)
                        ServerLang = "";
                    else
                        ServerLang = tmp;
                };
            }
            catch (Exception ex)
            {
            }
        }


        #region Private Method

        /// <summary>
        /// Runs when the parameter lists are ready. Through reflection, it raises PropertyChanged
        /// for each collection property whose name contains tipi, stati, spaziatori or oicanvas,
        /// ignoring case. For example, OICanvasTypes matches because its name contains "oicanvas"
        /// and its type name contains "ObservableCollection".
        /// </summary>
        [MediatorMessageSink("ZALVETIX.Author.ParamsListsReady")]
        protected void ParamsDropDownsReady(object obj)
        {
            var ress = from p in this.GetType().GetProperties()
                where
                    (p.Name.ToLower().Contains("tipi") || p.Name.ToLower().Contains("stati") ||
                     p.Name.ToLower().Contains("spaziatori") || p.Name.ToLower().Contains("oicanvas")) &&
                    p.PropertyType.ToString().ToLower().Contains("observablecollection")
                select p;
            foreach (PropertyInfo pInfo in (new List<PropertyInfo>(ress)))
            {
                OnPropertyChanged(pInfo.Name);
            }
        }

        private void ChangeShowCodes()
        {
            IsShowCodes = !IsShowCodes;
        }

        /// <summary>
        /// Toggles between read-only and edit. Any mode other than read-only, including canvas,
        /// switches to read-only and turns spell check off.
        /// </summary>
        private void ChangeEdit()
        {
            if (OIMode.Equals(OIModeType.IsReadonly))
            {
                OIMode = OIModeType.IsEdit;
            }
            else
            {
                OIMode = OIModeType.IsReadonly;
                EnableSpellCheck = false;
            }
        }

        public bool IsOICanvasLoading
        {
            get { return _isOICanvasLoading; }
        }

        /// <summary>
        /// From edit mode, starts loading canvases unless a load is already running, then enters
        /// canvas mode. From any other mode it returns to edit.
        /// </summary>
        private void ChangeToCanvasMode()
        {
            if (OIMode.Equals(OIModeType.IsEdit))
            {
                if (!IsOICanvasLoading)
                    GetOICanvas();

                OIMode = OIModeType.IsCanvas;
            }
            else
            {
                OIMode = OIModeType.IsEdit;
            }
        }

        /// <summary>
        /// Fills OICanvasDict off the UI thread. _isOICanvasLoading is set inside bw_DoWork and
        /// cleared when the worker completes.
        /// </summary>
        protected void GetOICanvas()
        {
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();

            worker.RunWorkerCompleted += (sender, e) => { _isOICanvasLoading = false; };
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            worker.RunWorkerAsync();
        }

        public Dictionary<string, List<string>> OICanvasDict
        {
            get { return _oiCanvasDict; }
        }

        /// <summary>
        /// Built once, from the keys present when it is first read. Keys added to OICanvasDict
        /// later do not appear in this collection.
        /// </summary>
        public ObservableCollectionWithCurrent<string> OICanvasTypes
        {
            get
            {
                if (_oiCanvasTypes == null)
                {
                    _oiCanvasTypes = new ObservableCollectionWithCurrent<string>(OICanvasDict.Keys);
                }
                return _oiCanvasTypes;
            }
        }

        /// <summary>
        /// Groups canvas codes by OI type into OICanvasDict. Nothing loads unless TipiOI has
        /// entries.
        /// </summary>
        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            _isOICanvasLoading = true;

            if (sender is System.ComponentModel.BackgroundWorker && TipiOI != null && TipiOI.Count > 0)
            {
                int num = TipiOI.Count;

                List<string> tipiOICanvas = new List<string>(OiDM.ListaOICanvas("", "CANVAS"));

                if (tipiOICanvas.Count > 0)
                {
                    foreach (var item in tipiOICanvas)
                    {
                        // An entry such as "C1:_TIPO_:T1" stores code C1 under type T1. Only the
                        // first two parts of the split are used.
                        if (item.Contains(":_TIPO_:"))
                        {
                            var codiceOI = item.Split(new[] {":_TIPO_:"}, StringSplitOptions.None)[0];
                            var tipoOI = item.Split(new[] {":_TIPO_:"}, StringSplitOptions.None)[1];
                            if (!OICanvasDict.ContainsKey(tipoOI))
                            {
                                var list = new List<string>();
                                list.Add(codiceOI);
                                OICanvasDict.Add(tipoOI, list);
                            }
                            else if (!OICanvasDict[tipoOI].Contains(codiceOI))
                            {
                                OICanvasDict[tipoOI].Add(codiceOI);
                            }
                        }
                        else
                        {
                            var codiceOI = item;
                            // Entries without the separator are grouped under the literal key
                            // "None".
                            var tipoOI = "None";
                            if (!OICanvasDict.ContainsKey(tipoOI))
                            {
                                var list = new List<string>();
                                list.Add(codiceOI);
                                OICanvasDict.Add(tipoOI, list);
                            }
                            else if (!OICanvasDict[tipoOI].Contains(codiceOI))
                            {
                                OICanvasDict[tipoOI].Add(codiceOI);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With authorization turned off, returns false whether or not ServerLang is set. With it
        /// on, an element counts as read-only if it or any ancestor has mode="r".
        /// </summary>
        public bool IsNodeReadOnly(XmlElement el)
        {
            bool isReadOnly = false;

            if (el == null)
                return false;

            if (!Settings.UseAuthorization)
            {
                if (string.IsNullOrEmpty(ServerLang))
                    return false;
            }
            else
            {
                var readOnlyNodes = el.SelectNodes("ancestor-or-self::*[@mode='r']");
                if (readOnlyNodes != null && readOnlyNodes.Count > 0)
                    isReadOnly = true;
            }

            return isReadOnly;
        }

        /// <summary>
        /// Same as IsNodeReadOnly, but only ancestors count: an element that has mode="r" itself
        /// but no marked ancestor returns false.
        /// </summary>
        public bool IsNodeInReadOnlyContext(XmlElement el)
        {
            bool isReadOnly = false;

            if (el == null)
                return false;

            if (!Settings.UseAuthorization)
            {
                if (string.IsNullOrEmpty(ServerLang))
                    return false;
            }
            else
            {
                var readOnlyNodes = el.SelectNodes("ancestor::*[@mode='r']");
                if (readOnlyNodes != null && readOnlyNodes.Count > 0)
                    isReadOnly = true;
            }

            return isReadOnly;
        }

        /// <summary>
        /// True only when a server language is set and the nearest riferimento_oi carrying
        /// xml:lang, the element itself included, has a different non-empty language. For example,
        /// ServerLang "IT" and xml:lang " it " compare equal after trimming and lower-casing.
        /// </summary>
        public bool IsNodeDifferentLang(XmlElement el)
        {
            bool isDifferent = false;

            if (el == null)
                return false;

            if (string.IsNullOrEmpty(ServerLang))
                return false;

            var oiNode = el.SelectSingleNode("ancestor-or-self::ns:riferimento_oi[@xml:lang]", NSMan);
            if (oiNode != null)
            {
                string lang = ((XmlElement)oiNode).Attributes["xml:lang"].Value.Trim().ToLower();
                if (!string.IsNullOrEmpty(lang) && !string.Equals(ServerLang.ToLower(), lang))
                    isDifferent = true;
            }

            return isDifferent;
        }

        /// <summary>
        /// Builds TranslatedText from every elemento under the node. A newline follows each
        /// paragrafo and two follow each blocco_testo. For example, one block with paragraphs "A"
        /// and "B" gives "A'\nB'\n\n\n".
        /// </summary>
        public void GetTranslatedContent(XmlElement node)
        {
            // Cleared first, so any early return leaves an empty translation rather than the
            // previous one.
            TranslatedText = "";
            string translation = "";
            string sourceLang = null;
            string context;
            string targetLang = ServerLang;

            if (node == null)
                return;

            if (string.IsNullOrEmpty(targetLang))
                return;

            var oiNode = node.SelectSingleNode("ancestor-or-self::ns:riferimento_oi[@xml:lang]", NSMan);
            if (oiNode != null)
            {
                // Unlike IsNodeDifferentLang, this check does not lower-case the codes. If no
                // riferimento_oi has xml:lang, sourceLang stays null and translation still runs.
                sourceLang = ((XmlElement)oiNode).Attributes["xml:lang"].Value.Trim();
                if (string.IsNullOrEmpty(sourceLang) || string.Equals(targetLang, sourceLang))
                    return;
            }

            var translator = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<Translator>();

            // Uses the TranslationContext setting when present, otherwise "DEMO".
            if (((ZALRANEX.Plugin.ISettings)Settings).Settings.ContainsKey("TranslationContext"))
                context = ((ZALRANEX.Plugin.ISettings)Settings).Settings["TranslationContext"].Value;
            else
                context = "DEMO";

            foreach (XmlNode blocco in node.SelectNodes("descendant::ns:blocco_testo", NSMan))
            {
                foreach (XmlNode paragrafo in blocco.SelectNodes("descendant::ns:paragrafo", NSMan))
                {
                    foreach (XmlNode elemento in paragrafo.SelectNodes("descendant::ns:elemento", NSMan))
                    {
                        string translated = translator.GetTranslation(elemento.InnerText, context, sourceLang, targetLang);
                        // A null result is replaced by the localized TRANSLATION_NO_TRANS text, so
                        // every elemento adds something to the output.
                        if (translated == null)
                            translation += T["TRANSLATION_NO_TRANS"].CurrentValue;
                        else
                            translation += translated;
                    }
                    translation += "\n";
                }
                translation += "\n\n";
            }

            TranslatedText = translation;
        }

        /// <summary>
        /// Turning the paragraph type display off also hides the element type display. Turning it
        /// on leaves the element type display as it is.
        /// </summary>
        public void VisualizzTipoPAR()
        {
            TipoPar = !TipoPar;
            if (!TipoPar)
                TipoElem = false;
        }

        public void VisualizzTipoELEM()
        {
            TipoElem = !TipoElem;
        }

        /// <summary>
        /// Returns the given document as is. setXmlDoc passes EKB documents through it after
        /// loading.
        /// </summary>
        private XmlDocument EKBFlatToNested(XmlDocument flatEKB)
        {
            XmlDocument ekbNested = new XmlDocument();
            ekbNested.XmlResolver = null;
            return flatEKB;
        }

        /// <summary>
        /// Copies the document into a new XmlDocument that shares its name table and resolves no
        /// external resources. The source document is not touched.
        /// </summary>
        private XmlDocument EKBNestedToFlat(XmlDocument nestedEKB)
        {
            var flatWrapperEKB = new XmlDocument(nestedEKB.NameTable) {XmlResolver = null};
            flatWrapperEKB.LoadXml(nestedEKB.OuterXml);
            return flatWrapperEKB;
        }

        /// <summary>
        /// Deserializes the current Document into an EKB_piatto in the document namespace. If the
        /// result is null or an exception occurs, it logs the error and falls back to EKBObj.
        /// </summary>
        EKB_piatto GetEKBFromXmlDocument()
        {
            EKB_piatto ekb;

            try
            {
                var obj = ZALRANEX.Utils.DeserializeObject(Document.OuterXml, typeof(EKB_piatto),
                    "http://new.webservice.namespace");
                if (obj != null)
                    ekb = obj as EKB_piatto;
                else
                    ekb = EKBObj;
            }
            catch (Exception ex)
            {
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                ekb = EKBObj;
            }
            return ekb;
        }


        /// <summary>
        /// Same as GetEKBFromXmlDocument, except it first passes the document through
        /// EKBNestedToFlat. The overload below takes any document, and this one passes Document.
        /// </summary>
        protected EKB_piatto GetEKBFlateFromXmlDocument()
        {
            return GetEKBFlateFromXmlDocument(Document);
        }

        protected EKB_piatto GetEKBFlateFromXmlDocument(XmlDocument xmlDoc)
        {
            EKB_piatto ekb;

            try
            {
                var obj = ZALRANEX.Utils.DeserializeObject(EKBNestedToFlat(xmlDoc).OuterXml, typeof(EKB_piatto),
                    "http://new.webservice.namespace");
                if (obj != null)
                    ekb = obj as EKB_piatto;
                else
                    ekb = EKBObj;
            }
            catch (Exception ex)
            {
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                ekb = EKBObj;
            }
            return ekb;
        }

        /// <summary>
        /// Registers the ns and xml prefixes that the XPath queries in this class depend on. It
        /// then serializes the artifact as an EKB_piatto or, for any other artifact, as a
        /// riferimento_oi, and makes the result the current Document.
        /// </summary>
        protected void setXmlDoc()
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            NSMan.AddNamespace("ns", "http://new.webservice.namespace");
            NSMan.AddNamespace("xml", "http://www.w3.org/XML/1998/namespace");

            if (_artifact is EKB_piatto)
            {
                xmlDoc.LoadXml(ZALRANEX.Utils.xmlObjectToString(typeof(EKB_piatto), _artifact, true, "ns",
                    "http://new.webservice.namespace"));
                xmlDoc = EKBFlatToNested(xmlDoc);
            }
            else
            {
                xmlDoc.LoadXml(ZALRANEX.Utils.xmlObjectToString(typeof(riferimento_oi), _artifact, true, "ns",
                    "http://new.webservice.namespace"));
            }

            // Assigning Document raises the "Document" notification that also refreshes Codice.
            Document = xmlDoc;
        }

        protected void AddNew()
        {
            if (IsEKB)
            {
                AddNewEKB();
            }
            else if (IsOI)
            {
                AddNewOI();
            }
        }

        /// <summary>
        /// Opens a new, empty EKB or OI document by sending a new user control on the
        /// "Add.Document" mediator channel.
        /// </summary>
        protected void New()
        {
            if (IsEKB)
            {
                IPluginDocument ekb = new ZALVETIX.Author.UserControl.EKB((string)null);
                Mediator.NotifyColleagues("Add.Document", ekb);
            }
            else if (IsOI)
            {
                IPluginDocument oi = new ZALVETIX.Author.UserControl.OI((string)null);
                Mediator.NotifyColleagues("Add.Document", oi);
            }
        }

        /// <summary>
        /// Takes a backup before refreshing. Only EKB documents are refreshed.
        /// </summary>
        protected void Refresh()
        {
            Backup();
            if (IsEKB)
            {
                IsBusy = true;
                RefreshEKB();
            }
        }

        /// <summary>
        /// Both kinds require edit mode, no validation errors and CanChange. Any artifact that is
        /// neither EKB nor OI cannot be updated.
        /// </summary>
        protected bool CanUpdate()
        {
            if (IsEKB)
            {
                return IsEdit && !HasErrors && CanChange;
            }

            return IsOI && (!HasErrors && IsEdit && CanChange);
        }

        /// <summary>
        /// Backs up before updating, so the earlier state is kept if the update changes the
        /// document.
        /// </summary>
        protected void Update()
        {
            Backup();
            if (IsEKB)
            {
                IsBusy = true;
                UpdateEKB();
            }
            else if (IsOI)
            {
                IsBusy = true;
                UpdateOI();
            }
        }

        /// <summary>
        /// Marks the view model busy only for the duration of the save. Artifacts that are neither
        /// kind are not saved.
        /// </summary>
        protected void SaveFile()
        {
            if (IsEKB)
            {
                IsBusy = true;
                SaveFileEKB();
                IsBusy = false;
            }
            else if (IsOI)
            {
                IsBusy = true;
                SaveFileOI();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Backs up even when the artifact is an OI, although only an EKB is opened from file.
        /// </summary>
        protected void OpenFile()
        {
            Backup();
            if (IsEKB)
            {
                IsBusy = true;
                OpenFileEKB();
                IsBusy = false;
            }
        }


        protected void ToggleShowId()
        {
            IsBusy = true;
            ShowId = !ShowId;
            IsBusy = false;
        }

        protected void ToggleSpellCheck()
        {
            IsBusy = true;
            EnableSpellCheck = !EnableSpellCheck;
            IsBusy = false;
        }

        #endregion Private Method
    }
}
