using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace ZALVETIX
{
    /// <summary>
    /// Points a WCF client endpoint read from the exe's .config at the server address of the
    /// settings: the configured "http://localhost:8080/axis2-secure/" prefix is swapped for it.
    /// </summary>
    public static class ZALRANEXClientEndpointBehavior
    {
        public static void SetZalranexBehavior(ServiceEndpoint endpoint)
        {
            if (endpoint == null || endpoint.Address == null) return;
            string uri = endpoint.Address.Uri.ToString();
            if (!uri.StartsWith(SettaggiReader.SERVER_BASE, StringComparison.OrdinalIgnoreCase)) return;
            endpoint.Address = new EndpointAddress(SettaggiReader.Instance.ReplaceServerAddress(uri));
        }
    }
}
