using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ZALVETIX.Rest
{
    /// <summary>
    /// A plain list of values answered by the REST API.
    /// </summary>
    [XmlRoot("values", Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class ValuesWrapper
    {
        [XmlElement("value")]
        public ObservableCollection<string> Items { get; set; }
    }
}
