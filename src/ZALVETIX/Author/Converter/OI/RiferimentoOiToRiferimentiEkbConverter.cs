/*
 * Multi-value converter that finds the list of references for an OI: index 0 holds a read-only
 * collection of XmlNode whose first item is the OI, and index 1 a list of pairs from an OI id to
 * its reference strings. The OI's id child is read and matched against the pair keys, and the
 * matching pair's collection is returned. Null or wrongly typed inputs, an empty node list, an
 * empty id or an unmatched id give a new empty collection.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using ZALVETIX.Author.ViewModel;

#endregion

namespace ZALVETIX.Author.Converter.OI
{
    public class RiferimentoOiToRiferimentiEkbConverter : IMultiValueConverter
    {
        #region Public Methods and Operators

        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            var res = new ObservableCollection<string>();
            if (values != null && values[0] != null && values[1] != null)
            {
                if (values[0] is ReadOnlyObservableCollection<XmlNode>
                    && values[1] is ObservableCollection<KeyValuePair<string, ObservableCollection<string>>>)
                {
                    var mgr = new XmlNamespaceManager(new NameTable());
                    // The prefix "ns" is local to this manager; matching is on the namespace URI,
                    // so the id element must be in that namespace.
                    mgr.AddNamespace("ns", "http://new.webservice.namespace");
                    var oiNode = (values[0] as ReadOnlyObservableCollection<XmlNode>).FirstOrDefault();
                    if (oiNode != null)
                    {
                        var riferimenti = (ObservableCollection<KeyValuePair<string, ObservableCollection<string>>>)values[1];
                        // Example: an OI whose id child holds "42" returns the collection paired
                        // with key "42".
                        var oiId = oiNode.SelectSingleNode("child::ns:id", mgr).InnerText;
                        if (!string.IsNullOrEmpty(oiId))
                        {
                            var pair =
                                riferimenti.FirstOrDefault(
                                    r => r.Key == oiId);
                            // FirstOrDefault on a sequence of structs returns a pair with null key
                            // and null value when nothing matches; comparing with that default
                            // detects the miss.
                            if (!pair.Equals(default(KeyValuePair<string, ObservableCollection<string>>)))
                            {
                                // The stored collection itself is returned, so later changes to it
                                // show up in the bound target.
                                res = pair.Value;
                            }
                        }
                    }
                }
            }
            return res;
        }

        public object[] ConvertBack(
            object value,
            Type[] targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
