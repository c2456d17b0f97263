namespace ZALVETIX.WS.ZalvetixInfo
{
	using System;
	using System.Xml.Serialization;
	using System.ServiceModel;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://new.webservice.namespace", ConfigurationName="ZALVETIX.WS.ZalvetixInfo.zalvetixInfoPortType")]
	public interface zalvetixInfoPortType:EndpointContainer {
		
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		[System.ServiceModel.OperationContractAttribute(Action="urn:getInfo", ReplyAction="*")]
		getInfoResponse getInfo(getInfoRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:getInfo", ReplyAction="*")]
		System.IAsyncResult BegingetInfo(getInfoRequest request, System.AsyncCallback callback, object asyncState);
		
		getInfoResponse EndgetInfo(System.IAsyncResult result);
	}
}
