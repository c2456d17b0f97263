/*
 * Holds data shared by the presets screens: the supertemplate dropdown list and a cached
 * XmlNamespaceManager. Globals.Item returns the one SharedItems instance from Singleton, and both
 * DropDownItems and GestionePresetsStart read and replace the list through it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using MVVm.Core;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALRANEX;
using ZALRANEX.Logger;

namespace ZALVETIX.Author.Presets.SharedInstances
{
    public class DropDownItems
    {
        public ObservableCollection<StringWrapper> Supertemplates { get { return Globals.Item.SupertemplatesDropDownItems; } }
        private DropDownItems()
        {

        }
    }

    public static class Globals
    {
        public static SharedItems Item { get { return Singleton<SharedItems>.Instance; } }
    }
    public class SharedItems : MVVm.Core.MediatorEnabledViewModel<object>
    {
        private XmlNamespaceManager nsman;
        private ObservableCollectionWithCurrent<StringWrapper> _supertemplatesDropDownItems = new ObservableCollectionWithCurrent<StringWrapper>();
        private SharedItems()
        {

        }
        public ObservableCollectionWithCurrent<StringWrapper> SupertemplatesDropDownItems
        {
            get { return _supertemplatesDropDownItems; }
            // Raises no change notification itself; GestionePresetsStart.Supertemplates raises
            // PropertyChanged after it assigns the list here.
            set
            {
                _supertemplatesDropDownItems = value;
            }
        }
        /// <summary>
        /// Built on first read and reused afterwards, mapping the prefix "ns" so that XPath queries
        /// written with "ns:" resolve against that namespace URI.
        /// </summary>
        public XmlNamespaceManager NSMAN
        {
            get
            {
                if (nsman == null)
                {
                    nsman = new XmlNamespaceManager(new NameTable());
                    nsman.AddNamespace("ns", "http://new.webservice.namespace");
                }
                return nsman;
            }
        }
    }
}
