/*
 * Plugin-supplied control that is also a menu item, with a host container, visibility, a busy flag
 * and dropdown texts.
 */
using ZALRANEX.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;
using System;

namespace ZALVETIX.Author.Plugin
{
    public interface IPluginUserControl: IPlugin, IPluginMenuItem
    {
        Object Container { get; set; }

        Boolean Visible { get; }

        Boolean IsBusy { get; set; }

        IDropdownTexts DropdownTexts { get; }
    }
}
