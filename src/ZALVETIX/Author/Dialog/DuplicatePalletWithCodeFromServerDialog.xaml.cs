/*
 * A WPF window whose content is declared in its XAML markup.
 */
using System.Windows;

namespace ZALVETIX.Author.Dialog
{
    public partial class DuplicatePalletWithCodeFromServerDialog : Window
    {
        public DuplicatePalletWithCodeFromServerDialog()
        {
            // Builds the XAML-declared elements; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
