/*
 * A WPF window whose layout comes only from its XAML.
 */
using System.Windows;

namespace ZALVETIX.Author.Dialog
{
    public partial class UnitHistoryCustomDialog : Window
    {
        public UnitHistoryCustomDialog()
        {
            InitializeComponent();
        }
    }
}
