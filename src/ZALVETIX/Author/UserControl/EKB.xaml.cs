using ZALVETIX.Author.Plugin.ViewModel;

namespace ZALVETIX.Author.UserControl
{
    /// <summary>
    /// An EKB document: its own view model, the code as its name ("..." for a new one).
    /// </summary>
    public partial class EKB : ZALVETIX.Author.Plugin.DocumentBase
    {
        private readonly ZALVETIX.Author.ViewModel.EKB _vm = new ZALVETIX.Author.ViewModel.EKB();

        public EKB(string code)
        {
            DocumentName = string.IsNullOrEmpty(code) ? "..." : code;
            _vm.DocumentControl = this;
            InitializeComponent();
            DataContext = _vm;
        }

        public override DocumentViewModelBase DocVM { get { return _vm; } }
    }
}
