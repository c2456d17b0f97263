/*
 * Maps the request and response bodies of the unit calls: aggiorna, dettaglio, cancella, the
 * NonAbbinati list and delete, and the DoveUsato listing. A unit travels inside an OI wrapper or
 * as riferimento_oi elements, and outcome-only answers carry a stringa. Only aggiornaOISOUT and
 * dettaglioOISOUT declare an XmlRoot.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ZALVETIX.Schema.OI
{
    /// <summary>
    /// Wraps one text value in a val child element.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class stringa
    {
        public string val { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class aggiornaOISIN
    {
        /// <summary>
        /// Uses the OI wrapper type, so the body nests OI and then riferimento_oi.
        /// </summary>
        public OI OI { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class aggiornaOISOUT
    {
        public stringa stringa { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class dettaglioOISIN
    {
        public string mandante { get; set; }

        public string codice { get; set; }

        /// <summary>
        /// Held as text, like the unit's own versione.
        /// </summary>
        public string versione { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class dettaglioOISOUT
    {
        public OI OI { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class cancellaOISIN
    {
        public string codice { get; set; }

        public string mandante { get; set; }

        public string versione { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class cancellaOISOUT
    {
        public stringa stringa { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class OIListIN
    {
        public string contains { get; set; }

        public string mandante { get; set; }

        public string tipo { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class cancellaOISNonAbbinatiIN
    {
        public string mandante { get; set; }

        /// <summary>
        /// A bool is always written, as "true" or "false", even when it keeps its default.
        /// </summary>
        public bool includeCanvas { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class listaOISNonAbbinatiIN
    {
        public string mandante { get; set; }

        public bool includeCanvas { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class listaOISNonAbbinatiOUT
    {
        /// <summary>
        /// riferimento_oi elements repeat directly under the answer; the property name is not the
        /// element name.
        /// </summary>
        [XmlElement("riferimento_oi")]
        public ObservableCollection<RiferimentoOITipo> listaOIS { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class listaEKBDoveUsatoIN
    {
        public string mandante { get; set; }

        public string codice { get; set; }

        public string versione { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class listaEKBDoveUsatoOUT
    {
        /// <summary>
        /// Each EKB element gives one entry that holds only its codice.
        /// </summary>
        [XmlElement("EKB")]
        public ObservableCollection<listaEKBDoveUsatoOUTEKB> listaEKB { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class listaEKBDoveUsatoOUTEKB
    {
        public string codice { get; set; }
    }
}
