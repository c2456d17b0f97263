using System.ServiceModel.Description;

namespace ZALVETIX
{
	/// <summary>
	/// Mechanism which allows one to programmatically apply service endpoint to the proxy instance.
	/// Implement this to assign a service endpoint to an implementing proxy class.
	/// </summary>
	public interface EndpointContainer
	{
		/// <summary>
		/// Service endpoint which will contain the relevant configuration to use for proxy
		/// </summary>
		ServiceEndpoint Endpoint { get; }
	}
}
