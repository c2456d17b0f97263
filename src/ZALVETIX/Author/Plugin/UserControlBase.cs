using System;
using System.Collections.Generic;
using System.ComponentModel;
using MVVm.Core;
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;

namespace ZALVETIX.Author.Plugin
{
    /// <summary>
    /// A panel plug-in: a WPF user control that the main window docks by its Name and lists in the
    /// menu named by MenuGroup (View by default) under the translation of LabelKey. Activate asks
    /// the main window to show the panel at start. Its mediator sinks are registered when it is
    /// built.
    /// </summary>
    public abstract class UserControlBase : System.Windows.Controls.UserControl, IPluginUserControl, INotifyPropertyChanged
    {
        public const string MENU_GROUP_VIEW = "MF_MENU_VIEW";

        private readonly List<IPluginMenuItem> _menuItems = new List<IPluginMenuItem>();
        private string _label;
        private string _labelKey;
        private string _menuGroup = MENU_GROUP_VIEW;
        private bool _isBusy;

        protected UserControlBase()
        {
            Mediator.Register(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Mediator Mediator { get { return Mediator.Instance; } }

        public ITranslationItems T { get { return EntryPoint.Instance.Container.GetInstance<ITranslationItems>(); } }

        public ILogWrapper l { get { return EntryPoint.Instance.Container.GetInstance<ILogWrapper>(); } }

        public IDropdownTexts DropdownTexts { get { return EntryPoint.Instance.Container.TryGetInstance<IDropdownTexts>(); } }

        /// <summary>
        /// The tab and menu text: the label set in code, else the translation of LabelKey.
        /// </summary>
        public string Label
        {
            get { return _label ?? (string.IsNullOrEmpty(_labelKey) ? Name : T[_labelKey].CurrentValue); }
            set { _label = value; OnPropertyChanged("Label"); }
        }

        public string LabelKey
        {
            get { return _labelKey; }
            set { _labelKey = value; OnPropertyChanged("LabelKey"); OnPropertyChanged("Label"); }
        }

        public string MenuKey { get { return LabelKey; } }

        public string MenuGroup
        {
            get { return _menuGroup; }
            set { _menuGroup = value; }
        }

        public bool Activate { get; set; }

        public string IconUri { get; set; }

        public bool IsSeparator { get { return false; } }

        public bool IsCheckable { get { return false; } }

        public IList<IPluginMenuItem> MenuItems { get { return _menuItems; } }

        public Object Container { get; set; }

        public bool Visible { get { return IsVisible; } }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }
    }
}
