/*
 * Adds unit-history retrieval and the bindable ICommand properties for editing the XML document to
 * the SharedEkbsOis view model. _showUnitHistory adds a history list of version numbers under
 * CurrentNode, using the count the service returns. Choosing a version, from that list or from a
 * mediator message, starts an asynchronous service request. The returned riferimento_oi then
 * replaces the current one in its parent, but the current riferimenti_ekb child is kept. Each
 * command is built on first get and cached in its backing field; most wrap their work in IsBusy
 * and gate it on IsEdit, CanChange, IsOI and IsNodeReadOnly, and several swap CurrentNode to the
 * target node and restore it before raising PropertyChanged for Document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using MVVm.Core;
using System.Windows.Forms;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using System.Windows.Input;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using System.Windows.Documents;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows;
using ZALVETIX.Schema;
using ZALVETIX.Schema.OI;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using ZALVETIX.Services.Client;
using System.ServiceModel;
using System.Windows.Threading;
using System.Runtime.Serialization.Json;
using System.Reflection.Emit;

namespace ZALVETIX.Author.ViewModel
{
    public partial class SharedEkbsOis : XmlMementoBase
    {
        /// <summary>
        /// Holds the received handler of the request most recently started, so that
        /// historyNotFound, a separate method that cannot see the lambda's local, can detach it as
        /// well; a new request overwrites it.
        /// </summary>
        private Action<riferimento_oi> _pendingHistoryReceived;

        /// <summary>
        /// Runs only when CurrentNode has no history element child; if one already exists, just the
        /// selection index is reset. Otherwise it asks the service synchronously how many versions
        /// the unit has and appends a history element that lists them. Example: a count of 3 gives
        /// an empty version followed by versions 3, 2 and 1; a count of 0 gives only the empty
        /// version.
        /// </summary>
        private void _showUnitHistory()
        {
            IsBusy = true;
            // Compares LocalName, so a history element matches whatever prefix it carries, and
            // only direct element children are counted.
            int nd = (from node in CurrentNode.ChildNodes.OfType<XmlElement>() where node.LocalName == "history" select node).Count();
            if (nd == 0)
            {
                StringBuilder sb = new StringBuilder();
                // Takes the text node of the first id element in document order at or below
                // CurrentNode, resolving the ns prefix through NSMan.
                string uCode = CurrentNode.SelectSingleNode("descendant-or-self::ns:id", NSMan).FirstChild.Value;
                // Blocking call: the method does not return until the service answers with the
                // count.
                int count = _oiClient.GetUnitHistoryCountSync(uCode);
                // Counts down so the newest version comes first in the list.
                for (int x = count; x > 0; x--)
                {
                    sb.AppendFormat("<version xmlns='http://new.webservice.namespace'>{0}</version>", x.ToString());
                }
                // Appended as literal markup through an XPathNavigator; the default namespace
                // declared in the string puts history and every version element in the service
                // namespace, and the leading empty version is the entry selected by default.
                CurrentNode.CreateNavigator().AppendChild(string.Format("<history xmlns='http://new.webservice.namespace'><version/>{0}</history>", sb));
            }
            // Index 0 is the empty version. When it is selected, _getSelectedUnitHistory() reads
            // empty text, gets version 0 and sends no request.
            UnitHistorySelectedIdx = 0;
            IsBusy = false;
        }

        /// <summary>
        /// Acts only on a List&lt;string&gt; of exactly three items: the code to compare with
        /// Codice, the unit code, and the version as text. Only the instance whose Codice equals
        /// the first item goes on. Example: {"A1","U7","4"} received by the instance with Codice
        /// "A1" requests version 4 of unit U7, while any other instance ignores it.
        /// </summary>
        [MediatorMessageSink("ZALVETIX.Author.ViewModel.SharedEkbsOis.RestoreVersion")]
        protected void _getSelectedUnitHistory(object data)
        {
            if (data is List<string>)
            {
                List<string> receivedData = data as List<string>;
                if (receivedData.Count == 3)
                {
                    if (Codice == receivedData[0])
                    {
                        string selectedUnitCode = receivedData[1];
                        int version = 0;
                        // If parsing fails, version stays 0, and the check below then sends no
                        // request.
                        Int32.TryParse(receivedData[2], out version);
                        if (version != 0 && selectedUnitCode != null)
                        {
                            _getSelectedUnitHistory(selectedUnitCode, version);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the asynchronous fetch of one version and prepares the handler that swaps it into
        /// the document. The parent of CurrentNode is captured now because the reply is handled
        /// later, when CurrentNode may point elsewhere.
        /// </summary>
        private void _getSelectedUnitHistory(string unitCode, int version)
        {
            IsBusy = true;
            XmlNode pNode = CurrentNode.ParentNode;

            // Declared first and assigned afterwards, so that the lambda can name itself when it
            // unsubscribes.
            Action<riferimento_oi> historyReceived = null;
            historyReceived = (oi) =>
            {
                // Converts the received object to XML text in the service namespace before the
                // document is touched.
                var sXml = ZALRANEX.Utils.xmlObjectToString(oi, false, "", "http://new.webservice.namespace");
                // Dispatcher.CurrentDispatcher belongs to whichever thread raises the event, so
                // the document edit runs on that thread.
                Dispatcher.CurrentDispatcher.Invoke((Action)(() =>
                {
                    // First() throws if the captured parent no longer has a riferimento_oi child;
                    // if there are several, the first is the one replaced.
                    XmlElement oldOiCNode = (from node in pNode.ChildNodes.OfType<XmlElement>() where node.LocalName == "riferimento_oi" select node).First();
                    _oiClient.UnitHistoryReceived -= historyReceived;
                    _oiClient.UnitHistoryNotFound -= historyNotFound;
                    // When CurrentNode is the document element, its parent is the XmlDocument
                    // itself; otherwise the parent's OwnerDocument is the document used to build
                    // the new node.
                    XmlDocument xd = pNode.GetType() == typeof(XmlDocument) ? (XmlDocument)pNode : pNode.OwnerDocument;
                    var el = XDocument.Parse(sXml).Root;
                    // ReadNode creates the element as a node of xd. XmlNode.ReplaceChild rejects a
                    // node that belongs to a different document, so the node must be built here.
                    XmlElement newOiCNode = xd.ReadNode(el.CreateReader()) as XmlElement;
                    XmlElement oldRif = (from node in oldOiCNode.ChildNodes.OfType<XmlElement>() where node.LocalName == "riferimenti_ekb" select node).First();
                    XmlElement newRif = (from node in newOiCNode.ChildNodes.OfType<XmlElement>() where node.LocalName == "riferimenti_ekb" select node).First();
                    // ReplaceChild takes the new child first: the old riferimenti_ekb moves out of
                    // the old element and takes the place of the fetched one. Everything else
                    // comes from the history version, but the current EKB references survive.
                    newOiCNode.ReplaceChild(oldRif, newRif);
                    // Only after the references are moved is the whole riferimento_oi exchanged in
                    // the parent.
                    pNode.ReplaceChild(newOiCNode, oldOiCNode);
                    // Tells bindings on Document that the tree has changed.
                    OnPropertyChanged("Document");
                }));
                // A second invocation resets the history state after the swap: the list is closed,
                // selection goes back to the empty entry, and the busy flag is cleared.
                Dispatcher.CurrentDispatcher.Invoke((Action)(() =>
                {
                    UnitHistoryOpened = false;
                    UnitHistorySelectedIdx = 0;
                    IsBusy = false;
                }));
            };
            // Both handlers are attached before the call is started, so a reply cannot arrive
            // before anyone is listening. Whichever handler runs detaches both.
            _pendingHistoryReceived = historyReceived;
            _oiClient.UnitHistoryNotFound += historyNotFound;
            _oiClient.UnitHistoryReceived += historyReceived;
            // The reply arrives later through one of the two events attached above.
            _oiClient.GetUnitHistoryAsync(unitCode, version);
        }

        /// <summary>
        /// Reads the version from the text of the selected history element. The empty leading
        /// entry, or any text that is not a number, gives 0 and returns at once. Example: selecting
        /// the element with text "2" requests version 2 of the unit whose id is at or below
        /// CurrentNode.
        /// </summary>
        private void _getSelectedUnitHistory()
        {
            int version;
            // The selected item is cast directly, so it is expected to be one of the version
            // elements from the history list.
            XmlElement xel = (XmlElement)UnitHistorySelectedItem;
            if (!Int32.TryParse(xel.ChildNodes.Count > 0 ? xel.FirstChild.Value : "", out version)) { version = 0; }
            if (version == 0) { return; }
            string selectedUnitCode = CurrentNode.SelectSingleNode("descendant-or-self::ns:id", NSMan).FirstChild.Value;
            _getSelectedUnitHistory(selectedUnitCode, version);
        }

        /// <summary>
        /// Called when the service has no such version. It only detaches both handlers and clears the busy
        /// flag, and leaves the document untouched.
        /// </summary>
        private void historyNotFound(int version)
        {
            // Runs through the dispatcher of the raising thread. It removes the handler stored in
            // _pendingHistoryReceived, which is the one attached by the most recent request.
            Dispatcher.CurrentDispatcher.Invoke((Action)(() =>
            {
                _oiClient.UnitHistoryNotFound -= historyNotFound;
                _oiClient.UnitHistoryReceived -= _pendingHistoryReceived;
                IsBusy = false;
            }));
        }

        /// <summary>
        /// Passes the command parameter on to sendToUnitRefiner. It is enabled whenever CurrentNode
        /// is set and IsNew is false, whatever the value of IsOI.
        /// </summary>
        public ICommand SendToURCommand
        {
            get
            {
                if (_sendToURCommand == null)
                {
                    _sendToURCommand = new RelayCommand(
                        param => sendToUnitRefiner(param),
                        param =>
                        {
                            return (CurrentNode != null && !IsNew) ? (IsOI ? true : true) : false;
                        });
                }
                return _sendToURCommand;
            }
        }

        /// <summary>
        /// Calls the parameterless sendToUnitRefiner and ignores the command parameter; IsNew alone
        /// decides whether it is enabled.
        /// </summary>
        public ICommand SendEKBToURCommand
        {
            get
            {
                if (_sendEKBToURCommand == null)
                {
                    _sendEKBToURCommand = new RelayCommand(
                        param => sendToUnitRefiner(),
                        param =>
                        {
                            return (!IsNew) ? true : false;
                        });
                }
                return _sendEKBToURCommand;
            }
        }

        /// <summary>
        /// Enabled only while CurrentNode is itself a riferimento_oi element, matched by local
        /// name.
        /// </summary>
        public ICommand RefreshOICommand
        {
            get
            {
                if (_refreshOICommand == null)
                {
                    _refreshOICommand = new RelayCommand(
                        param => RefreshOI(),
                        param =>
                        {
                            return (CurrentNode != null && CurrentNode.LocalName.Equals("riferimento_oi"));
                        });
                }
                return _refreshOICommand;
            }
        }

        /// <summary>
        /// The parameter is cast to XmlNode without a check, so CanExecute expects either null or
        /// an XmlNode; only a riferimento_oi node enables it. IsBusy is set before and cleared
        /// after a synchronous call.
        /// </summary>
        public ICommand UpdateOIInSelectorCommand
        {
            get
            {
                if (_UpdateOIInSelectorCommand == null)
                    _UpdateOIInSelectorCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            UpdateOIInSelector(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return param != null ? ((XmlNode)param).LocalName == "riferimento_oi" : false;
                        });
                return _UpdateOIInSelectorCommand;
            }
        }

        /// <summary>
        /// Enabled only in a document that is not an OI and has a non-empty Codice.
        /// </summary>
        public ICommand UpdateAllOIsInSelectorCommand
        {
            get
            {
                if (_UpdateAllOIsInSelectorCommand == null)
                    _UpdateAllOIsInSelectorCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            UpdateAllOIsInSelector();
                            IsBusy = false;
                        },
                        param =>
                        {
                            return !IsOI ? !string.IsNullOrEmpty(Codice) : false;
                        });
                return _UpdateAllOIsInSelectorCommand;
            }
        }

        /// <summary>
        /// Enabled only when all of these hold: edit mode, CanChange, a non-null parameter, a
        /// document that is not an OI, and a riferimento_oi parameter that is not read-only.
        /// ChangeOItoGL, ChangeSpaziale, ChangeFlusso and ChangeMap use the same predicate.
        /// </summary>
        public ICommand ChangeOIIDCommand
        {
            get
            {
                if (_ChangeOIIDCommand == null)
                    _ChangeOIIDCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeOIID(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (IsEdit && CanChange) ? (param != null ? (!IsOI ? (((XmlNode)param).LocalName == "riferimento_oi" && !IsNodeReadOnly(param as XmlElement)) : false) : false) : false;
                        });
                return _ChangeOIIDCommand;
            }
        }

        /// <summary>
        /// Uses the same gate as ChangeOIIDCommand: an editable, changeable riferimento_oi node in
        /// a document that is not an OI.
        /// </summary>
        public ICommand ChangeOItoGLCommand
        {
            get
            {
                if (_ChangeOItoGLCommand == null)
                    _ChangeOItoGLCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeOItoGL(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (IsEdit && CanChange) ? (param != null ? (!IsOI ? (((XmlNode)param).LocalName == "riferimento_oi" && !IsNodeReadOnly(param as XmlElement)) : false) : false) : false;
                        });
                return _ChangeOItoGLCommand;
            }
        }

        /// <summary>
        /// Has no CanExecute, so it is always enabled; any parameter that is not an XmlNode is
        /// ignored without effect.
        /// </summary>
        public ICommand BrowseImgCommand
        {
            get
            {
                if (_BrowseImgCommand == null)
                    _BrowseImgCommand = new RelayCommand(
                        param =>
                        {
                            if (param is XmlNode) { BrowseImg(param as XmlNode); }
                        });
                return _BrowseImgCommand;
            }
        }

        /// <summary>
        /// Always enabled as well; it refreshes the image only for an XmlNode parameter.
        /// </summary>
        public ICommand RefreshImgCommand
        {
            get
            {
                if (_RefreshImgCommand == null)
                    _RefreshImgCommand = new RelayCommand(
                        param =>
                        {
                            if (param is XmlNode) { RefreshImage(param as XmlNode); }
                        });
                return _RefreshImgCommand;
            }
        }


        /// <summary>
        /// Enabled only for a gruppo_logico element that is not read-only, in edit mode with
        /// CanChange set.
        /// </summary>
        public ICommand ChangeOITagCommand
        {
            get
            {
                if (_ChangeOITagCommand == null)
                    _ChangeOITagCommand = new RelayCommand(
                        param =>
                        {
                            // The new tag is asked of the user, starting from the last one given.
                            string tag = NewOITag;
                            // Cancelling the dialog returns before anything changes, so NewOITag
                            // keeps its previous value.
                            if (ZALVETIX.Author.Dialog.DialogHelper.InputBox("Tag", "Tag (categoria)", ref tag, true, false) != DialogResult.OK) { return; }
                            // Stored before the change runs, so ChangeOITag and the next prompt
                            // both see the value just entered.
                            NewOITag = tag;
                            IsBusy = true;
                            ChangeOITag(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (IsEdit && CanChange && param != null) ? ((((XmlNode)param).LocalName == "gruppo_logico" && !IsNodeReadOnly(param as XmlElement))) : false;
                        });
                return _ChangeOITagCommand;
            }
        }

        /// <summary>
        /// Same flow as ChangeOITagCommand, but the value entered becomes NewLang, and the command
        /// is gated on the same gruppo_logico conditions.
        /// </summary>
        public ICommand ChangeLangCommand
        {
            get
            {
                if (_ChangeLangCommand == null)
                    _ChangeLangCommand = new RelayCommand(
                        param =>
                        {
                            string lang = NewLang;
                            // Cancelling leaves NewLang and the document untouched.
                            if (ZALVETIX.Author.Dialog.DialogHelper.InputBox("Language", "Language (xml:lang)", ref lang, true, false) != DialogResult.OK) { return; }
                            NewLang = lang;
                            IsBusy = true;
                            ChangeLang(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (IsEdit && CanChange && param != null) ? ((((XmlNode)param).LocalName == "gruppo_logico" && !IsNodeReadOnly(param as XmlElement))) : false;
                        });
                return _ChangeLangCommand;
            }
        }

        /// <summary>
        /// Ignores the parameter both when it runs and when it checks; edit mode alone enables it.
        /// </summary>
        public ICommand ChangeImmagineCommand
        {
            get
            {
                if (_ChangeImmagineCommand == null)
                    _ChangeImmagineCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeImmagine();
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit;
                        });
                return _ChangeImmagineCommand;
            }
        }

        /// <summary>
        /// Enabled in edit mode unless the parameter, taken as an XmlElement, is read-only. The
        /// box, table, spacer, atypical-block and box-content commands that follow use the same
        /// predicate.
        /// </summary>
        public ICommand ChangeBloccoTestoCommand
        {
            get
            {
                if (_ChangeBloccoTestoCommand == null)
                    _ChangeBloccoTestoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeBloccoTesto(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChangeBloccoTestoCommand;
            }
        }

        /// <summary>
        /// Same edit-mode and not-read-only gate as ChangeBloccoTestoCommand, with the parameter
        /// passed on to ChangeBoxAncorato.
        /// </summary>
        public ICommand ChangeBoxAncoratoCommand
        {
            get
            {
                if (_ChangeBoxAncoratoCommand == null)
                    _ChangeBoxAncoratoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeBoxAncorato(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChangeBoxAncoratoCommand;
            }
        }

        /// <summary>
        /// Same gate, passing the parameter to ChangeTabella.
        /// </summary>
        public ICommand ChangeTabellaCommand
        {
            get
            {
                if (_ChangeTabellaCommand == null)
                    _ChangeTabellaCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeTabella(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChangeTabellaCommand;
            }
        }

        /// <summary>
        /// Same gate, passing the parameter to ChangeSpaziatore.
        /// </summary>
        public ICommand ChangeSpaziatoreCommand
        {
            get
            {
                if (_ChangeSpaziatoreCommand == null)
                    _ChangeSpaziatoreCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeSpaziatore(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChangeSpaziatoreCommand;
            }
        }

        /// <summary>
        /// Shares the riferimento_oi gate of ChangeOIIDCommand.
        /// </summary>
        public ICommand ChangeSpazialeCommand
        {
            get
            {
                if (_ChangeSpazialeCommand == null)
                    _ChangeSpazialeCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeSpaziale(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (IsEdit && CanChange) ? (param != null ? (!IsOI ? (((XmlNode)param).LocalName == "riferimento_oi" && !IsNodeReadOnly(param as XmlElement)) : false) : false) : false;
                        });
                return _ChangeSpazialeCommand;
            }
        }

        /// <summary>
        /// Shares the riferimento_oi gate of ChangeOIIDCommand.
        /// </summary>
        public ICommand ChangeFlussoCommand
        {
            get
            {
                if (_ChangeFlussoCommand == null)
                    _ChangeFlussoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeFlusso(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (IsEdit && CanChange) ? (param != null ? (!IsOI ? (((XmlNode)param).LocalName == "riferimento_oi" && !IsNodeReadOnly(param as XmlElement)) : false) : false) : false;
                        });
                return _ChangeFlussoCommand;
            }
        }

        /// <summary>
        /// Shares the riferimento_oi gate of ChangeOIIDCommand.
        /// </summary>
        public ICommand ChangeMapCommand
        {
            get
            {
                if (_ChangeMapCommand == null)
                    _ChangeMapCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeMap(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (IsEdit && CanChange) ? (param != null ? (!IsOI ? (((XmlNode)param).LocalName == "riferimento_oi" && !IsNodeReadOnly(param as XmlElement)) : false) : false) : false;
                        });
                return _ChangeMapCommand;
            }
        }
        /// <summary>
        /// Edit mode and a parameter that is not read-only enable it.
        /// </summary>
        public ICommand ChangeAtipicoCommand
        {
            get
            {
                if (_ChangeAtipicoCommand == null)
                    _ChangeAtipicoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeAtipico(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChangeAtipicoCommand;
            }
        }

        /// <summary>
        /// Adds text content to an anchored box; it is gated on edit mode and on the parameter not
        /// being read-only.
        /// </summary>
        public ICommand AddBoxAncoratoContenutoTestoCommand
        {
            get
            {
                if (_AddBoxAncoratoContenutoTestoCommand == null)
                    _AddBoxAncoratoContenutoTestoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            AddBoxAncoratoContenutoTesto(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _AddBoxAncoratoContenutoTestoCommand;
            }
        }

        /// <summary>
        /// Adds image content to an anchored box, with the same gate as the text variant.
        /// </summary>
        public ICommand AddBoxAncoratoContenutoImgCommand
        {
            get
            {
                if (_AddBoxAncoratoContenutoImgCommand == null)
                    _AddBoxAncoratoContenutoImgCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            AddBoxAncoratoContenutoImg(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _AddBoxAncoratoContenutoImgCommand;
            }
        }

        /// <summary>
        /// Has no CanExecute. When the parameter is an XmlElement without meaning_description, an
        /// empty attribute created by Document is appended, so the value has an attribute to be
        /// written into. An existing attribute is left as it is.
        /// </summary>
        public ICommand MeaningDescriptionFocus
        {
            get
            {
                if (_meaningDescriptionFocus == null)
                    _meaningDescriptionFocus = new RelayCommand(
                        param =>
                        {
                            if (param is XmlElement)
                            {
                                XmlElement current = param as XmlElement;
                                if (!current.HasAttribute("meaning_description"))
                                {
                                    current.Attributes.Append(Document.CreateAttribute("meaning_description"));
                                }
                            }
                        });
                return _meaningDescriptionFocus;
            }
        }

        /// <summary>
        /// Walks two levels below CurrentNode. For each grandchild whose name contains flusso or
        /// spaziale, it checks whether any of that node's children has a name containing map. If
        /// none does, an empty map element is inserted as the first child. Example: a spaziale
        /// grandchild that has only a descrizione child gets map placed before descrizione. The
        /// loops run up to Count inclusive, and Item returns null for that last index, which the
        /// null checks skip.
        /// </summary>
        public ICommand MetaDataCommand
        {
            get
            {
                if (_metaDataCommand == null)
                    _metaDataCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            for (int i = 0; i <= CurrentNode.ChildNodes.Count; i++)
                            {
                                if (CurrentNode.ChildNodes.Item(i) != null)
                                {
                                    XmlNode oi = CurrentNode.ChildNodes.Item(i);
                                    for (int j = 0; j <= oi.ChildNodes.Count; j++)
                                    {
                                        if (oi.ChildNodes.Item(j) != null)
                                        {
                                            XmlNode oi1 = oi.ChildNodes.Item(j);
                                            // Name includes any prefix and Contains matches
                                            // substrings, so for example ns:flusso also matches.
                                            if (oi1.Name.Contains("flusso") || oi1.Name.Contains("spaziale"))
                                            {
                                                bool haMap = false;
                                                for (int k = 0; k <= oi1.ChildNodes.Count; k++)
                                                {
                                                    if (oi1.ChildNodes.Item(k) != null)
                                                    {
                                                        if (oi1.ChildNodes.Item(k).Name.Contains("map"))
                                                        {
                                                            haMap = true;
                                                        }
                                                    }
                                                }

                                                if (!haMap)
                                                {
                                                    // Created through Document with the ns prefix in the
                                                    // service namespace, so it belongs to the same
                                                    // document as oi1.
                                                    XmlNode map = Document.CreateElement("ns", "map", "http://new.webservice.namespace");
                                                    // If oi1 has no children, FirstChild is null and
                                                    // InsertBefore appends map at the end.
                                                    oi1.InsertBefore(map, oi1.FirstChild);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            IsBusy = false;
                        },
                        param =>
                        {
                            return true;
                        });
                return _metaDataCommand;
            }
        }

        /// <summary>
        /// Passes the parameter to ChaBoxAncoratoContenuto, gated on edit mode and the parameter
        /// not being read-only.
        /// </summary>
        public ICommand ChaBoxAncoratoContenutoCommand
        {
            get
            {
                if (_ChaBoxAncoratoContenutoCommand == null)
                    _ChaBoxAncoratoContenutoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChaBoxAncoratoContenuto(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChaBoxAncoratoContenutoCommand;
            }
        }

        /// <summary>
        /// Its CanExecute checks the parameter, but ChaBoxAncoratoImg is called without one.
        /// </summary>
        public ICommand ChaBoxAncoratoImgCommand
        {
            get
            {
                if (_ChaBoxAncoratoImgCommand == null)
                    _ChaBoxAncoratoImgCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChaBoxAncoratoImg();
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChaBoxAncoratoImgCommand;
            }
        }

        /// <summary>
        /// Likewise, the parameter is checked in CanExecute and not passed to ChaBoxAncoratoTesto.
        /// </summary>
        public ICommand ChaBoxAncoratoTestoCommand
        {
            get
            {
                if (_ChaBoxAncoratoTestoCommand == null)
                    _ChaBoxAncoratoTestoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChaBoxAncoratoTesto();
                            IsBusy = false;
                        },
                        param =>
                        {
                            return IsEdit ? !IsNodeReadOnly(param as XmlElement) : false;
                        });
                return _ChaBoxAncoratoTestoCommand;
            }
        }

        /// <summary>
        /// A null parameter falls back to CurrentNode both when it runs and when it checks. The
        /// read-only test is made on the parent of the element, not the element itself. The
        /// parameter must be an XmlElement for the command to be enabled.
        /// </summary>
        public ICommand AddBeforeItemCommand
        {
            get
            {
                if (_AddBeforeItemCommand == null)
                    _AddBeforeItemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            if (param == null) { param = CurrentNode; }
                            AddBeforeItem(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null) { param = CurrentNode; }
                            return param != null ? ((param) is XmlElement) ? (IsEdit ? !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement) : false) : false : false;
                        });
                return _AddBeforeItemCommand;
            }
        }

        /// <summary>
        /// Same fallback and parent-based read-only test as AddBeforeItemCommand.
        /// </summary>
        public ICommand AddAfterItemCommand
        {
            get
            {
                if (_AddAfterItemCommand == null)
                    _AddAfterItemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            if (param == null) { param = CurrentNode; }
                            AddAfterItem(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null) { param = CurrentNode; }
                            return param != null ? ((param) is XmlElement) ? (IsEdit ? !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement) : false) : false : false;
                        });
                return _AddAfterItemCommand;
            }
        }

        /// <summary>
        /// The parameter is an object array: the selected key text, a bool telling whether it is a
        /// facet, and the target element. With facet true the key becomes "faccette-" plus the
        /// selection. With false, the first nine characters, the length of "faccette-", are cut
        /// off. Example: "faccette-colore" gives "colore". CanExecute only checks that the
        /// parameter is not null.
        /// </summary>
        public ICommand FacetsCommand
        {
            get
            {
                if (_facetsCommand == null)
                    _facetsCommand = new RelayCommand(
                        param =>
                        {
                            object[] paramObj = (object[])param;
                            string selected = (string)paramObj[0];
                            bool facet = (bool)paramObj[1];
                            XmlElement cNode = (XmlElement)paramObj[2];

                            IsBusy = true;
                            // CurrentNode is swapped to the target only while the key is set, then
                            // restored to the previous node taken here.
                            XmlElement currNode = CurrentNode;
                            CurrentNode = cNode;
                            if (facet)
                            {
                                CurrentNode.SetAttribute("key", "faccette-" + selected);
                            }
                            else
                            {
                                // Substring(9) throws if the selected text is shorter than nine
                                // characters.
                                CurrentNode.SetAttribute("key", selected.Substring(9));
                            }
                            CurrentNode = currNode;
                            OnPropertyChanged("Document");
                            IsBusy = false;
                        },
                        param =>
                        {
                            return (param != null ? true : false);
                        });
                return _facetsCommand;
            }
        }

        /// <summary>
        /// Appends an empty value element in the service namespace to the parameter element.
        /// CurrentNode is swapped to that element and restored afterwards; a null parameter
        /// disables the command.
        /// </summary>
        public ICommand AddNewValueCommand
        {
            get
            {
                if (_AddNewValueCommand == null)
                    _AddNewValueCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            XmlNode newOptionNode = Document.CreateElement("ns", "value", "http://new.webservice.namespace");
                            newOptionNode.InnerText = "";
                            XmlElement currNode = CurrentNode;
                            CurrentNode = param as XmlElement;

                            CurrentNode.AppendChild(newOptionNode);
                            CurrentNode = currNode;
                            OnPropertyChanged("Document");
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null) { return false; }
                            return true;
                        });
                return _AddNewValueCommand;
            }
        }

        /// <summary>
        /// The parameter is {text, element}. Running it sets the element's text. CanExecute refuses
        /// blank text, and also text equal to that of any child of the element's parent, the
        /// element itself included. Example: with siblings "a" and "b", entering "b" is disabled
        /// and "c" is enabled.
        /// </summary>
        public ICommand SetNewValueCommand
        {
            get
            {
                if (_SetNewValueCommand == null)
                    _SetNewValueCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            object[] parObj = (object[])param;
                            (parObj[1] as XmlElement).InnerText = parObj[0] as string;
                            OnPropertyChanged("Document");
                            IsBusy = false;
                        },
                        param =>
                        {
                            object[] paramObj = (object[])param;
                            XmlNodeList items = (paramObj[1] as XmlElement).ParentNode.ChildNodes;
                            string text = (string)paramObj[0];
                            if (items.Cast<XmlNode>().Where(v => v.InnerText == text).Count() > 0) { return false; }
                            return (!String.IsNullOrWhiteSpace(text));
                        });
                return _SetNewValueCommand;
            }
        }

        /// <summary>
        /// The parameter is {key, facet flag, container}, and a null flag counts as false. The new
        /// item's key is the given key, with "faccette-" in front when the flag is set. Example:
        /// key "colore" with the flag set gives "faccette-colore".
        /// </summary>
        public ICommand AddNewItemCommand
        {
            get
            {
                if (_AddNewItemCommand == null)
                    _AddNewItemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            object[] paramObj = (object[])param;
                            // Cast to bool? so that a null flag becomes false instead of throwing
                            // when unboxed.
                            bool facet = (bool?)paramObj[1] ?? false;
                            XmlElement currNode = CurrentNode;
                            CurrentNode = paramObj[2] as XmlElement;
                            XmlNode newOptionNode = Document.CreateElement("ns", "item", "http://new.webservice.namespace");
                            ((XmlElement)newOptionNode).SetAttribute("key", String.Format("{0}{1}", facet ? "faccette-" : "", (string)paramObj[0]));
                            CurrentNode.AppendChild(newOptionNode);
                            CurrentNode = currNode;
                            OnPropertyChanged("Document");
                            IsBusy = false;
                        },
                        param =>
                        {
                            // Rejects the item if any child of the container already has the same
                            // key attribute. The blank check is made on the prefixed text, so with
                            // the flag set an empty key gives "faccette-", which passes.
                            if (param == null) { return false; }
                            object[] paramObj = (object[])param;
                            bool facet = (bool?)paramObj[1] ?? false;
                            XmlNodeList items = (paramObj[2] as XmlElement).ChildNodes;
                            string text = String.Format("{0}{1}", facet ? "faccette-" : "", (string)paramObj[0]);
                            foreach (XmlNode item in items)
                            {
                                if (((XmlElement)item).GetAttribute("key") == text) { return false; }
                            }
                            return (!String.IsNullOrWhiteSpace(text));
                        });
                return _AddNewItemCommand;
            }
        }

        /// <summary>
        /// A null parameter falls back to CurrentNode. Unlike the add and move commands, the
        /// read-only test is made on the element itself.
        /// </summary>
        public ICommand DelItemCommand
        {
            get
            {
                if (_DelItemCommand == null)
                    _DelItemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            if (param == null) { param = CurrentNode; }
                            DelItem(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null) { param = CurrentNode; }
                            return param != null ? ((param) is XmlElement) ? (IsEdit ? !IsNodeReadOnly(param as XmlElement) : false) : false : false;
                        });
                return _DelItemCommand;
            }
        }

        /// <summary>
        /// Runs DelItem with the parameter as given, while CanExecute substitutes CurrentNode for
        /// null and tests the parent for read-only.
        /// </summary>
        public ICommand DelXPathValueCommand
        {
            get
            {
                if (_DelXPathValueCommand == null)
                    _DelXPathValueCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            DelItem(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null) { param = CurrentNode; }
                            return param != null ? ((param) is XmlElement) ? (IsEdit ? !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement) : false) : false : false;
                        });
                return _DelXPathValueCommand;
            }
        }

        /// <summary>
        /// Falls back to CurrentNode for a null parameter and is enabled only in edit mode for an
        /// XmlElement whose parent is not read-only.
        /// </summary>
        public ICommand MoveUpItemCommand
        {
            get
            {
                if (_MoveUpItemCommand == null)
                    _MoveUpItemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            if (param == null) { param = CurrentNode; }
                            MoveUpItem(param);
                            IsBusy = false;
                        },
                        param =>
                        {
                            if (param == null) { param = CurrentNode; }
                            return param != null ? ((param) is XmlElement) ? (IsEdit ? !IsNodeReadOnly(((XmlElement)param).ParentNode as XmlElement) : false) : false : false;
                        });
                return _MoveUpItemCommand;
            }
        }

    }
}
