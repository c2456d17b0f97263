using System.Windows;

namespace ZALVETIX.Author.Presets
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // The container must be configured before InitializeComponent builds views that
            // resolve view models.
            DIBootstrapper.Bootstrap();
            InitializeComponent();
        }
    }
}
