using System;
using System.Collections.Generic;
using System.Windows.Input;
using MVVm.Core;
using ZALRANEX.Plugin;

namespace ZALVETIX.Author.Plugin
{
    /// <summary>
    /// A menu entry plug-in: the main window puts it in the menu named by MenuGroup, labelled with
    /// the translation of MenuKey, and runs Command when it is clicked. Its mediator sinks are
    /// registered when it is built.
    /// </summary>
    public abstract class MenuItemBase : ViewModelBase, IPluginMenuItem
    {
        private readonly List<IPluginMenuItem> _menuItems = new List<IPluginMenuItem>();

        protected MenuItemBase()
        {
            Mediator.Register(this);
        }

        public Mediator Mediator { get { return Mediator.Instance; } }

        public ITranslationItems T { get { return ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ITranslationItems>(); } }

        public abstract string MenuKey { get; }

        public abstract string MenuGroup { get; }

        public virtual ICommand Command { get { return null; } }

        public virtual bool IsSeparator { get { return false; } }

        public bool IsCheckable { get { return false; } }

        public string Label { get { return string.IsNullOrEmpty(MenuKey) ? "" : T[MenuKey].CurrentValue; } }

        public IList<IPluginMenuItem> MenuItems { get { return _menuItems; } }
    }
}
