#pragma warning disable 1591

namespace ZALVETIX.WS.Utils.Mandanti {
    using System;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.WS.Utils.Mandanti.gestioneMandantiPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface gestioneMandantiPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#ricercaMandanti", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ricercaMandantiResponse ricercaMandanti(ricercaMandantiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#ricercaMandanti", ReplyAction="*")]
        System.IAsyncResult BeginricercaMandanti(ricercaMandantiRequest request, System.AsyncCallback callback, object asyncState);
        
        ricercaMandantiResponse EndricercaMandanti(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#aggiornaMandanti", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        aggiornaMandantiResponse aggiornaMandanti(aggiornaMandantiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#aggiornaMandanti", ReplyAction="*")]
        System.IAsyncResult BeginaggiornaMandanti(aggiornaMandantiRequest request, System.AsyncCallback callback, object asyncState);
        
        aggiornaMandantiResponse EndaggiornaMandanti(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaMandanti", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        cancellaMandantiResponse cancellaMandanti(cancellaMandantiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaMandanti", ReplyAction="*")]
        System.IAsyncResult BegincancellaMandanti(cancellaMandantiRequest request, System.AsyncCallback callback, object asyncState);
        
        cancellaMandantiResponse EndcancellaMandanti(System.IAsyncResult result);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaMandantiRequest {
        
        public ricercaMandantiRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaMandantiResponse {
        
        public ricercaMandantiResponse() {
        }
    }
}

#pragma warning restore 1591
