/*
 * Exposes a WCF service endpoint; generated contracts such as gestionePresetsPortType inherit it.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows;
namespace ZALVETIX.Author.Plugin.Net
{
	public interface EndpointContainer
	{
		ServiceEndpoint Endpoint { get; }
	}
}
