using ZALVETIX.Author.Plugin.Net;
namespace ZALVETIX.Author.Presets.DataModel
{
	using System;
	using System.CodeDom.Compiler;
	using System.Windows.Forms;
	using System.Security.Permissions;
	using System.ServiceModel;
	using System.ServiceModel.Description;
	using System.Xml.Serialization;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType")]
	public interface gestionePresetsPortType : EndpointContainer
	{
		[System.ServiceModel.OperationContractAttribute(Action="urn:#ricercaPresets", ReplyAction="*")]
		[XmlSerializerFormatAttribute(SupportFaults=true)]
		ricercaPresetsResponse ricercaPresets(ricercaPresetsRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#ricercaPresets", ReplyAction="*")]
		System.IAsyncResult BeginricercaPresets(ricercaPresetsRequest request, System.AsyncCallback callback, object asyncState);
		
		ricercaPresetsResponse EndricercaPresets(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#aggiornaPresets", ReplyAction="*")]
		[XmlSerializerFormatAttribute(SupportFaults=true)]
		aggiornaPresetsResponse aggiornaPresets(aggiornaPresetsRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#aggiornaPresets", ReplyAction="*")]
		System.IAsyncResult BeginaggiornaPresets(aggiornaPresetsRequest request, System.AsyncCallback callback, object asyncState);
		
		aggiornaPresetsResponse EndaggiornaPresets(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaPresets", ReplyAction="*")]
		[XmlSerializerFormatAttribute(SupportFaults=true)]
		cancellaPresetsResponse cancellaPresets(cancellaPresetsRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaPresets", ReplyAction="*")]
		System.IAsyncResult BegincancellaPresets(cancellaPresetsRequest request, System.AsyncCallback callback, object asyncState);
		
		cancellaPresetsResponse EndcancellaPresets(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#dettaglioPresets", ReplyAction="*")]
		[XmlSerializerFormatAttribute(SupportFaults=true)]
		dettaglioPresetsResponse dettaglioPresets(dettaglioPresetsRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#dettaglioPresets", ReplyAction="*")]
		System.IAsyncResult BegindettaglioPresets(dettaglioPresetsRequest request, System.AsyncCallback callback, object asyncState);
		
		dettaglioPresetsResponse EnddettaglioPresets(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#dettaglioPresetsExport", ReplyAction="*")]
		[XmlSerializerFormatAttribute(SupportFaults=true)]
		dettaglioPresetsExportResponse dettaglioPresetsExport(dettaglioPresetsExportRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#dettaglioPresetsExport", ReplyAction="*")]
		System.IAsyncResult BegindettaglioPresetsExport(dettaglioPresetsExportRequest request, System.AsyncCallback callback, object asyncState);
		
		dettaglioPresetsExportResponse EnddettaglioPresetsExport(System.IAsyncResult result);
	}
}
