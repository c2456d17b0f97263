/*
 * Start view whose DataContext is the start view model. The view model is resolved from the shared
 * container on first access to GestionePresetsStartVM and then kept in _vm.
 */
using System.Windows;
using System.Windows.Controls;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.ViewModel;
using ZALVETIX.Services.Client;

namespace ZALVETIX.Author.Presets
{
    /// <summary>
    /// Interaction logic for GestionePresetsStart.xaml
    /// </summary>
    public partial class GestionePresetsStart : System.Windows.Controls.UserControl
    {
        ZALVETIX.Author.Presets.ViewModel.GestionePresetsStart _vm;

        public ZALVETIX.Author.Presets.ViewModel.GestionePresetsStart GestionePresetsStartVM
        {
            get
            {
                if (_vm == null)
                {
                    _vm = EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.Presets.ViewModel.GestionePresetsStart>();
                }
                return _vm;
            }
        }

        public GestionePresetsStart()
        {
            InitializeComponent();
            // InitializeComponent runs first so the XAML content exists before binding. The
            // singleton registration means this view shares its instance with the main view
            // model's container.
            DataContext = GestionePresetsStartVM;

           

        }
    }
}
