/*
 * Maps the ricerca search exchange to XML in the service namespace. A ricercaIN carries mandante,
 * sezione, the search texts and an offset and limit, and a ricercaResponse returns the hits inside
 * ricercaResults together with count, start and end attributes. Those attributes are kept as
 * strings for the serializer and read as numbers through the ignored Int properties. getParameters
 * and getParametersResponse are empty roots.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ZALVETIX.Schema.Ricerca
{
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class ricercaIN
    {
        public string mandante { get; set; }

        public string sezione { get; set; }

        /// <summary>
        /// Written as a ricerche element holding one ricerca child for each search text.
        /// </summary>
        [XmlArrayItem("ricerca", IsNullable = false)]
        public ricercheRicerca[] ricerche { get; set; }

        public int offset { get; set; }

        public int limit { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class ricercheRicerca
    {
        public string testoRicerca { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class ricercaResponse
    {
        public ricercaResponseRicercaResults ricercaResults { get; set; }

        [XmlAttribute]
        public string count { get; set; }

        [XmlAttribute]
        public string start { get; set; }

        [XmlAttribute]
        public string end { get; set; }

        /// <summary>
        /// count, start and end stay strings, so a missing or non-numeric attribute does not stop
        /// deserialization; these properties read them as int through ToInt. For example,
        /// count="12" gives 12, while an absent count or count="" gives 0.
        /// </summary>
        [XmlIgnore]
        public int countInt { get { return ToInt(count); } }

        [XmlIgnore]
        public int startInt { get { return ToInt(start); } }

        [XmlIgnore]
        public int endInt { get { return ToInt(end); } }

        private static int ToInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class ricercaResponseRicercaResults
    {
        /// <summary>
        /// Each ricercaResult element sits directly under ricercaResults, with no further wrapper.
        /// </summary>
        [XmlElement("ricercaResult")]
        public ObservableCollection<ricercaResponseRicercaResultsRicercaResult> ricercaResult { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class ricercaResponseRicercaResultsRicercaResult
    {
        public string codice { get; set; }

        public string mandante { get; set; }

        /// <summary>
        /// When the element is absent, the date keeps its default value, DateTime.MinValue.
        /// </summary>
        public DateTime data_creazione { get; set; }

        public DateTime data_modifica { get; set; }

        public string parametro { get; set; }

        public string contesto { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class getParameters
    {
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class getParametersResponse
    {
    }
}
