/*
 * Maps save bodies that pair changed units with a log. historyEKB carries a pallet plus the log
 * entries, and historyOI carries only the log entries. Each entry holds a description, a unit and
 * a file.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.OI;

namespace ZALVETIX.Schema.History
{
    /// <summary>
    /// A pallet saved together with the log of its changed units.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class historyEKB
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when
        /// reading.
        /// </summary>
        public historyEKB()
        {
        }

        public historyEKB(EKB_piatto ekb, ObservableCollection<log_data> logs)
        {
            // Keeps the given pallet and collection themselves, not copies, so later changes to
            // the caller's collection show up here.
            EKB_piatto = ekb;
            log_data = logs;
        }

        public EKB_piatto EKB_piatto { get; set; }

        /// <summary>
        /// Each entry is a log_data element directly under the root, with no wrapper.
        /// </summary>
        [XmlElement("log_data")]
        public ObservableCollection<log_data> log_data { get; set; }
    }

    /// <summary>
    /// The log of changed units, each carrying the unit it saves.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class historyOI
    {
        public historyOI()
        {
        }

        public historyOI(ObservableCollection<log_data> logs)
        {
            log_data = logs;
        }

        [XmlElement("log_data")]
        public ObservableCollection<log_data> log_data { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class log_data
    {
        public string description { get; set; }

        /// <summary>
        /// Written as a unit element of the riferimento_oi type.
        /// </summary>
        public RiferimentoOITipo unit { get; set; }

        public @file file { get; set; }
    }
}
