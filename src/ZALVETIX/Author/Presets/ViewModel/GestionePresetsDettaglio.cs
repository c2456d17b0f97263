/*
 * Keeps the preset the detail view binds to, replaced whenever the presets data model raises
 * PresetReceived, plus a flag whose changes are announced to bindings.
 */
using MVVm.Core;
using ZALRANEX.Plugin.DI;
using ZALVETIX.WS.Utils.Presets;

namespace ZALVETIX.Author.Presets.ViewModel
{
    /// <summary>
    /// The preset shown by the detail view and its panels: the one the data model last received.
    /// </summary>
    public class GestionePresetsDettaglio : ViewModelBase
    {
        private preset _preset;
        private bool _isGestionePresetsDettaglio;

        public GestionePresetsDettaglio()
        {
            // On an error, cancel or empty reply the data model sends a new empty preset, so
            // Preset is still replaced.
            EntryPoint.Instance.Container.GetInstance<DataModel.Presets>().PresetReceived += p => Preset = p;
        }

        public preset Preset
        {
            get { return _preset; }
            set
            {
                // Every assignment raises PropertyChanged, even of the same preset.
                _preset = value;
                OnPropertyChanged("Preset");
            }
        }

        public bool IsGestionePresetsDettaglio
        {
            get { return _isGestionePresetsDettaglio; }
            set
            {
                _isGestionePresetsDettaglio = value;
                OnPropertyChanged("IsGestionePresetsDettaglio");
            }
        }
    }
}
