/*
 * Maps a pallet document: header strings and a campo_GL list of logical groups. Each group has
 * versions, and each version's contents hold either a nested group or a unit reference, so groups
 * can nest to any depth.
 */
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using ZALVETIX.Schema.OI;

namespace ZALVETIX.Schema.EKB
{
    /// <summary>
    /// A pallet (EKB) document: header fields and the logical groups (campo_GL) with their
    /// versions and contents.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class EKB_piatto : ArtifactBase
    {
        public string mandante { get; set; }

        public string codice { get; set; }

        public string stato_vita { get; set; }

        public string stato_lavorazione { get; set; }

        /// <summary>
        /// Child elements that no other property matches are kept here, so they are written back on
        /// save.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        /// <summary>
        /// Groups sit inside a campo_GL wrapper element as gruppo_logico children.
        /// </summary>
        [XmlArrayItem("gruppo_logico", IsNullable = false)]
        public ObservableCollection<gruppo_logico> campo_GL { get; set; }

        /// <summary>
        /// Unmatched attributes are kept the same way, so they also survive a load and save.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class gruppo_logico
    {
        /// <summary>
        /// versione elements repeat directly under the group, with no wrapper.
        /// </summary>
        [XmlElement("versione")]
        public ObservableCollection<versione> versione { get; set; }

        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// Held as text, not as a number.
        /// </summary>
        [XmlAttribute]
        public string pos { get; set; }

        [XmlAttribute]
        public string tipo { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class versione
    {
        [XmlElement("contenuto")]
        public ObservableCollection<contenuto> contenuto { get; set; }

        [XmlAttribute]
        public string id { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class contenuto
    {
        /// <summary>
        /// Either or both may be absent, which leaves that property null.
        /// </summary>
        public gruppo_logico gruppo_logico { get; set; }

        public RiferimentoOITipo riferimento_oi { get; set; }
    }
}
