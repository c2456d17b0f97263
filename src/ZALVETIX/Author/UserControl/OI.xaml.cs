using ZALVETIX.Author.Plugin.ViewModel;

namespace ZALVETIX.Author.UserControl
{
    /// <summary>
    /// An OI document: its own view model, the code as its name ("..." for a new one).
    /// </summary>
    public partial class OI : ZALVETIX.Author.Plugin.DocumentBase
    {
        private readonly ZALVETIX.Author.ViewModel.OI _vm = new ZALVETIX.Author.ViewModel.OI();

        public OI(string code)
        {
            DocumentName = string.IsNullOrEmpty(code) ? "..." : code;
            _vm.DocumentControl = this;
            InitializeComponent();
            DataContext = _vm;
        }

        public override DocumentViewModelBase DocVM { get { return _vm; } }
    }
}
