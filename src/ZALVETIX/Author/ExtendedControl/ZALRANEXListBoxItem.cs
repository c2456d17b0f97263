/*
 * Defines a list box item with a bool IsInEditMode dependency property, registered without a
 * change callback, that styles and bindings can set per item.
 */
using System.Windows;
using System.Windows.Controls;


namespace ZALVETIX.Author.ExtendedControl
{
    public class ZALRANEXListBoxItem:ListBoxItem
    {
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool),
            typeof(ZALRANEXListBoxItem), new UIPropertyMetadata((PropertyChangedCallback)null));    

        /// <summary>
        /// The wrapper only reads and writes the dependency property value.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)this.GetValue(IsInEditModeProperty); }
            set { this.SetValue(IsInEditModeProperty, value); }
        }



    }
}
