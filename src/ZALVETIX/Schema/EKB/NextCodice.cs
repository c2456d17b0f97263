using System.Xml.Serialization;

namespace ZALVETIX.Schema.EKB
{
    /// <summary>
    /// The next free pallet code answered by the REST API.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class NextCodice
    {
        public string Codice { get; set; }
    }

    /// <summary>
    /// An error answered by the REST API.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class Error
    {
    }
}
