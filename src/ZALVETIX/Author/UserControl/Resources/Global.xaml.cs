/*
 * Code-behind for a shared resource dictionary whose handlers serve editing controls bound to XML
 * nodes. Combo boxes and text boxes whose Tag holds a SharedEkbsOis set its CanDrag to false while
 * the left button is down and back to true on release, so pressing inside them does not start a
 * drag. Picking a node in a list hands it to the EKB or OI view model. The language combo box
 * writes an xml:lang attribute, mapping display names to tags through the translations pallet.
 */
namespace ZALVETIX.Author.UserControl.Resources
{
    using ZALRANEX.GUI.Utils;
    using ZALRANEX.Plugin.DI;
    using ZALVETIX.Author.ViewModel;
    using ZALVETIX.Schema.ConfigurationPallet;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for Global.xaml
    /// </summary>
    public partial class Global : ResourceDictionary
    {
        /// <summary>
        /// Filled by MyHitTestResult during table_PreviewMouseLeftButtonUp and cleared before each
        /// test, so it holds only the visuals under the latest release.
        /// </summary>
        private List<DependencyObject> hitResultsList = new List<DependencyObject>();

        /// <summary>
        /// Reread from the DI container on every access; null when the translations pallet key is
        /// missing or its entry is null.
        /// </summary>
        private SettingsLang settingsLang
        {
            get
            {
                var settings = (ZALRANEX.Plugin.IZalvetixSettings)EntryPoint.Instance.Container.GetInstance<ZALRANEX.Plugin.ISettings>();
                if (!settings.ConfigurationPallets.ContainsKey("ZALRANEX-PIM_Settings_Translations") || settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Translations"] == null) return null;
                return (SettingsLang)settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Translations"];
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<string> items = new List<string>();

            if (e.AddedItems.Count > 0)
            {
                string url = e.AddedItems[0].ToString();
                if (!string.IsNullOrEmpty(url))
                {
                }
            }
        }

        /// <summary>
        /// Marks the drag-leave event handled for any combo box, whatever its Tag holds.
        /// </summary>
        private void ComboBox_DragLeave(object sender, DragEventArgs e)
        {
            if (sender is ComboBox)
            {
                ComboBox cmbb = sender as ComboBox;
                if (cmbb.Tag != null)
                {
                    string type = cmbb.Tag.GetType().ToString();
                }
                e.Handled = true;
            }
        }

        private void ComboBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any exception here is only written to the console, so it does not escape the mouse
            // handler.
            try
            {
                // DragDrop in ekb or oi is managed on combobox or textbox or on descichild level in xaml file
                if (sender is ComboBox)
                {
                    // Set dragable disable for ekb or oi
                    ComboBox cmbb = sender as ComboBox;
                    if (cmbb.Tag != null)
                    {
                        object lProperty = cmbb.Tag;
                        // Paired with the button-up handler, which sets CanDrag back to true; both
                        // handlers must stay in step, or dragging is left switched off.
                        if (lProperty is SharedEkbsOis) (lProperty as SharedEkbsOis).DragDrop.CanDrag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void ComboBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragDrop in ekb or oi is managed on combobox or textbox or on descichild level in xaml file
                if (sender is ComboBox)
                {
                    // Set dragable enable for ekb or oi
                    ComboBox cmbb = sender as ComboBox;
                    if (cmbb.Tag != null)
                    {
                        object lProperty = cmbb.Tag;
                        if (lProperty is SharedEkbsOis) (lProperty as SharedEkbsOis).DragDrop.CanDrag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the combo box pair, the text box handlers have no try/catch, so an exception from
        /// the tag object propagates out of the handler.
        /// </summary>
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragDrop in ekb or oi is managed on combobox or textbox or on descichild level in xaml file
            if (sender is TextBox)
            {
                // Set dragable disable for ekb or oi
                TextBox txtb = sender as TextBox;
                if (txtb.Tag != null)
                {
                    object lProperty = txtb.Tag;
                    if (lProperty is SharedEkbsOis) (lProperty as SharedEkbsOis).DragDrop.CanDrag = false;
                }
            }
        }

        private void TextBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // DragDrop in ekb or oi is managed on combobox or textbox or on descichild level in xaml file
            if (sender is TextBox)
            {
                // Set dragable enable for ekb or oi
                TextBox txtb = sender as TextBox;
                if (txtb.Tag != null)
                {
                    object lProperty = txtb.Tag;
                    if (lProperty is SharedEkbsOis) (lProperty as SharedEkbsOis).DragDrop.CanDrag = true;
                }
            }
        }

        /// <summary>
        /// Created on first access through VM_ekb and reused after that for the life of this
        /// dictionary.
        /// </summary>
        private EKB _vm_ekb;

        /// <summary>
        /// Resolved lazily from the DI container, so nothing is requested until a selection first
        /// needs it.
        /// </summary>
        public EKB VM_ekb
        {
            get
            {
                if (_vm_ekb == null)
                {
                    _vm_ekb = EntryPoint.Instance.Container.GetInstance<EKB>();
                }
                return _vm_ekb;
            }
        }

        private OI _vm_oi;

        public OI VM_oi
        {
            get
            {
                if (_vm_oi == null)
                {
                    _vm_oi = EntryPoint.Instance.Container.GetInstance<OI>();
                }
                return _vm_oi;

            }
        }

        /// <summary>
        /// Routes the selected XML node by its document's root element. If the root's lower-cased
        /// local name contains "ekb", the node goes to the EKB view model, otherwise to the OI one;
        /// for example, a root named "EKBRoot" selects EKB. A node that is not an XmlElement is
        /// assigned as null.
        /// </summary>
        private void ItemsInEdit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox)
            {
                ListBox lb = sender as ListBox;
                if (lb.SelectedItem is System.Xml.XmlNode)
                {
                    System.Xml.XmlNode elm = lb.SelectedItem as System.Xml.XmlNode;
                    if (elm.OwnerDocument.DocumentElement.LocalName.ToLower().Contains("ekb"))
                    {
                        VM_ekb.CurrentNode = elm as System.Xml.XmlElement;
                    }
                    else
                    {
                        VM_oi.CurrentNode = elm as System.Xml.XmlElement;
                    }

                }
            }
            e.ToString();
        }

        /// <summary>
        /// Selects the TreeViewItem that ControlHelper finds among the pressed element's visual
        /// ancestors, so a press on a child control inside an item still selects that item.
        /// </summary>
        private void TreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = ControlHelper.FindVisualAncestor<TreeViewItem>(e.OriginalSource as DependencyObject, true);
            if (treeViewItem != null) treeViewItem.IsSelected = true;
        }

        /// <summary>
        /// Loads the translated content for the tag object's current node, then opens a translation
        /// popup placed beside the button.
        /// </summary>
        private void OpenTranslation_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            if (bt.Tag != null)
            {
                object lProperty = bt.Tag;
                if (lProperty is SharedEkbsOis) (lProperty as SharedEkbsOis).GetTranslatedContent((lProperty as SharedEkbsOis).CurrentNode);
            }
            // The button must sit directly in a StackPanel that also holds the translation popups.
            StackPanel spArticolo = VisualTreeHelper.GetParent(bt) as StackPanel;
            for (int k = 0; k < spArticolo.Children.Count; k++)
            {
                System.Windows.Controls.Primitives.Popup popupTraduzione = spArticolo.Children[k] as System.Windows.Controls.Primitives.Popup;
                if (popupTraduzione != null)
                    if (popupTraduzione.Name == "popupRWTranslation" || popupTraduzione.Name == "popupROTranslation")
                    {
                        // Only the first popup named popupRWTranslation or popupROTranslation is
                        // handled: it is opened if closed, and the loop ends either way, so an
                        // open popup stays open and later matches are skipped.
                        if (!popupTraduzione.IsOpen)
                        {
                            popupTraduzione.IsOpen = true;
                            break;
                        }
                        break;
                    }
            }
        }

        private void ComboBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every text change of the language combo box. It rewrites the xml:lang attribute
        /// of the natura_OI child of the box's XmlElement data context, found with the namespace
        /// manager of the SharedEkbsOis held in Tag.
        /// </summary>
        private void ComboBox_TextUpdate(object sender, TextChangedEventArgs e)
        {
            Console.WriteLine(sender.GetType());
            // Aggiornamento attributo xml:lang:
            // Controllo del contenuto combobox testo se le lingue sono impostate. 
            // se sono impostate recuperiamo tag e aggiorniamo l'attributo

            System.Windows.Controls.ComboBox cmb = sender as System.Windows.Controls.ComboBox;
            SharedEkbsOis sharedEkbsOis = null;
            if (cmb != null)
            {
                System.Xml.XmlElement ct1 = cmb.DataContext as System.Xml.XmlElement;
                if (ct1 != null)
                {
                    if (cmb.Tag != null)
                    {
                        object lProperty = cmb.Tag;
                        if (lProperty is SharedEkbsOis) sharedEkbsOis = lProperty as SharedEkbsOis;
                    }

                    if (sharedEkbsOis != null)
                    {
                        // Get child node langs
                        System.Xml.XmlNode natura_OI = ct1.SelectSingleNode("child::ns:natura_OI", sharedEkbsOis.NSMan);
                        // When that child is missing, nothing is written and the element is left
                        // as it was.
                        if (natura_OI != null)
                        {
                            // Get text from combobox. 
                            // Check out ztag lang 
                            string txt = cmb.Text;
                            string txt_xmlLang = null;
                            if (txt != null)
                            {
                                if (settingsLang != null && settingsLang.langs.Count > 0)
                                {
                                    // The text is matched against display names, and the first
                                    // match supplies the tag. Text equal to a language's name
                                    // writes that language's tag; text that matches no name is
                                    // written exactly as typed.
                                    IEnumerable<Lang> descrLangs = settingsLang.langs.Where(l => l.name == txt);
                                    if (descrLangs.Count() > 0) txt_xmlLang = descrLangs.First().tag;
                                }
                            }
                            // Set t_lang attribute to natura_OI element
                            (natura_OI as System.Xml.XmlElement).SetAttribute("xml:lang", txt_xmlLang ?? txt);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Collects every visual under the release point, measured relative to the table itself,
        /// and writes the count to the console.
        /// </summary>
        private void table_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            sender.ToString();

            Point hitPoint = e.GetPosition((UIElement)sender);

            hitResultsList.Clear();
            VisualTreeHelper.HitTest((System.Windows.Media.Visual)sender, null, new HitTestResultCallback(MyHitTestResult), new PointHitTestParameters(hitPoint));


            if (hitResultsList.Count > 0)
            {
                Console.WriteLine("Number of Visuals Hit: " + hitResultsList.Count);
            }
        }

        /// <summary>
        /// Returning Continue keeps the hit test going, so every visual under the point is added,
        /// not just the topmost one.
        /// </summary>
        private HitTestResultBehavior MyHitTestResult(HitTestResult result)
        {
            hitResultsList.Add(result.VisualHit);
            return HitTestResultBehavior.Continue;
        }
    }
}
