/*
 * Code-behind for a user control that sets DataContext to the GestionePresetsDettaglio view model
 * from the DI container, once InitializeComponent has loaded the XAML.
 */
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.ViewModel;
using System.Windows.Controls;

namespace ZALVETIX.Author.Presets.GestionePresetsDettaglo
{
    /// <summary>
    /// Interaction logic for ElencoStiliPara.xaml
    /// </summary>
    public partial class ElencoStiliPara : System.Windows.Controls.UserControl
    {
        public ElencoStiliPara()
        {
            InitializeComponent();
            this.DataContext = VM;
        }

        /// <summary>
        /// Each read performs a fresh container lookup; the DataContext keeps the instance read in
        /// the constructor.
        /// </summary>
        public ViewModel.GestionePresetsDettaglio VM { get { return EntryPoint.Instance.Container.GetInstance<ViewModel.GestionePresetsDettaglio>(); } }
    }
}
