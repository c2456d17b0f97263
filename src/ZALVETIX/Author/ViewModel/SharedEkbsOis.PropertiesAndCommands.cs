/*
 * Exposes the bindable state and commands of the EKB and OI editor view model: edit-mode flags
 * derived from OIMode, selection state, save feedback, and lazily created RelayCommands that the
 * view binds to. Most setters raise OnPropertyChanged, while computed flags such as IsEdit and the
 * CanPaste group are read fresh on each access and raise nothing. Commands usually wrap an
 * operation such as Update, Refresh or SaveOI between IsBusy = true and IsBusy = false. Their
 * can-execute predicates combine IsEdit or CanChange with IsNodeReadOnly on the target node. The
 * commands that rewrite the XML Document in place first record a Memento in History, so Undo and
 * Redo can restore the earlier state.
 */
using ZALRANEX.Plugin.DI;
using MVVm.Core;
using MvvmDialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using ZALVETIX.Services.Client;
using ZALVETIX.Author.Dialog;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using Artifacts = ZALVETIX.Author.Plugin.Artifacts;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using System.Windows.Controls;
using System.Windows;
namespace ZALVETIX.Author.ViewModel
{
    /// <summary>
    /// ViewModel that supports editors for the EKBs and the OIs 
    /// </summary>
    public partial class SharedEkbsOis: XmlMementoBase
    {
        #region Public Properties
    
        /// <summary>
        /// Raises a change notification on every set, even when the value does not change.
        /// </summary>
        public bool IsReloadingOI
        {
            get { return _isReloadingOI; }
            set { _isReloadingOI = value; OnPropertyChanged("IsReloadingOI"); }
        }
       
        /// <summary>
        /// True for every OIMode except IsReadonly, so canvas mode also counts as editable.
        /// Computed on each read with no notification of its own.
        /// </summary>
        public bool IsEdit
        {
            get
            {
                bool retval = false;
                if (!(OIMode.Equals(SharedEkbsOis.OIModeType.IsReadonly)))
                {
                    retval = true;
                }
                return retval;
            }
        }


        /// <summary>
        /// Exact complement of IsEdit, true only in IsReadonly mode.
        /// </summary>
        public bool IsNotEdit
        {
            get
            {
                bool retval = false;
                if (OIMode.Equals(SharedEkbsOis.OIModeType.IsReadonly))
                {
                    retval = true;
                }
                return retval;
            }
        }
        /// <summary>
        /// True only in IsCanvas mode; IsEdit is true as well in that case.
        /// </summary>
        public bool IsCanvasMode
        {
            get
            {
                bool retval = false;
                if (OIMode.Equals(SharedEkbsOis.OIModeType.IsCanvas))
                {
                    retval = true;
                }
                return retval;
            }
        }

        /// <summary>
        /// Read lazily from the "language" entry of Settings.ServerConfig. The notification fires
        /// from inside the getter the first time a value is found.
        /// </summary>
        public string ServerLang
        {
            get
            {
                if (_serverLang == null)
                {
                    // When no value is obtained the field stays null, so the lookup repeats on
                    // every later read until a value appears or the setter assigns one.
                    Settings.ServerConfig.TryGetValue("language", out _serverLang);
                    if (_serverLang!=null)
                        OnPropertyChanged("ServerLang");
                }
                return _serverLang;
            }
            set
            {
                _serverLang = value;
                OnPropertyChanged("ServerLang");
            }
        }

        /// <summary>
        /// Recomputed from CurrentNode on every read through IsNodeDifferentLang; it raises no
        /// notification when CurrentNode changes.
        /// </summary>
        public bool IsCurrentNodeInDifferentLang
        {
            get { return IsNodeDifferentLang(CurrentNode); }
        }


        public XmlNode TranslatedOI
        {
            get { return _translatedOI; }
            set { _translatedOI = value; OnPropertyChanged("TranslatedOI"); }
        }

        public string TranslatedText
        {
            get { return _translatedText; }
            set { _translatedText = value; OnPropertyChanged("TranslatedText"); }
        }


        /// <summary>
        /// Selected node of the edited document. Assigning the node that is already selected (same
        /// reference) does nothing, so it neither notifies nor moves editor focus.
        /// </summary>
        public override XmlElement CurrentNode
        {
            get { return _currentNode; }
            set
            {
                if (_currentNode != value)
                {
                    _currentNode = value;
                    OnPropertyChanged("CurrentNode");
                    

                    // The node is treated as read-only when the view model is not editing or when
                    // IsNodeReadOnly reports the node itself as read-only. In IsReadonly mode the
                    // flag is true for any node.
                    bool isCurrentNodeReadOnly = (!IsEdit) || (IsNodeReadOnly(_currentNode));
                    //Notify the editor to move the focus to the current node
                    Mediator.NotifyColleagues("ZALVETIX.Author.ViewModel.CurrentNode.Changed", new object[] { _currentNode, isCurrentNodeReadOnly  });
                }
            }
        }
      

        /// <summary>
        /// Notifies on every set, including when the same node is assigned again.
        /// </summary>
        public XmlNode CurrentOI
        {
            get { return _currentOI; }
            set
            {
                _currentOI = value;
                OnPropertyChanged("CurrentOI");
            }
        }

        /// <summary>
        /// Compares by string value. When the field is null, any assignment is accepted and
        /// notified.
        /// </summary>
        public string CurrentTabellaID
        {
            get { return _currentTabellaID; }
            set
            {
                if (_currentTabellaID == null || !_currentTabellaID.Equals(value))
                {
                    _currentTabellaID = value;
                    // A different table ID re-enables export by writing the field directly, so no
                    // change notification is raised for CanExportTabella.
                    _canExportTabella = true;
                    OnPropertyChanged("CurrentTabellaID");
                }
            }
        }

        /// <summary>
        /// Plain flag with no notification; ExportTabellaCommand and ExportTabellaLocalCommand read
        /// it in their can-execute predicates.
        /// </summary>
        public bool CanExportTabella
        {
            get { return _canExportTabella; }
            set { _canExportTabella = value; }
        }

        /// <summary>
        /// Plain flag with no notification; ImportTabellaCommand reads it together with the
        /// read-only state of the target node.
        /// </summary>
        public bool CanImportTabella
        {
            get { return _canImportTabella; }
            set { _canImportTabella = value; }
        }

        /// <summary>
        /// Same value as IsEdit; many predicates below check both.
        /// </summary>
        public bool CanChange
        {
            get
            {
                return IsEdit;
            }
        }

   

        /// <summary>
        /// Notifying flag that gates RefreshCommand together with IsEdit.
        /// </summary>
        public bool CanRefresh
        {
            get { return _canRefresh; }
            set { _canRefresh = value; OnPropertyChanged("CanRefresh"); }
        }

        /// <summary>
        /// The private setter means only this class can change the flag; the view only reads it.
        /// </summary>
        public bool InfoOi
        {
            get { return _infoOi; }
            private set
            {
                _infoOi = value;
                OnPropertyChanged("InfoOi");
            }
        }

        /// <summary>
        /// Private setter, raises a notification on each set; ShowIdCommand calls ToggleShowId.
        /// </summary>
        public bool ShowId
        {
            get { return _showId; }
            private set
            {
                _showId = value;
                OnPropertyChanged("ShowId");
            }
        }
        /// <summary>
        /// Private setter; EnableSpellCheckCommand calls ToggleSpellCheck and is only enabled while
        /// editing.
        /// </summary>
        public bool EnableSpellCheck
        {
            get { return _enableSpellCheck; }
            private set
            {
                _enableSpellCheck = value;
                OnPropertyChanged("EnableSpellCheck");
            }
        }

        /// <summary>
        /// Private setter; while false it disables VisualizzTipoElemCommand through that command's
        /// predicate.
        /// </summary>
        public bool TipoPar
        {
            get { return _tipoPar; }
            private set
            {
                _tipoPar = value;
                OnPropertyChanged("TipoPar");
            }
        }

        /// <summary>
        /// Private setter, raises a notification on each set.
        /// </summary>
        public bool TipoElem
        {
            get { return _tipoElem; }
            private set
            {
                _tipoElem = value;
                OnPropertyChanged("TipoElem");
            }
        }
      
      

      
        /// <summary>
        /// Requires edit mode and a current node whose local name is gruppo_logico. The namespace
        /// prefix is not checked.
        /// </summary>
        public bool CanDeleteGL
        {
            get
            {
                bool retval = false;
                if (CanChange && CurrentNode != null && CurrentNode.LocalName.Equals("gruppo_logico"))
                {
                    retval = true;
                }
                return retval;
            }
        }

        /// <summary>
        /// The GL clipboard lives on Artifacts.XML.Manager, not on this instance. A null or empty
        /// clipboard gives false, as does read-only mode.
        /// </summary>
        public bool CanPasteGL
        {
            get
            {
                bool retval = false;
                if (CanChange && Artifacts.XML.Manager.GLClipboard != null && Artifacts.XML.Manager.GLClipboard.Count > 0)
                {
                    retval = true;
                }
                return retval;
            }
        }

        /// <summary>
        /// Same rule as CanPasteGL, applied to the OI clipboard on Artifacts.XML.Manager.
        /// </summary>
        public bool CanPasteOI
        {
            get
            {
                bool retval = false;
                if (CanChange && Artifacts.XML.Manager.OIClipboard != null && Artifacts.XML.Manager.OIClipboard.Count > 0)
                {
                    retval = true;
                }
                return retval;
            }
        }

        /// <summary>
        /// Private computed flag. Finds the nearest gruppo_logico that is the current node or one
        /// of its ancestors. It is true only when that group sits directly inside a campo_GL
        /// element and has a preceding sibling node of any kind.
        /// </summary>
        private bool _canMoveGLUp
        {
            get
            {
                bool retval = false;

                if ((CurrentNode != null) && (CurrentNode.NodeType == XmlNodeType.Element))
                {
                    var gl = CurrentNode.SelectSingleNode("ancestor-or-self::ns:gruppo_logico", NSMan) as XmlElement;
                    if (gl != null && (gl.SelectSingleNode("parent::node()", NSMan) as XmlElement).LocalName.Equals("campo_GL")
                        && (gl.PreviousSibling != null))
                    {
                        retval = true;
                    }
                }

                return retval;
            }
        }
        /// <summary>
        /// Mirror of _canMoveGLUp: the same enclosing-group lookup, but it requires a following
        /// sibling node inside the campo_GL.
        /// </summary>
        private bool _canMoveGLDown
        {
            get
            {
                bool retval = false;

                if ((CurrentNode != null) && (CurrentNode.NodeType == XmlNodeType.Element))
                {
                    var gl = CurrentNode.SelectSingleNode("ancestor-or-self::ns:gruppo_logico", NSMan) as XmlElement;
                    if (gl != null && (gl.SelectSingleNode("parent::node()", NSMan) as XmlElement).LocalName.Equals("campo_GL")
                        && (gl.NextSibling!=null))
                    {
                        retval = true;
                    }
                }

                return retval;
            }
        }

        

        /// <summary>
        /// False when the text-block clipboard on Artifacts.XML.Manager is null or empty, or when
        /// editing is off.
        /// </summary>
        public bool CanPasteBloccoTesto
        {
            get
            {
                bool retval = false;
                if (CanChange && Artifacts.XML.Manager.BloccoTestoClipboard != null && Artifacts.XML.Manager.BloccoTestoClipboard.Count > 0)
                {
                    retval = true;
                }
                return retval;
            }
        }

        /// <summary>
        /// Same clipboard rule as the other paste flags, applied to the paragraph clipboard.
        /// </summary>
        public bool CanPasteParagrafo
        {
            get
            {
                bool retval = false;
                if (CanChange && Artifacts.XML.Manager.ParagrafoClipboard != null && Artifacts.XML.Manager.ParagrafoClipboard.Count > 0)
                {
                    retval = true;
                }
                return retval;
            }
        }

        /// <summary>
        /// Same clipboard rule, applied to the anchored-box clipboard.
        /// </summary>
        public bool CanPasteBoxAncorato
        {
            get
            {
                bool retval = false;
                if (CanChange && Artifacts.XML.Manager.BoxAncoratoClipboard != null && Artifacts.XML.Manager.BoxAncoratoClipboard.Count > 0)
                {
                    retval = true;
                }
                return retval;
            }
        }

       

        /// <summary>
        /// Status text for EKB saves. After notifying, a non-empty message without the substring
        /// "non" is cleared automatically. Messages containing it, such as the failure text set by
        /// ActiveSavings, stay until replaced.
        /// </summary>
        public string ResponseUpdateEKB
        {
            get { return _responseUpdateEKB; }
            set
            {
                _responseUpdateEKB = value;
                OnPropertyChanged("ResponseUpdateEKB");
                if (!String.IsNullOrEmpty(_responseUpdateEKB))
                {
                    if (!_responseUpdateEKB.Contains("non"))
                    {
                        // Countdown in one-second ticks. From 10 the tenth tick reaches 0, so the
                        // message clears after about ten seconds.
                        int ctime = 10;
                        // A DispatcherTimer raises Tick on the dispatcher thread, so the property
                        // is reset on the UI thread. Each qualifying set starts its own timer, and
                        // these timers do not cancel each other.
                        DispatcherTimer timer = new DispatcherTimer();
                        timer.Interval = TimeSpan.FromMilliseconds(1000);
                        timer.Tick += (b, c) =>
                        {
                            ctime--;
                            if (ctime == 0)
                            {
                                // Re-enters this setter with an empty string, which notifies the
                                // view and skips the timer branch, so no further timer is started.
                                ResponseUpdateEKB = string.Empty;
                                timer.Stop();
                            }
                        };
                        timer.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Notifying wrapper over the currentTime field.
        /// </summary>
        public double CurrentTime
        {
            get { return currentTime; }
            set { currentTime = value; OnPropertyChanged("CurrentTime"); }
        }
        /// <summary>
        /// Status text for OI saves, with the same auto-clear rule as ResponseUpdateEKB: messages
        /// without "non" are emptied after ten one-second ticks.
        /// </summary>
        public string ResponseUpdateOI
        {
            get { return _responseUpdateOI; }
            set
            {
                _responseUpdateOI = value;
                OnPropertyChanged("ResponseUpdateOI");
                if (!String.IsNullOrEmpty(_responseUpdateOI))
                {
                    if (!_responseUpdateOI.Contains("non"))
                    {
                        // Same ten-tick countdown: the tenth tick brings ctime to 0, which clears
                        // the text and stops the timer.
                        int ctime = 10;
                        DispatcherTimer timer = new DispatcherTimer();
                        timer.Interval = TimeSpan.FromMilliseconds(1000);
                        timer.Tick += (b, c) =>
                        {
                            ctime--;
                            if (ctime == 0)
                            {
                                ResponseUpdateOI = string.Empty;
                                timer.Stop();
                            }
                        };
                        timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Notifying string property with no validation.
        /// </summary>
        public string Percorso
        {
            get { return _percorso; }
            set { _percorso = value; OnPropertyChanged("Percorso"); }
        }

        /// <summary>
        /// Observable collection of OIs that have been successfully saved
        /// </summary>
        public ObservableCollectionWithCurrent<string> SuccessfullySavedOIs
        {
            // Created on first read, with SuccessfullySavedOIs_CollectionChanged attached. A
            // collection assigned through the setter gets no handler attached here. If null is
            // assigned, the next read builds a fresh collection with the handler.
            get
            {
                if (_successfullySavedOIs == null)
                {
                    _successfullySavedOIs = new ObservableCollectionWithCurrent<string>();
                    _successfullySavedOIs.CollectionChanged += SuccessfullySavedOIs_CollectionChanged;
                }
                return _successfullySavedOIs;
            }
            set
            {
                _successfullySavedOIs = value;
                OnPropertyChanged("SuccessfullySavedOIs");
            }
        }

        /// <summary>
        /// Observable collection of OIs that have not been successfully saved
        /// </summary>
        public ObservableCollectionWithCurrent<string> UnsuccessfullySavedOIs
        {
            // Same lazy pattern as SuccessfullySavedOIs, attaching
            // UnsuccessfullySavedOIs_CollectionChanged only to the collection it creates.
            get
            {
                if (_unsuccessfullySavedOIs == null)
                {
                    _unsuccessfullySavedOIs = new ObservableCollectionWithCurrent<string>();
                    _unsuccessfullySavedOIs.CollectionChanged += UnsuccessfullySavedOIs_CollectionChanged;
                }
                return _unsuccessfullySavedOIs;
            }
            set
            {
                _unsuccessfullySavedOIs = value;
                OnPropertyChanged("UnsuccessfullySavedOIs");
            }
        }

        /// <summary>
        /// Counter of save operations still running. Only the change to 0 has an effect. For
        /// example, going from 2 to 1 does nothing, while going from 1 to 0 clears IsBusy and posts
        /// the pallet outcome. Setting 0 when it is already 0 does nothing.
        /// </summary>
        private int ActiveSavings
        {
            get { return _activeSavings; }
            set
            {
                if(_activeSavings != value)
                {
                    _activeSavings = value;
                    if(_activeSavings == 0)
                    {
                        IsBusy = false;
                        // The outcome message goes through ResponseUpdateEKB. The success text
                        // clears itself after about ten seconds, while the failure text contains
                        // "non" and stays.
                        if(successOnSaving)
                            ResponseUpdateEKB = "Il Pallet è stato salvato correttamente";
                        else
                            ResponseUpdateEKB = "Il Pallet non è stato salvato correttamente";
                    }
                }
            }
        }


        public string SourceText
        {
            get { return _sourceText; }
            set { _sourceText = value; OnPropertyChanged("SourceText"); }
        }

        /// <summary>
        /// Created empty on first read. Each entry maps a string key to a collection of strings,
        /// and _openRiferimentiEKBDialog passes the whole collection through the mediator.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, ObservableCollection<string>>> RiferimentiEkb
        {
            get
            {
                if (_riferimentiEkb == null)
                { _riferimentiEkb = new ObservableCollection<KeyValuePair<string, ObservableCollection<string>>>(); }
                return _riferimentiEkb;
            }
            private set
            {
                _riferimentiEkb = value;
                OnPropertyChanged("RiferimentiEkb");
            }
        }

        /// <summary>
        /// Private setter that raises a notification on each set, even if the value is unchanged.
        /// </summary>
        public bool RefreshImageFlag
        {
            get
            {
                return _refreshImageFlag;
            }
            private set
            {
                _refreshImageFlag = value;
                OnPropertyChanged("RefreshImageFlag");
            }
        }

        #region Comandi

        /// <summary>
        /// Resolves a UnitHistoryVM from the container. It then broadcasts mediatorKey with
        /// mediatorData before showing the dialog. The result is the dialog's nullable outcome:
        /// true, false or null.
        /// </summary>
        private bool? _openHistoryDialog(string mediatorKey, object mediatorData)
        {
            var _viewModel = EntryPoint.Instance.Container.GetInstance<UnitHistoryVM>();
            Mediator.NotifyColleagues(mediatorKey, mediatorData);
            // The Func is built and invoked immediately, so the dialog opens synchronously within
            // this call.
            Func<UnitHistoryVM, bool?> action = viewModel =>
                dialogService.ShowCustomDialog<UnitHistoryCustomDialog>(this, viewModel);
            return action.Invoke(_viewModel);
        }

        /// <summary>
        /// Sets the reference ID on a fresh RiferimentiEKBVM and publishes RiferimentiEkb on the
        /// RiferimentiEkbReceived key. It then shows the dialog and returns its nullable result.
        /// </summary>
        private bool? _openRiferimentiEKBDialog(string id)
        {
            var _viewModel = EntryPoint.Instance.Container.GetInstance<RiferimentiEKBVM>();
            _viewModel.Id = id;
            Mediator.NotifyColleagues("ZALVETIX.Author.ViewModel.SharedEkbsOis.RiferimentiEkbReceived", RiferimentiEkb);
            Func<RiferimentiEKBVM, bool?> action = viewModel =>
                dialogService.ShowCustomDialog<RiferimentiEKBDialog>(this, viewModel);
            return action.Invoke(_viewModel);
        }

        /// <summary>
        /// Shows the pallet-code chooser over palletCodeRoots and returns the dialog result.
        /// </summary>
        private bool? _openDuplicatePalletWithCodeFromServerDialog(ObservableCollection<string> palletCodeRoots, out string selectedPalletCodeRoot)
        {

            var _viewModel = EntryPoint.Instance.Container.GetInstance<DuplicatePalletWithCodeFromServerVM>();
            _viewModel.PalletCodeRootList = palletCodeRoots;
            Func<DuplicatePalletWithCodeFromServerVM, bool?> action = viewModel =>
                dialogService.ShowCustomDialog<DuplicatePalletWithCodeFromServerDialog>(this, viewModel);
            var  retVal = action.Invoke(_viewModel);
            // The out value is set only when the dialog returned true and a code root was chosen.
            // Otherwise it is null, so callers must check it even after a true result.
            selectedPalletCodeRoot = retVal == true && _viewModel.SelectedPalletCodeRoot != null ?
                _viewModel.SelectedPalletCodeRoot : null;
            return retVal;
        }



        /// <summary>
        /// Undo Command
        /// </summary>
        public RelayCommand UndoCommand
        {
            // Enabled only while editing and while History reports an undo step.
            get
            {
                if (_undoCommand == null)
                {
                    _undoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            // Tree positions are captured before History.Undo runs and reapplied
                            // against Document afterwards. The capture must come first so it
                            // reflects the tree as it was before the change.
                            TreeHelper.SetPositions(ItemsControl);
                            History.Undo();
                            TreeViewHelper.ResetTreePositions(ItemsControl, Document, TreeHelper);
                            IsBusy = false;
                        },
                        param => IsEdit && History.CanUndo
                    );
                }
                return _undoCommand;
            }
        }

        /// <summary>
        /// Redo Command
        /// </summary>
        public RelayCommand RedoCommand
        {
            // Mirror of UndoCommand, enabled only when editing and History.CanRedo is true.
            get
            {
                if (_redoCommand == null)
                {
                    _redoCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            // Same capture-then-restore sequence around History.Redo as in
                            // UndoCommand.
                            TreeHelper.SetPositions(ItemsControl);
                            History.Redo();
                            TreeViewHelper.ResetTreePositions(ItemsControl, Document, TreeHelper);
                            IsBusy = false;
                        },
                        param => IsEdit && History.CanRedo
                    );
                }
                return _redoCommand;
            }
        }

        /// <summary>
        /// Save Command
        /// </summary>
        public ICommand SaveCommand
        {
            // Runs Update only when CanUpdate allows it and the document root is not read-only.
            get
            {
                if (_SaveCommand == null)
                {
                    _SaveCommand = new RelayCommand(
                       param => Update(),
                       param => CanUpdate() && !IsNodeReadOnly(Document.DocumentElement)
                   );
                }
                return _SaveCommand;
            }
        }

        /// <summary>
        ///  new Command
        /// </summary>
        public ICommand NewCommand
        {
            // Creates a new document through New and is enabled only in edit mode.
            get
            {
                if (_NewCommand == null)
                {
                    _NewCommand = new RelayCommand(
                       param => New(),
                       param => IsEdit
                   );
                }
                return _NewCommand;
            }
        }

        /// <summary>
        ///  Refresh Command
        /// </summary>
        public ICommand RefreshCommand
        {
            // Requires both edit mode and the CanRefresh flag.
            get
            {
                if (_RefreshCommand == null)
                {
                    _RefreshCommand = new RelayCommand(
                       param => Refresh(),
                       param => IsEdit && CanRefresh
                   );
                }
                return _RefreshCommand;
            }
        }

        /// <summary>
        ///  Save local file Command
        /// </summary>
        public ICommand SaveFileCommand
        {
            // Enabled when CanChange is true, which matches IsEdit.
            get
            {
                if (_SaveFileCommand == null)
                {
                    _SaveFileCommand = new RelayCommand(
                       param => SaveFile(),
                       param => CanChange
                   );
                }
                return _SaveFileCommand;
            }
        }

        /// <summary>
        ///  Open local file Command
        /// </summary>
        public ICommand OpenFileCommand
        {
            // Created without a can-execute predicate, unlike the other file commands.
            get
            {
                if (_OpenFileCommand == null)
                {
                    _OpenFileCommand = new RelayCommand(
                       param => OpenFile());
                }
                return _OpenFileCommand;
            }
        }

        /// <summary>
        /// Duplicate EKB Command
        /// </summary>
        public ICommand DuplicateEKBCommand
        {
            // Passes null to DuplicateEKB. Enabled only with a non-blank OriginalEKBCode and when
            // CanUpdate allows it.
            get
            {
                if (_DuplicateEKBCommand == null)
                {
                    _DuplicateEKBCommand = new RelayCommand(
                        param => DuplicateEKB(null),
                        param => !string.IsNullOrWhiteSpace(OriginalEKBCode) && CanUpdate()
                    );
                }
                return _DuplicateEKBCommand;
            }
        }

        /// <summary>
        /// Controlled Duplicate EKB Command
        /// </summary>
        public ICommand ControlledDuplicateEKBCommand
        {
            // Same enabling rule as DuplicateEKBCommand, but runs ControlledDuplicateEKBOperation
            // instead.
            get
            {
                if (_ControlledDuplicateEKBCommand == null)
                {
                    _ControlledDuplicateEKBCommand = new RelayCommand(
                        param => ControlledDuplicateEKBOperation(),
                        param => !string.IsNullOrWhiteSpace(OriginalEKBCode) && CanUpdate()
                    );
                }
                return _ControlledDuplicateEKBCommand;
            }
        }
        /// <summary>
        /// InfoPallet Command
        /// </summary>
        public ICommand InfoEkbCommand
        {
            // IsBusy is raised around the synchronous InfoEKB call. The command has no can-execute
            // predicate.
            get
            {
                if (_InfoEkbCommand == null)
                {
                    _InfoEkbCommand = new RelayCommand(
                       param =>
                       {
                           IsBusy = true;
                           InfoEKB();
                           IsBusy = false;
                       });
                }
                return _InfoEkbCommand;
            }
        }
        /// <summary>
        /// InfoOI Command
        /// </summary>
        public ICommand InfoOiCommand
        {
            // Always enabled, since its predicate returns true, in read-only mode as well.
            get
            {
                if (_InfoOiCommand == null)
                {
                    _InfoOiCommand = new RelayCommand(
                       param =>
                       {
                           IsBusy = true;
                           InfoOI();
                           IsBusy = false;
                       },
                       param => true);
                }
                return _InfoOiCommand;
            }
        }

        /// <summary>
        /// Switch from Concise to Verbose mode command
        /// </summary>
        public ICommand ShowIdCommand
        {
            // Flips ShowId through ToggleShowId, with no predicate and no IsBusy handling.
            get
            {
                if (_ShowIdCommand == null)
                {
                    _ShowIdCommand = new RelayCommand(
                        param => ToggleShowId());
                }
                return _ShowIdCommand;
            }
        }

        /// <summary>
        /// Enable spell check Command
        /// </summary>
        public ICommand EnableSpellCheckCommand
        {
            // Spell-check toggling is enabled only while IsEdit is true.
            get
            {
                if (_EnableSpellCheckCommand == null)
                {
                    _EnableSpellCheckCommand = new RelayCommand(
                        param => ToggleSpellCheck(),
                        param => IsEdit);
                }
                return _EnableSpellCheckCommand;
            }
        }

        /// <summary>
        /// Change Show Codes Command
        /// </summary>
        public 
            ICommand ShowCodesCommand
        {
            // IsBusy is set around ChangeShowCodes; no predicate is given.
            get
            {
                if (_ShowCodesCommand == null)
                {
                    _ShowCodesCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeShowCodes();
                            IsBusy = false;
                        });
                }
                return _ShowCodesCommand;
            }
        }

        /// <summary>
        /// Switch from read only to edit mode
        /// </summary>
        public ICommand EditCommand
        {
            // Calls ChangeEdit with IsBusy set around it. No predicate is given.
            get
            {
                if (_EditCommand == null)
                {
                    _EditCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeEdit();
                            IsBusy = false;
                        });
                }
                return _EditCommand;
            }
        }

        /// <summary>
        /// Focus Enter Command
        /// </summary>
        public 
            ICommand GotFocusCommand
        {
            // Only writes "GotFocus" to the console.
            get
            {
                if (_GotFocusCommand == null)
                {
                    _GotFocusCommand = new RelayCommand(
                        param => { Console.WriteLine("GotFocus"); });
                }
                return _GotFocusCommand;
            }
        }

        /// <summary>
        /// Focus Lost Command
        /// </summary>
        public
            ICommand LostFocusCommand
        {
            // Only writes "LostFocus" to the console.
            get
            {
                if (_LostFocusCommand == null)
                {
                    _LostFocusCommand = new RelayCommand(
                        param => { Console.WriteLine("LostFocus"); });
                }
                return _LostFocusCommand;
            }
        }

        /// <summary>
        /// PauseTableConverter takes the focus state: true when focus arrives, false when it
        /// leaves.
        /// </summary>
        private void FocusEvent(bool gotFocus)
        {
            PauseTableConverter = gotFocus;
        }


        /// <summary>
        /// Switch from Fondo Mode to Customsized Mode
        /// </summary>
        public ICommand VisualizzTipoParCommand
        {
            // Calls VisualizzTipoPAR with IsBusy set around it; no predicate is given.
            get
            {
                if (_VisualizzTipoParCommand == null)
                {
                    _VisualizzTipoParCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            VisualizzTipoPAR();
                            IsBusy = false;
                        });
                }
                return _VisualizzTipoParCommand;
            }
        }

        /// <summary>
        /// Switch the Paragraph type from generic one to a specific one
        /// </summary>
        public ICommand VisualizzTipoElemCommand
        {
            // Enabled only while TipoPar is true.
            get
            {
                if (_VisualizzTipoElemCommand == null)
                {
                    _VisualizzTipoElemCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            VisualizzTipoELEM();
                            IsBusy = false;
                        }
                        , param => TipoPar);
                }
                return _VisualizzTipoElemCommand;
            }
        }


        /// <summary>
        /// Operation for opening the structure
        /// </summary>
        public ICommand OpenTreeCommand
        {
            // Returns TreeHelper's command directly, so the view binds to the tree helper's logic
            // through this view model.
            get { return TreeHelper.OpenTreeCommand; }
        }

        /// <summary>
        /// Operation for closing the selected node of the structure
        /// </summary>
        public ICommand CloseTreeCommand
        {
            // Forwarded from TreeHelper in the same way as OpenTreeCommand.
            get { return TreeHelper.CloseTreeCommand; }
        }

        /// <summary>
        /// Operation for deleting an editorial
        /// </summary>
        public ICommand RemoveVersioneGLCommand
        {
            // Requires edit mode and a current node that IsNodeReadOnly does not flag.
            get
            {
                if (_removeVersioneGLCommand == null)
                {
                    _removeVersioneGLCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            RemoveVersioneGL();
                            IsBusy = false;
                        },
                        param => IsEdit && CanChange && (!IsNodeReadOnly(CurrentNode)));
                }
                return _removeVersioneGLCommand;
            }
        }

        /// <summary>
        /// Change a GL to a reference to OI
        /// </summary>
        public ICommand ChangeGLToOICommand
        {
            // The parameter must be a gruppo_logico XmlNode with a parent. Local names are
            // compared in lower case, so a group whose parent is campo_GL in any casing is
            // excluded. The group must also not be read-only.
            get
            {
                if (_changeGLToOICommand == null)
                {
                    _changeGLToOICommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ChangeGLToOI(param);
                            IsBusy = false;
                        },
                        param => IsEdit && CanChange && param is XmlNode
                                    && ((param as XmlNode).LocalName.ToLower() == "gruppo_logico")
                                    && ((param as XmlNode).ParentNode != null)
                                    && ((param as XmlNode).ParentNode.LocalName.ToLower() != "campo_gl")
                                    && (!IsNodeReadOnly(param as XmlElement)));
                }
                return _changeGLToOICommand;
            }
        }

        /// <summary>
        /// Builds a title OI reference from the group's descrizione attribute and inserts it at the
        /// start of the first version of the group. It is enabled under the same conditions that
        /// the execute body checks again.
        /// </summary>
        public ICommand CreateOITitoloCommand
        {
            get
            {
                if (_createOITitoloCommand == null)
                {
                    _createOITitoloCommand = new RelayCommand(
                        param =>
                        {
                            // Execute repeats the can-execute checks because the command can be
                            // invoked without CanExecute having been consulted.
                            if (param is XmlNode
                            && (param as XmlNode).LocalName.ToLower() == "gruppo_logico"
                            && (param as XmlNode).Attributes["descrizione"] != null
                            && !string.IsNullOrEmpty((param as XmlNode).Attributes["descrizione"].Value))
                            {
                                XmlNode GL = param as XmlNode;
                                string titolo = GL.Attributes["descrizione"].Value;
                                // With the position predicate directly on the descendant step,
                                // this picks the first versione in document order anywhere below
                                // the group. If there is none, nothing changes and no undo step is
                                // recorded.
                                XmlNode versione = GL.SelectSingleNode("descendant::ns:versione[1]", NSMan);
                                if (versione != null)
                                {
                                    // The snapshot is taken before any edit, so undoing restores
                                    // the document without the new content.
                                    History.Do(new Memento(Document));

                                    string guid = System.Guid.NewGuid().ToString();
                                    DateTime now = DateTime.Now;
                                    // The "s" format gives the sortable local pattern
                                    // yyyy-MM-ddTHH:mm:ss.
                                    string timestamp = string.Format("{0:s}", now);
                                    string contenuto = Artifacts.XML.Resources.contenuto_riferimento_oi_titolo;
                                    // The resource is a format string filled by position: {0}
                                    // guid, {1} timestamp, {2} "OI_Titolo", {3} EKBObj.codice, {4}
                                    // "Titolo", {5} the group description. Any literal braces in
                                    // it must be doubled.
                                    contenuto = string.Format(contenuto, guid, timestamp, "OI_Titolo", EKBObj.codice, "Titolo", titolo);
                                    XmlDocument doc = new XmlDocument();
                                    // With no resolver, LoadXml does not fetch external DTDs or
                                    // entities referenced by the template.
                                    doc.XmlResolver = null;
                                    doc.LoadXml(contenuto);
                                    // The parsed fragment belongs to a separate XmlDocument.
                                    // ImportNode makes a deep copy owned by Document, because
                                    // inserting a node from another document throws.
                                    XmlNode newContenuto = Document.ImportNode(doc.DocumentElement, true);

                                    // PrependChild makes the new content the first child of that
                                    // versione.
                                    versione.PrependChild(newContenuto);

                                    XmlNode riferimentoOI = newContenuto.SelectSingleNode("descendant-or-self::ns:riferimento_oi", NSMan);
                                    if (riferimentoOI != null)
                                    {
                                        // The reference ID is recorded in ModifiedObjects only
                                        // once, so repeated runs do not add duplicates.
                                        var refId = riferimentoOI.SelectSingleNode("child::ns:id", NSMan).InnerText;
                                        if (!string.IsNullOrEmpty(refId) && !ModifiedObjects.Contains(refId))
                                        {
                                            ModifiedObjects.Add(refId);
                                        }
                                    }

                                    IsStructureModified = true;
                                    // Raising a change for Document makes bound views re-read the
                                    // modified tree.
                                    OnPropertyChanged("Document");
                                }
                            }

                        },
                        param => IsEdit && CanChange && param is System.Xml.XmlNode
                                    && (param as System.Xml.XmlNode).LocalName.ToLower() == "gruppo_logico"
                                    && !IsNodeReadOnly(param as System.Xml.XmlElement)
                                    && (param as System.Xml.XmlNode).Attributes["descrizione"] != null
                                    && !string.IsNullOrEmpty((param as System.Xml.XmlNode).Attributes["descrizione"].Value));
                }
                return _createOITitoloCommand;
            }
        }

        /// <summary>
        /// Dissolves the element that wraps a group. The contenuto children of each of the group's
        /// versione elements are moved up into the grandparent, and then the wrapper is removed
        /// together with the group and anything left in it.
        /// </summary>
        public ICommand UnWrapGLCommand
         {
            get
            {
                if (_unwrapGLCommand == null)
                {
                    _unwrapGLCommand = new RelayCommand(
                        param =>
                        {
                            if (param is XmlNode && (param as XmlNode).LocalName.ToLower() == "gruppo_logico" && (param as XmlNode).ParentNode != null)
                            {
                                XmlNode GL = param as XmlNode;
                                // The grandparent receives the moved content. If it is null the
                                // command does nothing and records no undo step.
                                XmlNode node_parent = GL.ParentNode.ParentNode;
                                if (node_parent != null)
                                {
                                    History.Do(new Memento(Document));

                                    // Stopper is the insertion point, starting at the group's
                                    // parent. Each moved node becomes the new stopper, so content
                                    // keeps its original order. Example: versions [c1, x, c2] and
                                    // [c3] produce c1, c2, c3 right after the wrapper, while x is
                                    // removed with it.
                                    XmlNode stopper = GL.ParentNode;
                                    // Held true while nodes are being moved and cleared before the
                                    // selection is changed.
                                    IsRefreshDeferred = true;

                                    //sposto tutti i contenuti di tutte le versioni
                                    foreach (var node_versione in GL.SelectNodes("child::ns:versione", NSMan))
                                    {
                                        XmlNode node_contenuto = (node_versione as XmlNode).FirstChild;
                                        while (node_contenuto != null)
                                        {
                                            // node è un contenuto? a questo livello posso avere solo elementi di tipo contenuto o non_convertito
                                            if (node_contenuto.LocalName.Equals("contenuto"))
                                            {
                                                // The next sibling is read before the move, because
                                                // InsertAfter detaches the node and its NextSibling
                                                // would then point into the new location.
                                                XmlNode tempnode = node_contenuto.NextSibling;
                                                node_parent.InsertAfter(node_contenuto, stopper);
                                                stopper = node_contenuto;
                                                node_contenuto = tempnode;
                                            }
                                            else
                                            {
                                                node_contenuto = node_contenuto.NextSibling;
                                            }
                                        }
                                    }
                                    // Removes the original wrapper, including the group and any
                                    // non-contenuto nodes that were not moved.
                                    node_parent.RemoveChild(GL.ParentNode);

                                    IsRefreshDeferred = false;
                                    if (stopper != null)
                                        CurrentNode = stopper.SelectSingleNode("descendant::ns:riferimento_oi|descendant::ns:gruppo_logico", NSMan) as System.Xml.XmlElement;
                                    

                                    IsStructureModified = true;
                                    OnPropertyChanged("Document");
                                    // Focus is handed to the tree only in edit mode, after the
                                    // Document change has been announced.
                                    if (IsEdit)
                                    {
                                        TreeHelper.GiveFocus(CurrentNode);
                                    }
                                }
                            }

                        },
                        param => IsEdit && CanChange && param is System.Xml.XmlNode
                                    && (param as System.Xml.XmlNode).LocalName.ToLower() == "gruppo_logico"
                                    && ((param as System.Xml.XmlNode).ParentNode != null)
                                    && ((param as System.Xml.XmlNode).ParentNode.LocalName.ToLower() != "campo_gl")
                                    && (!IsNodeReadOnly(param as System.Xml.XmlElement)));
                }
                return _unwrapGLCommand;
            }
        }

        /// <summary>
        /// Export table to the server Command
        /// </summary>
        public ICommand ExportTabellaCommand
        {
            // A parameter that is not an XmlNode reaches ExportTabella as null. The command is
            // enabled while CanExportTabella is set, which a new CurrentTabellaID turns on.
            get
            {
                if (_ExportTabellaCommand == null)
                {
                    _ExportTabellaCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ExportTabella(param as XmlNode);
                            IsBusy = false;
                        },
                        param => CanExportTabella);
                }
                return _ExportTabellaCommand;
            }
        }

        /// <summary>
        /// Export local table Command
        /// </summary>
        public ICommand ExportTabellaLocalCommand
        {
            // Besides CanExportTabella, the target node must not be read-only; it is cast to
            // XmlElement for that check.
            get
            {
                if (_exportTabellaLocalCommand == null)
                {
                    _exportTabellaLocalCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ExportTabellaLocal(param as XmlNode);
                            IsBusy = false;
                        },
                        param => CanExportTabella && (!IsNodeReadOnly(param as XmlElement)));
                }
                return _exportTabellaLocalCommand;
            }
        }

        /// <summary>
        /// Import Table Command
        /// </summary>
        public ICommand ImportTabellaCommand
        {
            // Requires CanImportTabella and a target that IsNodeReadOnly does not flag.
            get
            {
                if (_ImportTabellaCommand == null)
                {
                    _ImportTabellaCommand = new RelayCommand(
                        param =>
                        {
                            IsBusy = true;
                            ImportTabella(param as XmlNode);
                            IsBusy = false;
                        },
                        param => CanImportTabella && !IsNodeReadOnly(param as XmlElement));
                }
                return _ImportTabellaCommand;
            }
        }



        /// <summary>
        /// Operation for saving the selected OI on server
        /// </summary>
        public ICommand SaveOICommand
        {
            // Enabled only in edit mode when the current node is an OI reference that is not
            // read-only. Unlike most commands here, it does not set IsBusy around SaveOI.
            get
            {
                if (_SaveOICommand == null)
                {
                    _SaveOICommand = new RelayCommand(
                       param => SaveOI(),
                       param => IsEdit && CurrentNode != null && CurrentNode.LocalName.Equals("riferimento_oi") && !IsNodeReadOnly(CurrentNode)
                   );
                }
                return _SaveOICommand;
            }
        }

        /// <summary>
        /// Operation for changing all OI IDs of the document that should be always different
        /// </summary>
        public ICommand ChangeAllOIIDsCommand
        {
            // Calls ChangeAllOIIDs with both flags false. It is enabled only in edit mode when the
            // document root is not read-only.
            get
            {
                if (_ChangeAllOIIDsCommand == null)
                {
                    _ChangeAllOIIDsCommand = new RelayCommand(
                       param =>
                       {
                           IsBusy = true;
                           ChangeAllOIIDs(false, false);
                           IsBusy = false;
                       },
                       param => IsEdit && CanChange && !IsNodeReadOnly(Document.DocumentElement));
                }
                return _ChangeAllOIIDsCommand;
            }
        }

        #endregion
      
        #endregion
    }
}
