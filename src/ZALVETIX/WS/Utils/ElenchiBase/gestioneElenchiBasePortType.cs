#pragma warning disable 1591

namespace ZALVETIX.WS.Utils.ElenchiBase {
    using System;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.WS.Utils.ElenchiBase.gestioneElenchiBasePortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface gestioneElenchiBasePortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#ricercaElenchiBase", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ricercaElenchiBaseResponse ricercaElenchiBase(ricercaElenchiBaseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#ricercaElenchiBase", ReplyAction="*")]
        System.IAsyncResult BeginricercaElenchiBase(ricercaElenchiBaseRequest request, System.AsyncCallback callback, object asyncState);
        
        ricercaElenchiBaseResponse EndricercaElenchiBase(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#aggiornaElenchiBase", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        aggiornaElenchiBaseResponse aggiornaElenchiBase(aggiornaElenchiBaseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#aggiornaElenchiBase", ReplyAction="*")]
        System.IAsyncResult BeginaggiornaElenchiBase(aggiornaElenchiBaseRequest request, System.AsyncCallback callback, object asyncState);
        
        aggiornaElenchiBaseResponse EndaggiornaElenchiBase(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaElenchiBase", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        cancellaElenchiBaseResponse cancellaElenchiBase(cancellaElenchiBaseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaElenchiBase", ReplyAction="*")]
        System.IAsyncResult BegincancellaElenchiBase(cancellaElenchiBaseRequest request, System.AsyncCallback callback, object asyncState);
        
        cancellaElenchiBaseResponse EndcancellaElenchiBase(System.IAsyncResult result);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaElenchiBaseRequest {
        
        public ricercaElenchiBaseRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaElenchiBaseResponse {
        
        public ricercaElenchiBaseResponse() {
        }
    }
}

#pragma warning restore 1591
