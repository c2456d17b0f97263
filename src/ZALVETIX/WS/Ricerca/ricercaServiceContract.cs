namespace ZALVETIX.WS.Ricerca {
    using System;
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://new.webservice.namespace", ConfigurationName="ZALVETIX.WS.Ricerca.ricerca")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ricerca : EndpointContainer {
        
        [System.ServiceModel.OperationContractAttribute(Action="uri:ricerca", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ricercaResponseResponse ricerca(ricercaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="uri:ricerca", ReplyAction="*")]
        System.IAsyncResult Beginricerca(ricercaRequest request, System.AsyncCallback callback, object asyncState);
        
        ricercaResponseResponse Endricerca(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="uri:getParameters", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ZALVETIX.Schema.Ricerca.getParametersResponse getParameters(ZALVETIX.Schema.Ricerca.getParameters request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="uri:getParameters", ReplyAction="*")]
        System.IAsyncResult BegingetParameters(ZALVETIX.Schema.Ricerca.getParameters request, System.AsyncCallback callback, object asyncState);
        
        ZALVETIX.Schema.Ricerca.getParametersResponse EndgetParameters(System.IAsyncResult result);
    }
}
