using System.Collections.Generic;
using System.ComponentModel;
using MVVm.Core;

namespace ZALRANEX.Plugin
{
    /// <summary>
    /// Key/value settings of an application, read from and saved to its settings file.
    /// </summary>
    public interface ISettings : INotifyPropertyChanged
    {
        string this[string index] { get; set; }

        IDictionary<string, StringWrapper> Settings { get; set; }

        ISettaggiSpecialFolders SpecialFoldersProperty { get; }

        bool ContainsKey(string key);

        int GetSettaggi();

        bool SaveAllSettings();
    }
}
