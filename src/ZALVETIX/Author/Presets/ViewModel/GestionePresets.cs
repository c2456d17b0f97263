/*
 * Switches a presets screen between a start view and a detail view, and saves, opens and updates
 * the preset held by the detail view model. The data model and both child view models are fetched
 * from the EntryPoint container on every property read. One boolean field decides which child
 * CurrentViewModel returns, and navigation sets both this field and the detail view model's own
 * flag. Saving writes the detail preset to XML under a presets root, and opening reads the first
 * preset element back into the detail view model. Updating sets IsBusy and hands the preset to the
 * data model, whose events end the busy state or move to the detail view.
 */
using ZALRANEX.GUI.Utils;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.DataModel;
using MVVm.Core;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using ZALVETIX.WS.Utils.Presets;
using System;
using ZALVETIX.Author.Plugin.ViewModel;

namespace ZALVETIX.Author.Presets.ViewModel
{
    public class GestionePresets : AuthorViewModelBase
    {
        #region members
        private ViewModelBase _currentViewModel;
        /// <summary>
        /// Sole backing field for both IsGestionePresetsStart and IsGestionePresetsDettaglio, so
        /// the two flags are always opposites.
        /// </summary>
        private bool _isGestionePresetsStart;
        private RelayCommand _aggiornaPresetCommand;
        private RelayCommand _salvaPresetCommand;
        private RelayCommand _openPresetCommand;
        private RelayCommand _goToGestionePresetsStartCommand;
        private RelayCommand _goToGestionePresetsDettaglioCommand;
        private RelayCommand _switchCurrentVMCommand;
        #endregion

        #region properties
        /// <summary>
        /// Not cached: each read asks the container again, and the constructor subscribes to events
        /// on what it returns.
        /// </summary>
        public Presets.DataModel.Presets PresetsDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<Presets.DataModel.Presets>();
            }
        }

        public Presets.ViewModel.GestionePresetsDettaglio PresetDettaglioVM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<Presets.ViewModel.GestionePresetsDettaglio>();
            }
        }

        public Presets.ViewModel.GestionePresetsStart PresetsStartVM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<Presets.ViewModel.GestionePresetsStart>();
            }
        }

        /// <summary>
        /// The getter returns the start or detail view model by the flag, and overwrites any value
        /// assigned through the setter.
        /// </summary>
        public ViewModelBase CurrentViewModel
        {
            get
            {
                if (IsGestionePresetsStart)
                {
                    _currentViewModel = PresetsStartVM;
                }
                else
                {
                    _currentViewModel = PresetDettaglioVM;
                }
                return _currentViewModel;
            }
            set
            {
                _currentViewModel = value;
                OnPropertyChanged("CurrentViewModel");
            }
        }

        /// <summary>
        /// Raises change notifications for both flags, because the detail flag is derived from the
        /// same field.
        /// </summary>
        public bool IsGestionePresetsStart
        {
            get { return _isGestionePresetsStart; }
            set
            {
                _isGestionePresetsStart = value;
                OnPropertyChanged("IsGestionePresetsStart");
                OnPropertyChanged("IsGestionePresetsDettaglio");
            }
        }
        /// <summary>
        /// Setting this to false makes IsGestionePresetsStart true, and the reverse, through the
        /// shared field.
        /// </summary>
        public bool IsGestionePresetsDettaglio
        {
            get { return !_isGestionePresetsStart; }
            set
            {
                _isGestionePresetsStart = !value;
                OnPropertyChanged("IsGestionePresetsStart");
                OnPropertyChanged("IsGestionePresetsDettaglio");
            }
        }

        public bool CanGoToGestionePresetsDettaglio
        {
            get
            {
                return IsGestionePresetsStart;
            }
        }

        /// <summary>
        /// Reads the detail view model's own flag rather than this class's field; the two GoTo
        /// methods set both, keeping them in step.
        /// </summary>
        public bool CanGoToGestionePresetsStart
        {
            get
            {
                return PresetDettaglioVM.IsGestionePresetsDettaglio;
            }
        }
        #endregion

        #region commands

        /// <summary>
        /// Created once on first read and given no CanExecute predicate, so it can always run.
        /// </summary>
        public ICommand AggiornaPresetCommand
        {
            get
            {
                if (_aggiornaPresetCommand == null)
                {
                    _aggiornaPresetCommand = new RelayCommand(param =>
                    {
                        AggiornaPreset();
                    });
                }
                return _aggiornaPresetCommand;
            }
        }

        public ICommand SalvaPresetCommand
        {
            get
            {
                if (_salvaPresetCommand == null)
                {
                    _salvaPresetCommand = new RelayCommand(param =>
                    {
                        // Proposes "presets" with an xml extension in the process's current
                        // directory.
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                        sfd.InitialDirectory = Environment.CurrentDirectory;
                        sfd.FileName = "presets";
                        sfd.DefaultExt = "xml";
                       
                        // ShowDialog returns a nullable bool, so a cancelled or closed dialog
                        // skips the save.
                        if (sfd.ShowDialog() == true)
                        {
                            // Serializes the detail preset as the preset type under the namespace
                            // that OpenPresetCommand searches. The next step wraps it in a presets
                            // root with the same default namespace before writing.
                            string xmlString = ZALRANEX.Utils.xmlObjectToString(typeof(preset), this.PresetDettaglioVM.Preset, true, "ns", "http://new.webservice.namespace");
                            xmlString = string.Format("<presets xmlns=\"http://new.webservice.namespace\">{0}</presets>", xmlString);
                            // Parsing before saving means a string that is not well-formed XML
                            // throws here, and no file is written.
                            XDocument xDoc = XDocument.Parse(xmlString);
                            xDoc.Save(sfd.FileName);
                        }
                    });
                }
                return _salvaPresetCommand;
            }
        }

        public ICommand OpenPresetCommand
        {
            get
            {
                if (_openPresetCommand == null)
                {
                    _openPresetCommand = new RelayCommand(param =>
                    {
                        OpenFileDialog ofd = new OpenFileDialog();
                        ofd.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
                        ofd.InitialDirectory = Environment.CurrentDirectory;
                        ofd.DefaultExt = "xml";

                        if (ofd.ShowDialog() == true)
                        {
                            XmlDocument xdoc = new XmlDocument();
                            // With no resolver, loading does not fetch external DTDs or entities
                            // referenced by the file.
                            xdoc.XmlResolver = null;
                            xdoc.Load(ofd.FileName);
                            // Finds preset elements in that namespace at any depth below the root.
                            // Only the first is used, and if there are none the current preset is
                            // left as it is.
                            XmlNodeList result = xdoc.DocumentElement.GetElementsByTagName("preset", "http://new.webservice.namespace");

                            if (result.Count > 0)
                            {
                                // Deserializes only the first match; a null or non-preset result
                                // leaves the detail preset unchanged.
                                object tmp_obj = ZALRANEX.Utils.DeserializeObject(result[0].OuterXml, typeof(preset), "http://new.webservice.namespace");
                                if ((tmp_obj != null) && (tmp_obj is preset))
                                {
                                    PresetDettaglioVM.Preset = (tmp_obj as preset);
                                }
                            }
                        }
                    });
                }
                return _openPresetCommand;
            }
        }

        public ICommand GoToGestionePresetsStartCommand
        {
            get
            {
                if (_goToGestionePresetsStartCommand == null)
                {
                    // Enabled only while the detail view model reports it is in detail mode.
                    _goToGestionePresetsStartCommand = new RelayCommand(param =>
                    {
                        GoToGestionePresetsStart();
                    },
                      param => CanGoToGestionePresetsStart);
                }
                return _goToGestionePresetsStartCommand;
            }
        }

        public ICommand GoToGestionePresetsDettaglioCommand
        {
            get
            {
                if (_goToGestionePresetsDettaglioCommand == null)
                {
                    // Enabled only while this view model is on the start view.
                    _goToGestionePresetsDettaglioCommand = new RelayCommand(param =>
                    {
                        GoToGestionePresetsDettaglio();
                    },
                      param => CanGoToGestionePresetsDettaglio);
                }
                return _goToGestionePresetsDettaglioCommand;
            }
        }

        public ICommand SwitchCurrentVMCommand
        {
            get
            {
                if (_switchCurrentVMCommand == null)
                {
                    _switchCurrentVMCommand = new RelayCommand(param =>
                    {
                        SwitchCurrentVM(param);
                    });
                }
                return _switchCurrentVMCommand;
            }
        }

        #endregion

        #region events
        /// <summary>
        /// Subscribes to both data-model events and starts on the start view, so CurrentViewModel
        /// first returns the start view model.
        /// </summary>
        public GestionePresets()
        {
           
            PresetsDM.PresetReceived += new Action<preset>(PresetsDM_PresetReceived);
            IsGestionePresetsStart = true;
            PresetsDM.PresetAggiornato += new Action<string>(PresetsDM_PresetAggiornato);
        }
        #endregion

        #region methods
        /// <summary>
        /// IsBusy stays true until PresetsDM_PresetAggiornato clears it when the data model reports
        /// the update.
        /// </summary>
        private void AggiornaPreset()
        {
            IsBusy = true;
            PresetsDM.AggiornaPreset(this.PresetDettaglioVM.Preset);
        }
        /// <summary>
        /// Sets both flags. For example, after this call CanGoToGestionePresetsStart reads false
        /// and CanGoToGestionePresetsDettaglio reads true.
        /// </summary>
        private void GoToGestionePresetsStart()
        {
            IsGestionePresetsStart = true;
            PresetDettaglioVM.IsGestionePresetsDettaglio = false;
        }

        /// <summary>
        /// Mirror of GoToGestionePresetsStart: the start flag becomes false and the detail view
        /// model's flag true.
        /// </summary>
        private void GoToGestionePresetsDettaglio()
        {
            IsGestionePresetsStart = false;
            PresetDettaglioVM.IsGestionePresetsDettaglio = true;
        }

        private void SwitchCurrentVM(object param)
        {

        }
        #endregion
        #region delegates

        /// <summary>
        /// The received preset is not used here; the handler only switches the screen to the detail
        /// view.
        /// </summary>
        void PresetsDM_PresetReceived(preset obj)
        {
            GoToGestionePresetsDettaglio();
        }

        /// <summary>
        /// The string argument is ignored. It ends the busy state and then shows the update
        /// message, without using which button the user pressed.
        /// </summary>
        void PresetsDM_PresetAggiornato(string obj)
        {
            IsBusy = false;
            Messages.ZALRANEXMessageBoxOKCancel(T["PR_MSG_UPDATE"].CurrentValue, T["PR_MSG_UPDATE_TITLE"].CurrentValue);
        }
        #endregion
    }
}
