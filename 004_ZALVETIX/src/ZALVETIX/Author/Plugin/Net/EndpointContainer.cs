using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows;
using ZALRANEX.Wpf;
using ZALVETIX.WS.Infopath.WSEditViewModel;
namespace ZALVETIX.Author.Plugin.Net
{
	/// <summary>
	/// Exposes the service endpoint so callers can read or configure its binding and address.
	/// </summary>
	public interface EndpointContainer
	{
		ServiceEndpoint Endpoint { get; }
	}
}
