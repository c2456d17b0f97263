/*
 * Maps request and response bodies for the hierarchy calls. The three IN types are request bodies.
 * The answers carry nodo elements, either inside a gerarchia wrapper or directly under Elementi.
 * None of these types declares an XmlRoot, so the root element is named after the class.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ZALVETIX.Schema.Gerarchia
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaGerarchiaIN
    {
        /// <summary>
        /// Each of the three IN types here carries mandante.
        /// </summary>
        public string mandante { get; set; }

        /// <summary>
        /// filtro and ricerca become child elements with the same names.
        /// </summary>
        public ricercaGerarchiaINFiltro filtro { get; set; }

        public ricercaGerarchiaINRicerca ricerca { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaGerarchiaINFiltro
    {
        public string tipo_gerarchia { get; set; }

        public string padre { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaGerarchiaINRicerca
    {
        /// <summary>
        /// Each string becomes its own stringaRicerca element directly under ricerca.
        /// </summary>
        [XmlElement("stringaRicerca")]
        public ObservableCollection<string> stringaRicerca { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaGerarchiaOUT
    {
        /// <summary>
        /// Results come inside a gerarchia wrapper holding nodo children, unlike Elementi, whose
        /// nodo elements repeat directly.
        /// </summary>
        [XmlArrayItem("nodo", IsNullable = false)]
        public ObservableCollection<nodo> gerarchia { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class dettaglioGerarchiaIN
    {
        public string codice { get; set; }

        public string mandante { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class dettaglioGerarchiaOUT
    {
        /// <summary>
        /// Detail answers and creation requests share the same Elementi shape.
        /// </summary>
        public Elementi Elementi { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class creaElementiGerarchiaIN
    {
        public string mandante { get; set; }

        public Elementi Elementi { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class creaElementiGerarchiaOUT
    {
        /// <summary>
        /// Each message element adds one string, in document order.
        /// </summary>
        [XmlElement("message")]
        public ObservableCollection<string> message { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class Elementi
    {
        [XmlElement("nodo")]
        public ObservableCollection<nodo> nodo { get; set; }
    }
}
