/*
 * Maps the zalvetixInfo exchange to XML in the service namespace. The request carries nothing, and
 * the answer nests info, which holds mandante and a config. The config is a flat list of param
 * elements, each giving a name and a value as attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZALVETIX.WS.ZalvetixInfo
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class zalvetixInfoIN
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class zalvetixInfoOUT
    {
        public zalvetixInfoOUTInfo info { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class zalvetixInfoOUTInfo
    {
        public string mandante { get; set; }

        public zalvetixInfoOUTInfoConfig config { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class zalvetixInfoOUTInfoConfig
    {
        /// <summary>
        /// The param elements repeat directly under config, and the list keeps every one in
        /// document order, including repeats of the same name.
        /// </summary>
        [XmlElement("param")]
        public List<zalvetixInfoOUTInfoConfigParam> param { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class zalvetixInfoOUTInfoConfigParam
    {
        /// <summary>
        /// name and value are read from attributes of param, not from child elements.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }
}
