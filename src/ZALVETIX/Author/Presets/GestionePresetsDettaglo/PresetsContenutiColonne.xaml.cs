/*
 * Code-behind for a user control that sets its DataContext to the GestionePresetsDettaglio view
 * model resolved through the DI container, after InitializeComponent has run.
 */
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.ViewModel;
using System.Windows.Controls;

namespace ZALVETIX.Author.Presets.GestionePresetsDettaglo
{
    /// <summary>
    /// Interaction logic for PresetsContenutiColonne.xaml
    /// </summary>
    public partial class PresetsContenutiColonne : System.Windows.Controls.UserControl
    {
        public PresetsContenutiColonne()
        {
            InitializeComponent();
            this.DataContext = VM;
        }

        /// <summary>
        /// Each read asks the container again; the constructor reads it once, and that value
        /// becomes the binding source.
        /// </summary>
        public ViewModel.GestionePresetsDettaglio VM { get { return EntryPoint.Instance.Container.GetInstance<ViewModel.GestionePresetsDettaglio>(); } }
    }
}
