/*
 * View-model state for editing one artifact, which is either an EKB_piatto or a riferimento_oi,
 * held as an XML document. Assigning ArtifactOBJ stores the artifact, raises HasEKB for an
 * EKB_piatto, enables refresh and rebuilds the XML document before announcing the change; the
 * IsEKB/IsOI checks and Codice all read that stored artifact and document. Most other properties
 * are read-only views computed on every get: application settings with numeric or boolean
 * fallbacks, dropdown lists looked up by type key in DropdownTexts, and workflow or language lists
 * taken from configuration pallets. UpdateDataFromConfigurationPallets re-announces those pallet
 * lists when the pallets change. Data models come from the DI container, while the tree helper and
 * drag-and-drop handler are created lazily, and drops are made undoable through History.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MvvmDialogs;
using MVVm.Core;
using System.Xml;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;

using ZALVETIX.Author.DataModel;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALVETIX.Author.SharedInstances;
using ZALVETIX.Author.ViewModel.DragDrop;
using ZALVETIX.Author.ViewModel.Spreadsheet;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema;
using ZALVETIX.Schema.ConfigurationPallet;
using Microsoft.Collections.Extensions;
using ZALVETIX.Schema.OI;

namespace ZALVETIX.Author.ViewModel
{
    public partial class SharedEkbsOis : XmlMementoBase
    {



        private int _getRiferimentiEkbCount = 0;

        /// <summary>
        /// The setter raises a change notification only when the value actually differs, and it is
        /// protected, so bindings can read the flag but cannot toggle it.
        /// </summary>
        public bool PauseTableConverter
        {
            get { return _pauseTableConverter; }
            protected set
            {
                if (_pauseTableConverter != value)
                {
                    _pauseTableConverter = value;
                    OnPropertyChanged("PauseTableConverter");
                }
            }
        }

        /// <summary>
        /// Unlike PauseTableConverter, this setter raises PropertyChanged on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool FakeBool
        {
            get { return _fakeBool; }
            private set { _fakeBool = value; OnPropertyChanged("FakeBool"); }
        }


        /// <summary>
        /// Reads the AdvancedUnitLog.Enabled setting as text; any value bool.TryParse rejects, null
        /// included, leaves the result false.
        /// </summary>
        public bool UseUnitHistory
        {
            get
            {
                bool retVal = false;

                // controllo se il nuovo Unit History è attivato
                bool.TryParse(Settings["AdvancedUnitLog.Enabled"], out retVal);
                return retVal;
            }
        }

        /// <summary>
        /// True only when both AdvancedUnitLog.Enabled and AdvancedUnitLog.EnableHistoryFromToolbar
        /// parse as true; the toolbar setting is not read at all when the first one is off.
        /// </summary>
        public bool EnableHistoryFromToolbar
        {
            get
            {
                if (UseUnitHistory)
                {
                    bool retVal = false;

                    bool.TryParse(Settings["AdvancedUnitLog.EnableHistoryFromToolbar"], out retVal);
                    return retVal;
                }

                return false;
            }
        }


        public string OriginalEKBCode
        {
            get { return _originalEKBCode; }
            protected set { _originalEKBCode = value; OnPropertyChanged("OriginalEKBCode"); }
        }

        /// <summary>
        /// Resolved from the DI container on every access and not cached here, so whether callers
        /// share one instance depends on how EditCell is registered.
        /// </summary>
        public EditCell CellVM
        {
            get

            {
                return EntryPoint.Instance.Container.GetInstance<EditCell>();
            }
        }



        /// <summary>
        /// Built from the current Document on each read; it returns an empty string when no
        /// document is loaded.
        /// </summary>
        public string Codice
        {
            get
            {
                var codice = "";

                // Any artifact that is not an EKB_piatto, including a null artifact, takes the OI
                // branch.
                if (Document != null)
                {
                    // Associo il codice
                    if (IsEKB)
                    {
                        codice = GetNodeValue(Document.DocumentElement, "//ns:EKB_piatto/ns:codice/text()", NSMan);
                    }
                    else
                    {
                        // The OI code joins id and versione with Ricerca.CODICE_SEPARATOR; for
                        // example id "A12" and versione "3" give "A12", the separator, then "3".
                        codice = GetNodeValue(Document.DocumentElement, "//ns:riferimento_oi/ns:id/text()", NSMan);
                        codice += Ricerca.CODICE_SEPARATOR;
                        codice += GetNodeValue(Document.DocumentElement, "//ns:riferimento_oi/ns:versione/text()", NSMan);
                    }
                }

                return codice;
            }
        }


        #region memberVars
        //default pauseTableConverter = false
        private bool _pauseTableConverter;
        string _originalEKBCode;
        private bool _fakeBool;
        private ArtifactBase _artifact;
        private bool _hasEKB;
        private bool _isUpdate;
        private bool _infoEkb;
        private bool _versioneEkb;
        private string _newOITag;
        private string _newLang;
        private bool _unitHistoryOpened;
        private int _unitHistorySelectedIdx;
        private object _unitHistorySelectedItem;
        /// <summary>
        /// Cached inverse of the EKB data model's CalculateSmartObjects flag; the
        /// DontCalculateSmartObjects getter resynchronises it.
        /// </summary>
        private bool _dontCalculateSmartObjects;
        private TreeViewHelper _treeHelper;
        private Handler _dd;
        private bool _isShowCodes;
        private OIModeType _oiMode;
        private bool _isRefreshDeferred;
        private bool _isReloadingOI;

        #endregion

        #region Public members
        // models
        public EKB_piatto EKBObj
        {
            get { return _artifact as EKB_piatto; }
        }

        public bool IsEKB
        {
            get { return _artifact is EKB_piatto; }
        }

        /// <summary>
        /// A safe cast, so this is null whenever the artifact is not a riferimento_oi.
        /// </summary>
        public riferimento_oi OIObj
        {
            get { return _artifact as riferimento_oi; }
        }

        public bool IsOI
        {
            get { return _artifact is riferimento_oi; }
        }

        public ArtifactBase ArtifactOBJ
        {
            get
            {
                return _artifact;
            }

            // The steps run in order: store the artifact, update the flags, rebuild the XML
            // document with setXmlDoc, then notify. Listeners reacting to ArtifactOBJ therefore
            // run after the document rebuild.
            set
            {
                _artifact = value;
                // HasEKB is set to true for an EKB_piatto, but nothing here sets it back to false
                // when a riferimento_oi is assigned later.
                if(value is EKB_piatto){HasEKB = true;}
                CanRefresh = true;
                setXmlDoc();

                OnPropertyChanged("ArtifactOBJ");
            }
        }

        public bool HasEKB
        {
            get
            {
                return _hasEKB;
            }

            private set
            {
                _hasEKB = value;

                OnPropertyChanged("HasEKB");
            }
        }

        public bool IsUpdate
        {
            get { return _isUpdate; }
            set { _isUpdate = value; OnPropertyChanged("IsUpdate"); }
        }

        public bool InfoEkb
        {
            get { return _infoEkb; }
            private set { _infoEkb = value; OnPropertyChanged("InfoEkb"); }
        }

        public bool VersioneEkb
        {
            get { return _versioneEkb; }
            private set { _versioneEkb = value; OnPropertyChanged("VersioneEkb"); }
        }

        public string NewOITag
        {
            get
            {
                return _newOITag;
            }
            set
            {
                _newOITag = value;
                OnPropertyChanged("NewOITag");
            }
        }

        public string NewLang
        {
            get
            {
                return _newLang;
            }
            set
            {
                _newLang = value;
                OnPropertyChanged("NewLang");
            }
        }

        /// <summary>
        /// Setting the flag to true also calls _showUnitHistory after the notification; setting it
        /// to false only notifies.
        /// </summary>
        public bool UnitHistoryOpened
        {
            get { return _unitHistoryOpened; }
            set
            {
                _unitHistoryOpened = value;
                OnPropertyChanged("UnitHistoryOpened");

                if (_unitHistoryOpened)
                {
                    _showUnitHistory();
                }
            }
        }

        public int UnitHistorySelectedIdx
        {
            get { return _unitHistorySelectedIdx; }
            set
            {
                _unitHistorySelectedIdx = value;
                OnPropertyChanged("UnitHistorySelectedIdx");
            }
        }

        /// <summary>
        /// After notifying, the setter loads the selected history entry unless
        /// UnitHistorySelectedIdx is -1. The check reads whatever index is stored at that moment,
        /// so the order in which the index and the item are updated matters.
        /// </summary>
        public object UnitHistorySelectedItem
        {
            get { return _unitHistorySelectedItem; }
            set
            {
                _unitHistorySelectedItem = value;
                OnPropertyChanged("UnitHistorySelectedItem");

                if (UnitHistorySelectedIdx != -1)
                {
                    _getSelectedUnitHistory();
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read from the unit working states of the workflow pallet.
        /// </summary>
        public ObservableCollection<string> UnitWorkflowStates
        {
            get
            {
                ObservableCollection<string> colStatiLavorazione = new ObservableCollection<string>();

                // The pallet resolves to null when its key is missing or its entry is null; an
                // entry of another type makes the cast throw.
                WorkflowSettings workflow = Settings.ConfigurationPallets.ContainsKey(
                    "ZALRANEX-PIM_Settings_Workflow")
                    && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null
                        ? (WorkflowSettings)Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"]
                        : null;

                if (workflow != null && workflow.unit != null && workflow.unit != null
                    && workflow.unit.workingStates != null && workflow.unit.workingStates.Count > 0)
                {
                    colStatiLavorazione = new ObservableCollection<string>(workflow.unit.workingStates.Select<WorkflowSettingsWorkingState, string>(ws => ws.name));
                }

                // A blank first entry is always inserted, so the list is never empty. For example,
                // states "Draft" and "Done" yield "", "Draft", "Done", and a missing pallet yields
                // just "".
                colStatiLavorazione.Insert(0, "");

                return colStatiLavorazione;
            }
        }

        /// <summary>
        /// Truth table: with AdvancedUnitLog.Enabled off the result is false. With it on and the
        /// toolbar setting off the result is always true. With both on the result is the stored
        /// field, so the setter only has an effect in that last case.
        /// </summary>
        public bool AdvancedUnitHistoryEnabled
        {
            get
            {
                // These locals shadow the UseUnitHistory and EnableHistoryFromToolbar properties
                // of the same names; the settings are parsed again here instead of going through
                // them.
                bool UseUnitHistory = false;
                bool EnableHistoryFromToolbar = false;

                bool.TryParse(Settings["AdvancedUnitLog.Enabled"], out UseUnitHistory);
                bool.TryParse(Settings["AdvancedUnitLog.EnableHistoryFromToolbar"], out EnableHistoryFromToolbar);

                if (!UseUnitHistory)
                {
                    return false;
                }

                return EnableHistoryFromToolbar ? _advancedUnitHistoryEnabled : true;
            }
            set
            {
                _advancedUnitHistoryEnabled = value;
                OnPropertyChanged("AdvancedUnitHistoryEnabled");
            }
        }

        /// <summary>
        /// The getter copies the inverse of _ekbDM.CalculateSmartObjects into the field whenever
        /// the two disagree, without raising a notification. The setter writes the inverse back to
        /// the data model, so the setter needs _ekbDM to resolve to an instance.
        /// </summary>
        public bool DontCalculateSmartObjects
        {
            get
            {
                if (_ekbDM != null && _dontCalculateSmartObjects != !_ekbDM.CalculateSmartObjects)
                {
                    _dontCalculateSmartObjects = !_ekbDM.CalculateSmartObjects;
                }
                return _dontCalculateSmartObjects;
            }
            set
            {
                if (value != _dontCalculateSmartObjects)
                {
                    _dontCalculateSmartObjects = value;
                    _ekbDM.CalculateSmartObjects = !value;
                    OnPropertyChanged("DontCalculateSmartObjects");
                }
            }
        }

        /// <summary>
        /// Defaults to 11. The initial StringWrapper is replaced by TryGetValue's out value. A
        /// stored "14" gives 14, a stored "0" keeps 11, and text that is not numeric makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public int BAContentFontSize
        {
            get
            {
                var retVal = 11;
                var tmp = new StringWrapper(string.Format("{0}", retVal));
                if (Settings.Settings.TryGetValue("BA.ContentFontSize", out tmp))
                {
                    var res = Convert.ToInt32(tmp.Value);
                    if (res != 0) { retVal = res; };
                }
                return retVal;
            }
        }

        /// <summary>
        /// Same pattern as BAContentFontSize with a default of 95; a stored zero keeps 95.
        /// </summary>
        public int BADefaultPercentage
        {
            get
            {
                var retVal = 95;
                var tmp = new StringWrapper(string.Format("{0}", retVal));
                if (Settings.Settings.TryGetValue("BA.DefaultPercentage", out tmp))
                {
                    var res = Convert.ToInt32(tmp.Value);
                    if (res != 0) { retVal = res; };
                }
                return retVal;
            }
        }

        /// <summary>
        /// The data models below are resolved from the DI container on each access rather than held
        /// in fields.
        /// </summary>
        protected DataModel.EKB _ekbDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<DataModel.EKB>();
            }
        }

        /// <summary>
        /// Public read-only access to the OI data model, resolved through _oiDM.
        /// </summary>
        public DataModel.OI OiDM
        {
            get
            {
                return _oiDM;
            }
        }

        protected DataModel.OI _oiDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<DataModel.OI>();
            }
        }

        protected Map _mapDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<Map>();
            }
        }

        protected Glossary _glossaryDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<Glossary>();
            }
        }
        /// <summary>
        /// Lifecycle states come from the pallet section of the workflow settings, with a blank
        /// first entry added as in UnitWorkflowStates.
        /// </summary>
        public ObservableCollection<string> StatiVita
        {
            get
            {
                ObservableCollection<string> colStatiVita = new ObservableCollection<string>();

                WorkflowSettings workflow = Settings.ConfigurationPallets.ContainsKey(
                    "ZALRANEX-PIM_Settings_Workflow")
                    && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null
                        ? (WorkflowSettings)Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"]
                        : null;

                if (workflow != null && workflow.pallet != null && workflow.pallet != null
                    && workflow.pallet.lifeCycleStates != null && workflow.pallet.lifeCycleStates.Count > 0)
                {
                    colStatiVita = new ObservableCollection<string>(workflow.pallet.lifeCycleStates.Select<WorkflowSettingsLifeCycleState, string>(ls => ls.name));
                }

                colStatiVita.Insert(0, "");

                return colStatiVita;
            }
        }

        /// <summary>
        /// Same shape as UnitWorkflowStates, but it reads the pallet's working states instead of
        /// the unit's.
        /// </summary>
        public ObservableCollection<string> StatiLavorazione
        {
            get
            {
                ObservableCollection<string> colStatiLavorazione = new ObservableCollection<string>();

                WorkflowSettings workflow = Settings.ConfigurationPallets.ContainsKey(
                    "ZALRANEX-PIM_Settings_Workflow")
                    && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null
                        ? (WorkflowSettings)Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"]
                        : null;

                if (workflow != null && workflow.pallet != null && workflow.pallet != null
                    && workflow.pallet.workingStates != null && workflow.pallet.workingStates.Count > 0)
                {
                    colStatiLavorazione = new ObservableCollection<string>(workflow.pallet.workingStates.Select<WorkflowSettingsWorkingState, string>(ws => ws.name));
                }

                colStatiLavorazione.Insert(0, "");

                return colStatiLavorazione;
            }
        }

        /// <summary>
        /// Each dropdown list below is fetched by its type key and is null when DropdownTexts is
        /// not available.
        /// </summary>
        public ObservableCollection<string> MapKeys
        {
            get
            {
                var dType = "MAP_KEYS";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;

            }
        }

        public ObservableCollection<string> TipiPallet
        {
            get
            {
                var dType = "TIPO_PALLET";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        public MultiValueDictionary<string, string> MapItemsDropDownItems
        {
            get { return Globals.Item.MapItemsDropDownItems; }
        }

        public ObservableCollection<string> TipiOI
        {
            get
            {
                var dType = "TIPO_OI";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }
        public ObservableCollectionWithCurrent<string> OICanvas
        {
            get
            {
                return _oiCanvas;
            }

            set
            {
                _oiCanvas = value;
                OnPropertyChanged("OICanvas");
            }
        }

        public ObservableCollection<string> TipiGL
        {
            get
            {
                var dType = "TIPO_GL";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        public ObservableCollection<string> Spaziatori
        {
            get
            {
                var dType = "TIPO_SPAZIATORE";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        public ObservableCollection<string> TipiBoxAncorato
        {
            get
            {
                var dType = "TIPO_OGGETTO";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        /// <summary>
        /// TipiBloccoTesto and TipiParagrafo both read the TIPO_PARAGRAFO dropdown, so they return
        /// the same values.
        /// </summary>
        public ObservableCollection<string> TipiBloccoTesto
        {
            get
            {
                var dType = "TIPO_PARAGRAFO";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        public ObservableCollection<string> TipiParagrafo
        {
            get
            {
                var dType = "TIPO_PARAGRAFO";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        public ObservableCollection<string> TipiElemento
        {
            get
            {
                var dType = "TIPO_ELEMENTO";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        public ObservableCollection<string> TipiImmagine
        {
            get
            {
                var dType = "TIPO_IMMAGINE";
                return DropdownTexts != null ? DropdownTexts.GetDropdownText(dType) : null;
            }
        }

        /// <summary>
        /// Pairs each language tag with its display name. The result is null, not an empty
        /// collection, when the translations pallet is missing or lists no languages.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> Lingue
        {
            get
            {
                SettingsLang settingsLang = Settings.ConfigurationPallets.ContainsKey(
                  "ZALRANEX-PIM_Settings_Translations")
                  && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Translations"] != null
                      ? (SettingsLang)Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Translations"]
                      : null;

                if (settingsLang != null && settingsLang.langs.Count > 0)
                {
                    return new ObservableCollection<KeyValuePair<string, string>>(settingsLang.langs.Select<Lang, KeyValuePair<string, string>>(l => new KeyValuePair<string, string>(l.tag, l.name)));
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Invoked through the mediator when configuration pallets are updated. Because the
        /// pallet-derived lists are computed on read, raising these four notifications is enough
        /// for bindings to fetch fresh values.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Settings.ConfigurationPalletsUpdated")]
        public virtual void UpdateDataFromConfigurationPallets(object message)
        {
            OnPropertyChanged(nameof(UnitWorkflowStates));
            OnPropertyChanged(nameof(StatiLavorazione));
            OnPropertyChanged(nameof(StatiVita));
            OnPropertyChanged(nameof(Lingue));
        }

        /// <summary>
        /// Writes the default lifecycle and working state names from the workflow pallet into the
        /// EKB_piatto nodes. It uses the duplicatePallet defaults when duplicating and the
        /// newPallet defaults otherwise, and it targets the given document or, when none is passed,
        /// the current Document.
        /// </summary>
        protected void UpdateWorkflowStatusesFromDefault(bool duplicate = false, XmlDocument doc = null)
        {
            XmlDocument doc2 = doc != null ? doc : Document;
            WorkflowSettings workflow = Settings.ConfigurationPallets.ContainsKey(
                                            "ZALRANEX-PIM_Settings_Workflow")
                                            && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null
                                                ? (WorkflowSettings)Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"]
                                                : null;

            if (workflow != null && workflow.pallet != null && workflow.pallet.defaultValues != null)
            {
                bool hasChanged = false;

                WorkflowSettingsPalletDefaultValuesData currentPalletStatus;

                if (duplicate)
                {
                    currentPalletStatus = workflow.pallet.defaultValues.duplicatePallet;
                }
                else
                {
                    currentPalletStatus = workflow.pallet.defaultValues.newPallet;
                }

                // Each state is written in its own try block, so a failure on the lifecycle node
                // does not stop the working-state update; exceptions are discarded without being
                // reported.
                try
                {
                    if (currentPalletStatus != null && currentPalletStatus.lifeCycleState != null)
                    {
                        // Only the first stato_vita node in the document is updated, and nothing
                        // is created when the node is absent.
                        XmlNode currentStatus = doc2.SelectSingleNode("//ns:EKB_piatto/ns:stato_vita", NSMan);

                        if (currentStatus != null)
                        {
                            currentStatus.InnerText = currentPalletStatus.lifeCycleState.name;
                            hasChanged = true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                try
                {
                    if (currentPalletStatus != null && currentPalletStatus.workingState != null)
                    {
                        XmlNode currentWorkingStatus = doc2.SelectSingleNode("//ns:EKB_piatto/ns:stato_lavorazione", NSMan);

                        if (currentWorkingStatus != null)
                        {
                            currentWorkingStatus.InnerText = currentPalletStatus.workingState.name;
                            hasChanged = true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // The Document notification is raised only when a node changed and an explicit
                // document was passed; edits made to the current Document raise no notification
                // here.
                if (hasChanged && doc != null)
                {
                    OnPropertyChanged("Document");
                }
            }
        }


        /// <summary>
        /// Defaults to 400, and a stored zero also keeps 400. The stored text is parsed twice, once
        /// for the zero check and once for the value.
        /// </summary>
        public int BloccoTestoElementoWidth
        {
            get
            {
                var retVal = 400;

                if (Settings.Settings.ContainsKey("BloccoTestoElementoWidth"))
                {
                    string tmp = Settings.Settings["BloccoTestoElementoWidth"].Value;
                    if (Convert.ToInt32(tmp) != 0) { retVal = Convert.ToInt32(tmp); };
                }

                return retVal;
            }
        }

        /// <summary>
        /// Defaults to 12 and follows the same parse-and-ignore-zero rule as BAContentFontSize.
        /// </summary>
        public int ContentTextFontSize
        {
            get
            {
                var retVal = 12;
                var tmp = new StringWrapper(string.Format("{0}", retVal));
                if (Settings.Settings.TryGetValue("ContentTextFontSize", out tmp))
                {
                    var res = Convert.ToInt32(tmp.Value);
                    if (res != 0) {

                        retVal = res;
                    }
                    ;
                }
                return retVal;
            }
        }


        /// <summary>
        /// True only when the key exists and its value converts to true; Convert.ToBoolean accepts
        /// "True" or "False" in any letter case and throws on other text.
        /// </summary>
        public bool EKBTreeOpen
        {
            get
            {
                var retVal = false;
                if (Settings.Settings.ContainsKey("EKBTreeOpen") && Convert.ToBoolean(Settings.Settings["EKBTreeOpen"].Value))
                {
                    retVal = true;
                }

                return retVal;
            }
        }

        /// <summary>
        /// These boolean settings default to false when the key is missing; a present key is
        /// converted with Convert.ToBoolean, with the same parsing rules as EKBTreeOpen.
        /// </summary>
        public bool VirtualizedTreeView
        {
            get
            {
                bool retVal = false;

                if (Settings.Settings.ContainsKey("VirtualizedTreeView"))
                {
                    retVal = Convert.ToBoolean(Settings.Settings["VirtualizedTreeView"].Value);
                }

                return retVal;
            }
        }

        public bool RefreshAfterSave
        {
            get
            {
                bool retVal = false;

                if (Settings.Settings.ContainsKey("RefreshAfterSave"))
                {
                    retVal = Convert.ToBoolean(Settings.Settings["RefreshAfterSave"].Value);
                }

                return retVal;
            }
        }

        public bool SaveAsSUThenRefresh
        {
            get
            {
                bool retVal = false;

                if (Settings.Settings.ContainsKey("SaveAsSUThenRefresh"))
                {
                    retVal = Convert.ToBoolean(Settings.Settings["SaveAsSUThenRefresh"].Value);
                }

                return retVal;
            }
        }
        /// <summary>
        /// Created on first access and linked back to this view model through ParentVM, so every
        /// later caller gets the same helper.
        /// </summary>
        public TreeViewHelper TreeHelper
        {
            get
            {
                if (_treeHelper == null)
                {
                    _treeHelper = new TreeViewHelper();
                    _treeHelper.ParentVM = this;
                }

                return _treeHelper;
            }
        }

        /// <summary>
        /// Delegates to the tree helper, so reading it may create the helper first.
        /// </summary>
        public ItemsControl ItemsControl
        {
            get => TreeHelper.ItemsControl;
            set
            {
                TreeHelper.ItemsControl = value;
                OnPropertyChanged("ItemsControl");
            }
        }

        /// <summary>
        /// Created lazily, and its drop events are wired to History on creation. BeginDrop records
        /// a memento of the current Document before the drop. RollbackDrop undoes the latest
        /// history step when undo is possible, which is that snapshot unless something else was
        /// recorded in between.
        /// </summary>
        public Handler DragDrop
        {
            get
            {
                if (_dd == null)
                {
                    _dd = new Handler();
                    _dd.BeginDrop += new Action(delegate ()
                    {
                        History.Do(new Memento(Document));
                    });

                    _dd.RollbackDrop += new Action(delegate ()
                    {
                        if (History.CanUndo)
                        {
                            History.Undo();

                        }
                    });
                }

                return _dd;

            }

            // If this is set to null, the next read builds a fresh handler with new event
            // subscriptions.
            private set
            {
                _dd = value;
                OnPropertyChanged(nameof(DragDrop));
            }
        }

        /// <summary>
        /// IsNotShowCodes is derived from the same field, so both names are announced on every
        /// change.
        /// </summary>
        public bool IsShowCodes
        {
            get { return _isShowCodes; }
            set
            {
                _isShowCodes = value;
                OnPropertyChanged("IsShowCodes");
                OnPropertyChanged("IsNotShowCodes");
            }
        }

        public bool IsNotShowCodes
        {
            get { return !_isShowCodes; }
        }


        /// <summary>
        /// Changing the mode also announces IsEdit, IsCanvasMode, IsNotEdit and EnableSpellCheck,
        /// so bindings read those again after each mode switch.
        /// </summary>
        public OIModeType OIMode
        {
            get { return _oiMode; }
            set
            {
                _oiMode = value;
                OnPropertyChanged("OIMode");
                OnPropertyChanged("IsEdit");
                OnPropertyChanged("IsCanvasMode");
                OnPropertyChanged("IsNotEdit");

                OnPropertyChanged(nameof(EnableSpellCheck));
            }
        }

        public bool IsRefreshDeferred
        {
            get
            {
                return _isRefreshDeferred;
            }
            set
            {
                _isRefreshDeferred = value;
                OnPropertyChanged("IsRefreshDeferred");
            }
        }
        #endregion

        #region memberVars
        private string _serverLang;
        private XmlNode _translatedOI;
        private XmlNode _currentOI;
        private string _currentTabellaID;
        private bool _canExportTabella;
        private bool _canImportTabella;
        private bool _canRefresh;

        private bool _infoOi;
        private bool _showId;
        private bool _enableSpellCheck;
        private bool _tipoPar;
        private bool _tipoElem;

        private string _responseUpdateEKB;
        private double currentTime;

        private string _responseUpdateOI;
        /// <summary>
        /// A DispatcherTimer raises its Tick events on the dispatcher thread that owns it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer savingTimer;
        private string _percorso;
        /// <summary>
        /// These two collections hold OI entries after a save; which list an entry goes to depends
        /// on whether its save succeeded.
        /// </summary>
        private MVVm.Core.ObservableCollectionWithCurrent<string> _successfullySavedOIs;
        private MVVm.Core.ObservableCollectionWithCurrent<string> _unsuccessfullySavedOIs;
        private int _activeSavings;
        private bool successOnSaving;
        private ObservableCollection<KeyValuePair<string, ObservableCollection<string>>> _riferimentiEkb;
        private bool _refreshImageFlag;
        /// <summary>
        /// As a readonly field it can only be assigned in a constructor or an initializer.
        /// </summary>
        private readonly IDialogService dialogService;

        /// <summary>
        /// Backing fields for the commands the view binds to; each holds an MVVm.Core RelayCommand
        /// except the few typed as ICommand.
        /// </summary>
        private MVVm.Core.RelayCommand _undoCommand;
        private MVVm.Core.RelayCommand _redoCommand;
        private MVVm.Core.RelayCommand _SaveCommand;
        private MVVm.Core.RelayCommand _NewCommand;
        private MVVm.Core.RelayCommand _RefreshCommand;
        private MVVm.Core.RelayCommand _SaveFileCommand;
        private MVVm.Core.RelayCommand _OpenFileCommand;
        private MVVm.Core.RelayCommand _DuplicateEKBCommand;
        private MVVm.Core.RelayCommand _ControlledDuplicateEKBCommand;

        private MVVm.Core.RelayCommand _InfoEkbCommand;
        private MVVm.Core.RelayCommand _InfoOiCommand;
        private MVVm.Core.RelayCommand _ShowIdCommand;
        private MVVm.Core.RelayCommand _EnableSpellCheckCommand;
        private MVVm.Core.RelayCommand _ShowCodesCommand;
        private MVVm.Core.RelayCommand _EditCommand;
        private MVVm.Core.RelayCommand _GotFocusCommand;
        private MVVm.Core.RelayCommand _LostFocusCommand;
        private MVVm.Core.RelayCommand _VisualizzTipoParCommand;
        private MVVm.Core.RelayCommand _VisualizzTipoElemCommand;
        private MVVm.Core.RelayCommand _removeVersioneGLCommand;
        private MVVm.Core.RelayCommand _changeGLToOICommand;
        private MVVm.Core.RelayCommand _createOITitoloCommand;
        private MVVm.Core.RelayCommand _unwrapGLCommand;
        private MVVm.Core.RelayCommand _ExportTabellaCommand;
        private MVVm.Core.RelayCommand _exportTabellaLocalCommand;
        private MVVm.Core.RelayCommand _ImportTabellaCommand;
        private MVVm.Core.RelayCommand _SaveOICommand;
        private MVVm.Core.RelayCommand _ChangeAllOIIDsCommand;
        private MVVm.Core.RelayCommand _ChangeOIIDCommand;
        private MVVm.Core.RelayCommand _sendToURCommand;
        private MVVm.Core.RelayCommand _sendEKBToURCommand;
        private System.Windows.Input.ICommand _refreshOICommand;
        private MVVm.Core.RelayCommand _UpdateOIInSelectorCommand;
        private MVVm.Core.RelayCommand _UpdateAllOIsInSelectorCommand;
        private MVVm.Core.RelayCommand _ChangeOItoGLCommand;
        private MVVm.Core.RelayCommand _BrowseImgCommand;
        private MVVm.Core.RelayCommand _RefreshImgCommand;
        private MVVm.Core.RelayCommand _ChangeOITagCommand;
        private MVVm.Core.RelayCommand _ChangeLangCommand;
        private MVVm.Core.RelayCommand _ChangeImmagineCommand;
        private MVVm.Core.RelayCommand _ChangeBloccoTestoCommand;
        private MVVm.Core.RelayCommand _ChangeBoxAncoratoCommand;
        private MVVm.Core.RelayCommand _ChangeTabellaCommand;
        private MVVm.Core.RelayCommand _ChangeSpaziatoreCommand;
        private MVVm.Core.RelayCommand _ChangeSpazialeCommand;
        private MVVm.Core.RelayCommand _ChangeFlussoCommand;
        private MVVm.Core.RelayCommand _ChangeMapCommand;
        private MVVm.Core.RelayCommand _ChangeAtipicoCommand;
        private MVVm.Core.RelayCommand _AddBoxAncoratoContenutoTestoCommand;
        private MVVm.Core.RelayCommand _AddBoxAncoratoContenutoImgCommand;
        private MVVm.Core.RelayCommand _meaningDescriptionFocus;
        private MVVm.Core.RelayCommand _metaDataCommand;
        private MVVm.Core.RelayCommand _ChaBoxAncoratoContenutoCommand;
        private MVVm.Core.RelayCommand _ChaBoxAncoratoImgCommand;
        private MVVm.Core.RelayCommand _ChaBoxAncoratoTestoCommand;


        private MVVm.Core.RelayCommand _AddBeforeItemCommand;
        private MVVm.Core.RelayCommand _AddAfterItemCommand;
        private MVVm.Core.RelayCommand _facetsCommand;
        private MVVm.Core.RelayCommand _AddNewValueCommand;
        private MVVm.Core.RelayCommand _SetNewValueCommand;
        private MVVm.Core.RelayCommand _AddNewItemCommand;
        private MVVm.Core.RelayCommand _DelItemCommand;
        private MVVm.Core.RelayCommand _DelXPathValueCommand;
        private MVVm.Core.RelayCommand _MoveUpItemCommand;
        private MVVm.Core.RelayCommand _MoveDownItemCommand;
        private MVVm.Core.RelayCommand _CopyItemCommand;
        private MVVm.Core.RelayCommand _PasteItemCommand;
        private MVVm.Core.RelayCommand _DuplicateOiCommand;
        private MVVm.Core.RelayCommand _AddParagrafoAfterItemCommand;
        private MVVm.Core.RelayCommand _moveDownValueCommand;
        private MVVm.Core.RelayCommand _moveUpValueCommand;
        private MVVm.Core.RelayCommand _OiIdTextChanged;
        /// <summary>
        /// Holds an earlier OI id value, next to the text-changed and focus commands for the OI id.
        /// </summary>
        private string _oldOiIdValue;
        private MVVm.Core.RelayCommand _OiIdGotFocus;
        private MVVm.Core.RelayCommand _OiIdLostFocus;
        private MVVm.Core.RelayCommand _openHistoryPopup;
        private MVVm.Core.RelayCommand _openRiferimentiEKBPopup;
        private XmlNode _myBox;
        private MVVm.Core.RelayCommand _ClipboardParagrafiCommand;
        private System.Windows.Input.ICommand _canvasModeCommand;
        private bool _canvasPopupOpen;
        private System.Windows.Input.ICommand _openOICanvasPopupCommand;
        private System.Windows.Input.ICommand _inserireOICanvasCommand;
        private bool _isOICanvasLoading = false;
        /// <summary>
        /// Static, so all SharedEkbsOis instances share this one collection.
        /// </summary>
        private static MVVm.Core.ObservableCollectionWithCurrent<string> _oiCanvasTypes;
        private string _renamedEkbCode;
        private System.ComponentModel.BackgroundWorker _bw_backup;

        #endregion
    }
}
