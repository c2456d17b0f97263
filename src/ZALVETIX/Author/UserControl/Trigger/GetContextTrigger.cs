/*
 * Trigger action that sets the bound VM's CurrentNode to the associated element's data context and
 * marks the routed event handled.
 */
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using System.Windows;
using System.Windows.Interactivity;
using System.Xml;

namespace ZALVETIX.Author.UserControl.Trigger
{
    public class GetContextTrigger : TriggerAction<FrameworkElement>
    {

        public static readonly DependencyProperty VMProperty =
    DependencyProperty.Register("VM", typeof(XmlMementoBase), typeof(GetContextTrigger), new UIPropertyMetadata(null));

        public XmlMementoBase VM
        {

            get { return (XmlMementoBase)GetValue(VMProperty); }

            set { SetValue(VMProperty, value); }

        }

        protected override void Invoke(object param)
        {
            if (VM != null && AssociatedObject.DataContext != null)
            {
                RoutedEventArgs e = param as RoutedEventArgs;
                // A DataContext that is not an XmlElement sets CurrentNode to null.
                VM.CurrentNode = AssociatedObject.DataContext as XmlElement;
                // Marking it handled stops the routed event at this element.
                e.Handled = true;
            }
        }
    }
}
