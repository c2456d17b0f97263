using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZALVETIX.Author.Plugin
{
    /// <summary>
    /// The drop-down lists by key, filled from the server's parameters. Built into the ZALRANEX
    /// assembly, since the WinForms spreadsheet reads it and must not load the WPF Author.
    /// </summary>
    public interface IDropdownTexts : IDictionary<string, ObservableCollection<string>>
    {
        ObservableCollection<string> GetDropdownText(string key);
    }
}
