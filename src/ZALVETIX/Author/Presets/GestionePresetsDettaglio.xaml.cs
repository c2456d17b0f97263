/*
 * Detail view whose DataContext is the detail view model. The view model is resolved from the
 * shared container on first access to GestionePresetsDettaglioVM and then cached in _vm.
 */
using System.Windows;
using System.Windows.Controls;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.ViewModel;
using ZALVETIX.Services.Client;

namespace ZALVETIX.Author.Presets
{
    /// <summary>
    /// Interaction logic for GestionePresetsDettaglio.xaml
    /// </summary>
    public partial class GestionePresetsDettaglio : System.Windows.Controls.UserControl
    {
        ZALVETIX.Author.Presets.ViewModel.GestionePresetsDettaglio _vm;

        public ZALVETIX.Author.Presets.ViewModel.GestionePresetsDettaglio GestionePresetsDettaglioVM
        {
            get
            {
                if (_vm == null)
                {
                    _vm = EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.Presets.ViewModel.GestionePresetsDettaglio>();
                }
                return _vm;
            }
        }

        public GestionePresetsDettaglio()
        {
            InitializeComponent();
            // Because DIBootstrapper and GestionePresets register this view model as a singleton,
            // this control shares its instance with any other resolution from the same container.
            DataContext = GestionePresetsDettaglioVM;

           

        }


    }
}
