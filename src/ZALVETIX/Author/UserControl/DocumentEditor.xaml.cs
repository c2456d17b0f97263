using System.Linq;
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

        private static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        /// <summary>
        /// A map gets an item with the key chosen or typed beside the button, as a facet when
        /// checked (AddNewItemCommand: { key, facet, map }).
        /// </summary>
        private void AddMapItem_Click(object sender, RoutedEventArgs e)
        {
            var row = (Panel)((FrameworkElement)sender).Parent;
            var key = row.Children.OfType<ComboBox>().First();
            var facet = row.Children.OfType<CheckBox>().First();
            Run((DataContext as SharedEkbsOis)?.AddNewItemCommand, new object[] { key.Text, facet.IsChecked, row.DataContext });
        }

        /// <summary>
        /// A map item's key becomes a facet key, or a facet key a plain one (FacetsCommand:
        /// { key, facet, item }).
        /// </summary>
        private void Facet_Click(object sender, RoutedEventArgs e)
        {
            var item = ((FrameworkElement)sender).DataContext as XmlElement;
            if (item == null)
                return;
            string key = item.GetAttribute("key");
            Run((DataContext as SharedEkbsOis)?.FacetsCommand, new object[] { key, !key.StartsWith("faccette-"), item });
        }

        /// <summary>
        /// A map value takes the text chosen or typed beside the button (SetNewValueCommand:
        /// { text, value }).
        /// </summary>
        private void SetMapValue_Click(object sender, RoutedEventArgs e)
        {
            var row = (Panel)((FrameworkElement)sender).Parent;
            Run((DataContext as SharedEkbsOis)?.SetNewValueCommand, new object[] { row.Children.OfType<ComboBox>().First().Text, row.DataContext });
        }

        private void MeaningDescription_GotFocus(object sender, RoutedEventArgs e)
        {
            Run((DataContext as SharedEkbsOis)?.MeaningDescriptionFocus, ((FrameworkElement)sender).DataContext);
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
    /// A node is shown with the template named after it ("tabellaTemplate": its table document;
    /// units, text elements and the parts of a map have their own editors), any other as its name
    /// and value ("nodeTemplate").
    /// </summary>
    public class XmlNodeTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            var node = item as XmlNode;
            if (element == null || node == null)
                return null;
            return (element.TryFindResource(node.LocalName + "Template") ?? element.FindResource("nodeTemplate")) as DataTemplate;
        }
    }
}
