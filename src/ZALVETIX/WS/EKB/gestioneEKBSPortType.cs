namespace ZALVETIX.WS.EKB
{
	using System;
	using System.Xml.Serialization;
	using System.ServiceModel;
	using ZALVETIX.Schema.EKB;
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.WS.EKB.gestioneEKBSPortType")]
	public interface gestioneEKBSPortType:EndpointContainer {
		
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		[System.ServiceModel.OperationContractAttribute(Action="urn:#ricercaCodiceEKBS", ReplyAction="*")]
		[System.ServiceModel.ServiceKnownType(typeof(ZALVETIX.Schema.EKB.EKB_piatto))]
		ricercaCodiceEKBSResponse ricercaCodiceEKBS(ricercaCodiceEKBSRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#ricercaCodiceEKBS", ReplyAction="*")]
		System.IAsyncResult BeginricercaCodiceEKBS(ricercaCodiceEKBSRequest request, System.AsyncCallback callback, object asyncState);
		
		ricercaCodiceEKBSResponse EndricercaCodiceEKBS(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaEKBS", ReplyAction="*")]
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		[System.ServiceModel.ServiceKnownType(typeof(ZALVETIX.Schema.EKB.EKB_piatto))]
		cancellaEKBSResponse cancellaEKBS(cancellaEKBSRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaEKBS", ReplyAction="*")]
		System.IAsyncResult BegincancellaEKBS(cancellaEKBSRequest request, System.AsyncCallback callback, object asyncState);
		
		cancellaEKBSResponse EndcancellaEKBS(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaAbbEKBSOIS", ReplyAction="*")]
		[System.ServiceModel.ServiceKnownType(typeof(ZALVETIX.Schema.EKB.EKB_piatto))]
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		cancellaAbbEKBSOISResponse cancellaAbbEKBSOIS(cancellaAbbEKBSOISRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaAbbEKBSOIS", ReplyAction="*")]
		System.IAsyncResult BegincancellaAbbEKBSOIS(cancellaAbbEKBSOISRequest request, System.AsyncCallback callback, object asyncState);
		
		cancellaAbbEKBSOISResponse EndcancellaAbbEKBSOIS(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#aggiornaFormEKBS", ReplyAction="*")]
		[System.ServiceModel.ServiceKnownType(typeof(ZALVETIX.Schema.EKB.EKB_piatto))]
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		aggiornaFormEKBSResponse aggiornaFormEKBS(aggiornaFormEKBSRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#aggiornaFormEKBS", ReplyAction="*")]
		System.IAsyncResult BeginaggiornaFormEKBS(aggiornaFormEKBSRequest request, System.AsyncCallback callback, object asyncState);
		
		aggiornaFormEKBSResponse EndaggiornaFormEKBS(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#dettaglioFormEKBS", ReplyAction="*")]
		[System.ServiceModel.ServiceKnownType(typeof(ZALVETIX.Schema.EKB.EKB_piatto))]
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		dettaglioFormEKBSResponse dettaglioFormEKBS(dettaglioFormEKBSRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#dettaglioFormEKBS", ReplyAction="*")]
		System.IAsyncResult BegindettaglioFormEKBS(dettaglioFormEKBSRequest request, System.AsyncCallback callback, object asyncState);
		
		dettaglioFormEKBSResponse EnddettaglioFormEKBS(System.IAsyncResult result);
		
		[System.ServiceModel.OperationContractAttribute(Action="urn:#listaEKBGerarchiaParent", ReplyAction="*")]
		[System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
		[System.ServiceModel.ServiceKnownType(typeof(ZALVETIX.Schema.EKB.EKB_piatto))]
		listaEKBGerarchiaParentResponse listaEKBGerarchiaParent(listaEKBGerarchiaParentRequest request);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#listaEKBGerarchiaParent", ReplyAction="*")]
		System.IAsyncResult BeginlistaEKBGerarchiaParent(listaEKBGerarchiaParentRequest request, System.AsyncCallback callback, object asyncState);
		
		listaEKBGerarchiaParentResponse EndlistaEKBGerarchiaParent(System.IAsyncResult result);
	}
}
