/*
 * View model exposing an XML document paired with an XmlNamespaceManager for its prefixes.
 */
using System.ComponentModel;
using System.Xml;

namespace ZALVETIX.Author.Plugin.ViewModel
{
    public interface IEkbViewModel : INotifyPropertyChanged
    {
        XmlNamespaceManager NSMan { get; }

        XmlDocument Document { get; }
    }
}
