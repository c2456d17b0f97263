/*
 * Combines the plugin and user-control contracts with a document flag and the document's view
 * model.
 */
using ZALRANEX.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;
using System;

namespace ZALVETIX.Author.Plugin
{
    public interface IPluginDocument : IPlugin, IPluginUserControl
    {
        Boolean IsDocument { get; }

        DocumentViewModelBase DocVM { get; }
    }

}
