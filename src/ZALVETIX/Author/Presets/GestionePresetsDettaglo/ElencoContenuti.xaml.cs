/*
 * Code-behind for a user control that sets its DataContext to the GestionePresetsDettaglio view
 * model resolved from the DI container, after InitializeComponent has built the XAML tree.
 */
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.ViewModel;
using System.Windows.Controls;

namespace ZALVETIX.Author.Presets.GestionePresetsDettaglo
{
    /// <summary>
    /// Interaction logic for ElencoContenuti.xaml
    /// </summary>
    public partial class ElencoContenuti : System.Windows.Controls.UserControl
    {
        public ElencoContenuti()
        {
            InitializeComponent();
            this.DataContext = VM;
        }

        /// <summary>
        /// Asks the container on every read; whether this is a shared instance depends on the
        /// container registration.
        /// </summary>
        public ViewModel.GestionePresetsDettaglio VM{ get { return EntryPoint.Instance.Container.GetInstance<ViewModel.GestionePresetsDettaglio>(); } }
    }
}
