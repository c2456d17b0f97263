/*
 * View model for the preset search screen. The search command is enabled when Supertemplate or
 * Tipologia holds non-blank text. Each command starts an operation on the DataModel.Presets
 * instance from the container after attaching a handler and setting IsBusy; that handler detaches
 * itself and clears IsBusy when the result event fires. The supertemplate dropdown list lives in
 * the shared Globals.Item and is rebuilt whenever the base class's DropdownTexts reports a new
 * Dictionary.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Media.TextFormatting;
using System.Collections.ObjectModel;
using System.Linq;
using MVVm.Core;
using System.Windows.Input;
using ZALVETIX.Author.Presets.DataModel;
using ZALVETIX.WS.Utils.Presets;
using ZALVETIX.Author.Presets.SharedInstances;
using ZALRANEX.Logger;
using System.Windows.Controls;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.ViewModel;

namespace ZALVETIX.Author.Presets.ViewModel
{
    public class GestionePresetsStart : ZALVETIX.Author.Plugin.ViewModel.AuthorViewModelBase
    {
        private string _supertemplate;
        private string _tipologia;
        private ObservableCollection<ricercaPresetsOUTPresetsPreset> _presets;
        private bool _canSearchPreset;
        private RelayCommand _ricercaPresetsCommand;
        private RelayCommand _campiDetailsCommand;
        private RelayCommand _campiDeleteCommand;

        /// <summary>
        /// Resolved from the container on every read. Detaching a handler only works if this
        /// returns the same instance that the handler was attached to.
        /// </summary>
        private DataModel.Presets _presetsDM
        {
            get { return ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<DataModel.Presets>(); }
        }

        public DataModel.Presets PresetsDM
        {
            get { return _presetsDM;}
        }


        /// <summary>
        /// Stored in the shared singleton, so every reader sees the same list; the setter raises
        /// PropertyChanged only on this view model.
        /// </summary>
        public ObservableCollectionWithCurrent<StringWrapper> Supertemplates
        {
            get { return Globals.Item.SupertemplatesDropDownItems; }
            set
            {
                Globals.Item.SupertemplatesDropDownItems = value;
                OnPropertyChanged("Supertemplates");
            }
        }
        public string Supertemplate
        {
            get 
            {
                // Null is turned into "" on read, so bindings and SearchPresets never receive
                // null.
                if (_supertemplate == null)
                {
                    _supertemplate = "";
                }
                return _supertemplate;
                
            }
            set 
            {
                // Assigning null after the getter has stored "" counts as a change, and the getter
                // turns it back into "".
                if (_supertemplate != value)
                {
                    _supertemplate = value;
                    // Example: Supertemplate "  " with Tipologia "A" enables search; both empty or
                    // whitespace disables it.
                    if (!string.IsNullOrWhiteSpace(this.Supertemplate) || !string.IsNullOrWhiteSpace(this.Tipologia))
                    {
                        this.CanSearchPreset = true;
                    }else
                    {
                        this.CanSearchPreset = false;
                    }
                    
                    OnPropertyChanged("Supertemplate");
                }
            }
        }

        public string Tipologia
        {
            get
            {
                if (_tipologia == null)
                {
                    _tipologia = "";
                }
                return _tipologia;
            }
            set
            {
                // Mirrors the Supertemplate setter, so either field can enable the search.
                if (_tipologia != value)
                {
                    _tipologia = value;
                    if (!string.IsNullOrWhiteSpace(this.Supertemplate) || !string.IsNullOrWhiteSpace(this.Tipologia))
                    {
                        this.CanSearchPreset = true;
                    }
                    else
                    {
                        this.CanSearchPreset = false;
                    }
                    OnPropertyChanged("Tipologia");
                }
            }
        }
        public ObservableCollection<ricercaPresetsOUTPresetsPreset> Presets
        {
            get 
            {
                if (_presets == null)
                {
                    _presets = new ObservableCollection<ricercaPresetsOUTPresetsPreset>();
                }
                return _presets;
            }
            set
            {
                _presets = value;
                OnPropertyChanged("Presets");
            }
        }

        public bool CanSearchPreset
        {
            get { return _canSearchPreset; }
            set 
            {
                // Notifies only on an actual change, so repeated recomputation from the two
                // setters stays silent.
                if (_canSearchPreset != value)
                {
                    _canSearchPreset = value;
                    OnPropertyChanged("CanSearchPreset");
                }
                
            }
        }

        /// <summary>
        /// Plain auto-property, so changes raise no PropertyChanged.
        /// </summary>
        public bool CanGetPresetsDetail
        {   
            get;
            set;
        }

        public ICommand RicercaPresetsCommand
        {
            get
            {
                if (_ricercaPresetsCommand == null)
                {
                    // The canExecute delegate reads CanSearchPreset, which the Supertemplate and
                    // Tipologia setters keep up to date.
                    _ricercaPresetsCommand = new RelayCommand(param => this.RicercaPresets(param), 
                        param => this.CanSearchPreset);
                }
                return _ricercaPresetsCommand;
            }
        }

        public ICommand CampiDetailsCommand
        {
            get
            {
                if (_campiDetailsCommand == null)
                {
                    // The parameter is expected to be a ricercaPresetsOUTPresetsPreset row; the as
                    // cast passes null on for any other type.
                    _campiDetailsCommand = new RelayCommand(param => this.GetPresetsDetail(param));
                }
                return _campiDetailsCommand;
            }
        }

        public ICommand CampiDeleteCommand
        {
            get
            {
                if (_campiDeleteCommand == null)
                {
                    _campiDeleteCommand = new RelayCommand(param => this.DeletePreset(param));
                }
                return _campiDeleteCommand;
            }
        }

        // metodi
        public GestionePresetsStart()
        {
            // Assigns through the Supertemplates setter, so both the shared list and this view
            // model's notification are updated; the list holds each "SUPERTEMPLATE" text wrapped
            // in a StringWrapper.
            this.DropdownTexts.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals("Dictionary"))
                {
                    this.Supertemplates = new ObservableCollectionWithCurrent<StringWrapper>(
                        DropdownTexts.GetDropdownText("SUPERTEMPLATE").Select(xx => new StringWrapper(xx)));
                }
            };
        }
        private void RicercaPresets(object param)
        {
            // The handler is attached before the request starts so that the response event finds
            // it; it removes itself on the first response.
            this.PresetsDM.PresetsReceived += PresetsDM_PresetsReceived;
            this.IsBusy = true;
            this.PresetsDM.SearchPresets(Tipologia,Supertemplate);
        }
        private void GetPresetsDetail(object param)
        {
            this.PresetsDM.PresetReceived += PresetsDM_PresetReceived;
            this.IsBusy = true;
            this.PresetsDM.GetPresetDetails(param as ricercaPresetsOUTPresetsPreset);
        }

        private void DeletePreset(object param)
        {
            this.PresetsDM.PresetDeleted += PresetDM_PresetDeleted;
            this.IsBusy = true;
            // As with details, a non-preset parameter reaches DeletePreset as null.
            this.PresetsDM.DeletePreset(param as ricercaPresetsOUTPresetsPreset);
        }

        private void PresetsDM_PresetsReceived(ObservableCollection<ricercaPresetsOUTPresetsPreset> obj)
        {
            //sgancio l'evento
            this.PresetsDM.PresetsReceived -= PresetsDM_PresetsReceived;
            this.IsBusy = false;
            //presa in carico della risposta
            //svuoto e rilavoro la ObservableCollection Presets.
            if (this.Presets != null)
            {
                // Refills the existing collection in place rather than replacing it, so bindings
                // keep the same instance and need no Presets notification.
                this.Presets.Clear();
                foreach (ricercaPresetsOUTPresetsPreset preset in obj)
                {
                    this.Presets.Add(preset);
                }
            }
        }
        private void PresetsDM_PresetReceived(preset obj)
        {   
            //sgancio l'evento
            this.PresetsDM.PresetReceived -= PresetsDM_PresetReceived;
            this.IsBusy = false;
        }

        /// <summary>
        /// Same one-shot pattern as the other handlers: it detaches, then ends the busy state,
        /// leaving the Presets list as it was.
        /// </summary>
        void PresetDM_PresetDeleted(string obj)
        {
            this.PresetsDM.PresetDeleted -= PresetDM_PresetDeleted;
            this.IsBusy = false;
        }
    }
}
