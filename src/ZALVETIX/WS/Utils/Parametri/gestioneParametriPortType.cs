#pragma warning disable 1591

namespace ZALVETIX.WS.Utils.Parametri {
    using System;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.WS.Utils.Parametri.gestioneParametriPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface gestioneParametriPortType : EndpointContainer {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#ricercaParametri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ricercaParametriResponse ricercaParametri(ricercaParametriRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#ricercaParametri", ReplyAction="*")]
        System.IAsyncResult BeginricercaParametri(ricercaParametriRequest request, System.AsyncCallback callback, object asyncState);
        
        ricercaParametriResponse EndricercaParametri(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#aggiornaParametri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        aggiornaParametriResponse aggiornaParametri(aggiornaParametriRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#aggiornaParametri", ReplyAction="*")]
        System.IAsyncResult BeginaggiornaParametri(aggiornaParametriRequest request, System.AsyncCallback callback, object asyncState);
        
        aggiornaParametriResponse EndaggiornaParametri(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaParametri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        cancellaParametriResponse cancellaParametri(cancellaParametriRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaParametri", ReplyAction="*")]
        System.IAsyncResult BegincancellaParametri(cancellaParametriRequest request, System.AsyncCallback callback, object asyncState);
        
        cancellaParametriResponse EndcancellaParametri(System.IAsyncResult result);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaParametriRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaParametriIN ricercaParametriIN;
        
        public ricercaParametriRequest() {
        }
        
        public ricercaParametriRequest(ricercaParametriIN ricercaParametriIN) {
            this.ricercaParametriIN = ricercaParametriIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaParametriResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaParametriOUT ricercaParametriOUT;
        
        public ricercaParametriResponse() {
        }
        
        public ricercaParametriResponse(ricercaParametriOUT ricercaParametriOUT) {
            this.ricercaParametriOUT = ricercaParametriOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaParametriRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaParametriIN aggiornaParametriIN;
        
        public aggiornaParametriRequest() {
        }
        
        public aggiornaParametriRequest(aggiornaParametriIN aggiornaParametriIN) {
            this.aggiornaParametriIN = aggiornaParametriIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaParametriResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaParametriOUT aggiornaParametriOUT;
        
        public aggiornaParametriResponse() {
        }
        
        public aggiornaParametriResponse(aggiornaParametriOUT aggiornaParametriOUT) {
            this.aggiornaParametriOUT = aggiornaParametriOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaParametriRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaParametriIN cancellaParametriIN;
        
        public cancellaParametriRequest() {
        }
        
        public cancellaParametriRequest(cancellaParametriIN cancellaParametriIN) {
            this.cancellaParametriIN = cancellaParametriIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaParametriResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaParametriOUT cancellaParametriOUT;
        
        public cancellaParametriResponse() {
        }
        
        public cancellaParametriResponse(cancellaParametriOUT cancellaParametriOUT) {
            this.cancellaParametriOUT = cancellaParametriOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ricercaParametriCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ricercaParametriCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ricercaParametriResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ricercaParametriResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class aggiornaParametriCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public aggiornaParametriCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public aggiornaParametriResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((aggiornaParametriResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class cancellaParametriCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public cancellaParametriCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public cancellaParametriResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((cancellaParametriResponse)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
