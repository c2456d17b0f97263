/*
 * Maps a mapKeys root element; its repeated item children become the strings in items, in document
 * order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZALVETIX.Schema.Map
{
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class mapKeys
    {
        [XmlElement("item")]
        public List<string> items { get; set; }
    }
}
