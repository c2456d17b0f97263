using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MVVm.Core;

namespace ZALVETIX.Author.Plugin
{
    /// <summary>
    /// What a plug-in window shows: the menus built from the menu item plug-ins (one per
    /// MenuGroup, labelled with the group key's translation, items in the order given), the
    /// panels among them and the open documents.
    /// </summary>
    public class WindowBase : ViewModelBase, IPluginWindow
    {
        private readonly ObservableCollection<IPluginUserControl> _controls = new ObservableCollection<IPluginUserControl>();
        private readonly ObservableCollection<IPluginDocument> _documents = new ObservableCollection<IPluginDocument>();
        private readonly ObservableCollection<IPluginMenuItem> _menus = new ObservableCollection<IPluginMenuItem>();
        private object _activeDocument;

        public string Name { get; set; }

        public IList<IPluginUserControl> Controls { get { return _controls; } }

        public ObservableCollection<IPluginDocument> Documents { get { return _documents; } }

        public ObservableCollection<IPluginMenuItem> Menus { get { return _menus; } }

        /// <summary>
        /// The document shown in front; every open document's view model learns whether it is the
        /// current one.
        /// </summary>
        public object ActiveDocument
        {
            get { return _activeDocument; }
            set
            {
                _activeDocument = value;
                foreach (var d in _documents.Where(d => d.DocVM != null))
                    d.DocVM.IsCurrentDocument = d == value;
                OnPropertyChanged("ActiveDocument");
            }
        }

        /// <summary>
        /// Items without a group belong to no menu; documents are never menu entries or panels.
        /// </summary>
        public void Load(IEnumerable<IPluginMenuItem> items)
        {
            var list = items.Where(i => !(i is IPluginDocument)).ToList();
            foreach (var group in list.Where(i => !string.IsNullOrEmpty(i.MenuGroup)).GroupBy(i => i.MenuGroup))
            {
                var menu = new MenuItem(group.Key);
                foreach (var item in group)
                    menu.MenuItems.Add(item);
                _menus.Add(menu);
            }
            foreach (var control in list.OfType<IPluginUserControl>())
                _controls.Add(control);
        }
    }
}
