/*
 * A WPF window built entirely from its XAML markup.
 */
using System.Windows;

namespace ZALVETIX.Author.Dialog
{
    public partial class RiferimentiEKBDialog : Window
    {
        public RiferimentiEKBDialog()
        {
            InitializeComponent();
        }
    }
}
