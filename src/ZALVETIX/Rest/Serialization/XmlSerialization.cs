using System.IO;
using System.Xml;
using System.Xml.Serialization;
using RestSharp;

namespace ZALVETIX.Rest.Serialization
{
    /// <summary>
    /// XML bodies of the REST API, in the service namespace with the "ns" prefix.
    /// </summary>
    public class XmlSerialization
    {
        public const string NAMESPACE = "http://new.webservice.namespace";

        public static XmlSerialization Default { get; } = new XmlSerialization();

        public string Serialize(object obj)
        {
            return ZALRANEX.Utils.xmlObjectToString(obj.GetType(), obj, true, "ns", NAMESPACE);
        }

        /// <summary>
        /// A body that is not of type T (none, an HTML page, a SOAP fault) gives default(T).
        /// </summary>
        public T Deserialize<T>(IRestResponse response)
        {
            var serializer = new XmlSerializer(typeof(T), NAMESPACE);
            try
            {
                using (var reader = XmlReader.Create(new StringReader(response.Content ?? ""), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    return serializer.CanDeserialize(reader) ? (T)serializer.Deserialize(reader) : default(T);
                }
            }
            catch (XmlException)
            {
                return default(T);
            }
        }
    }
}
