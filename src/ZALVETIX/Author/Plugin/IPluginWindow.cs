/*
 * Plugin window contract that notifies property changes and exposes the plugin user controls it
 * holds.
 */
using ZALRANEX.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZALVETIX.Author.Plugin
{
    public interface IPluginWindow : IPlugin, INotifyPropertyChanged
    {
        IList<IPluginUserControl> Controls { get; }
    }
}
