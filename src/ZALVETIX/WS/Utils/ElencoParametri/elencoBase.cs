/*
 * XML-serializable shapes for the parameter-list call: the input wraps a single elencoBase, the
 * output wraps an array of them, and each elencoBase carries three strings.
 */
using System.Xml.Serialization;

namespace ZALVETIX.WS.Utils.ElencoParametri
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elencoParametriIN
    {
        /// <summary>
        /// The same elencoBase type is used for the input and for each output item.
        /// </summary>
        public elencoBase elencoBase { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elencoParametriOUT
    {
        public elencoParametriOUTElenchiBase elenchiBase { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elencoParametriOUTElenchiBase
    {
        /// <summary>
        /// XmlElement writes each array item as a repeated elencoBase element directly inside
        /// elenchiBase, with no extra wrapper element around the array.
        /// </summary>
        [XmlElement("elencoBase")]
        public elencoBase[] elencoBase { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elencoBase
    {
        public string mandante { get; set; }

        public string tipo { get; set; }

        public string valore { get; set; }
    }
}
