using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using ZALVETIX.Author.ViewModel;

namespace ZALVETIX.Author.UserControl
{
    /// <summary>
    /// The document editor of the EKB and OI views: hands its tree to the view model and keeps the
    /// view model's CurrentNode on the selected node.
    /// </summary>
    public partial class DocumentEditor : System.Windows.Controls.UserControl
    {
        public DocumentEditor()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                var vm = e.NewValue as SharedEkbsOis;
                if (vm != null)
                    vm.ItemsControl = tree;
            };
        }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var vm = DataContext as SharedEkbsOis;
            if (vm != null)
                vm.CurrentNode = e.NewValue as XmlElement;
        }

        /// <summary>
        /// The translation of the selected node, shown in a popup.
        /// </summary>
        private void Translation_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SharedEkbsOis;
            if (vm == null || vm.CurrentNode == null)
                return;
            vm.GetTranslatedContent(vm.CurrentNode);
            translation.IsOpen = true;
        }

        private void CanvasList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var vm = DataContext as SharedEkbsOis;
            string canvas = canvasList.SelectedItem as string;
            if (vm != null && canvas != null && vm.InserireOICanvasCommand.CanExecute(canvas))
                vm.InserireOICanvasCommand.Execute(canvas);
        }
    }

    /// <summary>
    /// A tabella is shown as its table document, every other node as its name and value.
    /// </summary>
    public class XmlNodeTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            var node = item as XmlNode;
            if (element == null || node == null)
                return null;
            return element.FindResource(node.LocalName == "tabella" ? "tableTemplate" : "nodeTemplate") as DataTemplate;
        }
    }
}
