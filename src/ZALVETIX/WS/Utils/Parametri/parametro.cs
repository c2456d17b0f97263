/*
 * Describes, for XmlSerializer, the XML messages of a parameter web service, all in one XML
 * namespace and marked as anonymous types, so none of them gets a named type of its own in a
 * generated schema. A parametro holds three string values and is the unit the other classes are
 * built from. Each IN and OUT class is a wrapper: some carry one parametro, some carry an array of
 * them, and two carry only a stringa holding a single string value.
 */
using System.Xml.Serialization;

namespace ZALVETIX.WS.Utils.Parametri
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class parametro
    {
        public string mandante { get; set; }

        public string nome { get; set; }

        public string valore { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaParametriIN
    {
        public parametro parametro { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaParametriOUT
    {
        public parametri parametri { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class parametri
    {
        /// <summary>
        /// XmlElement makes each array item a repeated &lt;parametro&gt; element directly inside
        /// &lt;parametri&gt;; without it XmlSerializer would nest the items inside an extra
        /// &lt;parametro&gt; wrapper element.
        /// </summary>
        [XmlElement("parametro")]
        public parametro[] parametro { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaParametriIN
    {
        public aggiornaParametriINParametri parametri { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaParametriINParametri
    {
        /// <summary>
        /// This is the same flat layout as parametri.parametro, so the update request lists its
        /// items in the same way the search reply does.
        /// </summary>
        [XmlElement("parametro")]
        public parametro[] parametro { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaParametriOUT
    {
        public stringa stringa { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class cancellaParametriIN
    {
        public parametro parametro { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class cancellaParametriOUT
    {
        public stringa stringa { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class stringa
    {
        public string val { get; set; }
    }
}
