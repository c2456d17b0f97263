/*
 * Describes a menu entry contributed by a plugin, with change notification; entries nest through
 * MenuItems to form a tree.
 */
using ZALRANEX.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZALVETIX.Author.Plugin
{
    public interface IPluginMenuItem : INotifyPropertyChanged
    {
        Boolean IsSeparator { get; }

        Boolean IsCheckable { get; }

        String Label { get; }

        String MenuKey { get; }

        String MenuGroup { get; }

        /// <summary>
        /// Child entries, each of which may have its own children.
        /// </summary>
        IList<IPluginMenuItem> MenuItems { get; }
    }


}
