using System.Windows;

namespace ZALVETIX.Author
{
    /// <summary>
    /// Asks the code of a new or duplicated EKB (DataContext: ViewModel.NewEKB).
    /// </summary>
    public partial class NewEKB : Window
    {
        public NewEKB()
        {
            InitializeComponent();
        }
    }
}
