using System;
using System.Linq;
using System.Windows;
using MVVm.Core;
using ZALRANEX.Logger;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;

namespace ZALVETIX.Author
{
    /// <summary>
    /// The Author's main window: a menu per menu group of the plug-ins, the panels and documents
    /// docked in the AvalonDockHost, and the sinks of the "ZALVETIX.Author.MainWindow.*" messages.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly WindowBase _vm = new WindowBase { Name = "ZALVETIX.Author.MainWindow" };

        public MainWindow()
        {
            InitializeComponent();
            _vm.Load(EntryPoint.Instance.Container.GetAllInstances<IPluginMenuItem>());
            foreach (IPluginMenuItem menu in _vm.Menus)
                mainMenu.Items.Add(MenuEntry(menu));
            DataContext = _vm;
            Mediator.Instance.Register(this);

            // Panels start hidden; those asking to be active are shown once the dock is ready.
            dockHost.AvalonDockLoaded += (s, e) =>
            {
                foreach (var panel in _vm.Controls.OfType<UserControlBase>().Where(c => c.Activate))
                    dockHost.ShowPanel(panel);
            };
            // A closed document leaves the list once its tab is gone, and its view model stops
            // acting on messages.
            dockHost.DocumentClosing += (s, e) => Dispatcher.BeginInvoke(new Action(() =>
            {
                var doc = e.Document as IPluginDocument;
                _vm.Documents.Remove(doc);
                doc?.DocVM?.Release();
            }));
            Loaded += (s, e) =>
            {
                try
                {
                    SharedInstances.Globals.Item.StartMainWorker();
                }
                catch (Exception ex)
                {
                    EntryPoint.Instance.Container.GetInstance<ILogWrapper>().error(ex, ex.Message);
                }
            };
        }

        /// <summary>
        /// A menu (its items below it), a separator, a panel's entry that shows the panel, or an
        /// entry that runs its command.
        /// </summary>
        private object MenuEntry(IPluginMenuItem item)
        {
            if (item.IsSeparator)
                return new System.Windows.Controls.Separator();
            var entry = new System.Windows.Controls.MenuItem { Header = item.Label };
            foreach (IPluginMenuItem child in item.MenuItems)
                entry.Items.Add(MenuEntry(child));
            var panel = item as IPluginUserControl;
            if (panel != null)
                entry.Click += (s, e) => dockHost.ShowPanel(panel);
            else if (item is MenuItemBase)
                entry.Command = ((MenuItemBase)item).Command;
            return entry;
        }

        private void OnUi(Action action)
        {
            if (Dispatcher.CheckAccess())
                action();
            else
                Dispatcher.Invoke(action);
        }

        /// <summary>
        /// The open document of that kind ("EKB" or "OI") showing the code ("..." for none).
        /// </summary>
        private DocumentBase FindDocument(string kind, string code)
        {
            string name = string.IsNullOrEmpty(code) ? "..." : code;
            return _vm.Documents.OfType<DocumentBase>().FirstOrDefault(d => d.DocumentName == name
                && (kind == "EKB" ? d.DocVM is IEkbViewModel : d.DocVM is IOiViewModel));
        }

        [MediatorMessageSink("Add.Document")]
        private void AddDocument(object document)
        {
            var doc = document as IPluginDocument;
            if (doc == null)
                return;
            OnUi(() =>
            {
                _vm.Documents.Add(doc);
                _vm.ActiveDocument = doc;
            });
        }

        /// <summary>
        /// { view, code }: "EKB"/"OI" brings the document with that code to front, opening a new
        /// one through the New menu items when it is not open; any other view is a panel's Name.
        /// </summary>
        [MediatorMessageSink("ZALVETIX.Author.MainWindow.ShowView")]
        private void ShowView(object param)
        {
            var p = param as object[];
            if (p == null || p.Length == 0)
                return;
            string view = p[0] as string;
            string code = p.Length > 1 ? p[1] as string : null;
            OnUi(() =>
            {
                if (view == "EKB" || view == "OI")
                {
                    var doc = FindDocument(view, code);
                    if (doc == null)
                    {
                        Mediator.Instance.NotifyColleagues("ZALVETIX.Author.MainWindow.NewDoc", new string[] { view, code });
                        doc = FindDocument(view, code);
                    }
                    if (doc != null)
                    {
                        dockHost.ShowPanel(doc);
                        _vm.ActiveDocument = doc;
                    }
                }
                else
                {
                    var panel = _vm.Controls.FirstOrDefault(c => c.Name == view);
                    if (panel != null)
                        dockHost.ShowPanel(panel);
                }
            });
        }

        [MediatorMessageSink("ZALVETIX.Author.MainWindow.BringToFront")]
        private void BringToFront(object dummy)
        {
            OnUi(() =>
            {
                if (WindowState == WindowState.Minimized)
                    WindowState = WindowState.Normal;
                Activate();
                Topmost = true;
                Topmost = false;
            });
        }

        [MediatorMessageSink("MF_MENU_FILE_EKB_DUPLICA")]
        private void DuplicateEKB(object dummy)
        {
            SendToCurrentDocument("ZALVETIX.Author.MainWindow.DuplicateEKB");
        }

        [MediatorMessageSink("MF_MENU_FILE_EKB_DUPLICA_C")]
        private void ControlledDuplicateEKB(object dummy)
        {
            SendToCurrentDocument("ZALVETIX.Author.MainWindow.ControlledDuplicateEKB");
        }

        /// <summary>
        /// Sends { code of the active document }; only that document's view model acts on it.
        /// </summary>
        private void SendToCurrentDocument(string message)
        {
            var doc = _vm.ActiveDocument as DocumentBase;
            if (doc != null)
                Mediator.Instance.NotifyColleagues<object>(message, new object[] { doc.DocumentName });
        }
    }
}
