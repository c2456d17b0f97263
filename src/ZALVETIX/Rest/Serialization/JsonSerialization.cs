using Newtonsoft.Json;
using RestSharp;

namespace ZALVETIX.Rest.Serialization
{
    /// <summary>
    /// JSON bodies of the REST API.
    /// </summary>
    public class JsonSerialization
    {
        public static JsonSerialization Default { get; } = new JsonSerialization();

        public T Deserialize<T>(IRestResponse response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content);
        }
    }
}
