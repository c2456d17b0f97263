using System.Windows;
using System.Windows.Controls;

namespace ZALVETIX.Author.ExtendedControl
{
    public class ZALRANEXListBox: ListBox
    {
        /// <summary>
        /// Each generated item container is an ZALRANEXListBoxItem, so every item carries the
        /// IsInEditMode property.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ZALRANEXListBoxItem();
        }    

    }
}
