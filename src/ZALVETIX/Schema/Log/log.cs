/*
 * Maps a log answer in the service namespace to objects: an items root whose log elements each
 * become one log entry with text fields and an integer version.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ZALVETIX.Schema.Log
{
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class items
    {
        /// <summary>
        /// Log elements repeat directly under items, with no wrapping list element.
        /// </summary>
        [XmlElement("log")]
        public ObservableCollection<log> logs { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class log
    {
        public string code { get; set; }

        /// <summary>
        /// Read as an integer, so a version that is not a number makes deserialization fail.
        /// </summary>
        public int version { get; set; }

        public string user { get; set; }

        public string description { get; set; }

        public string status { get; set; }

        public string file { get; set; }
    }
}
