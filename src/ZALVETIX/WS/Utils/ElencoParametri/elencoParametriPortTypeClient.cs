#pragma warning disable 1591

namespace ZALVETIX.WS.Utils.ElencoParametri {
    using System;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.WS.Utils.ElencoParametri.elencoParametriPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface elencoParametriPortType : EndpointContainer {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#elencoParametri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        elencoParametriResponse elencoParametri(elencoParametriRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#elencoParametri", ReplyAction="*")]
        System.IAsyncResult BeginelencoParametri(elencoParametriRequest request, System.AsyncCallback callback, object asyncState);
        
        elencoParametriResponse EndelencoParametri(System.IAsyncResult result);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class elencoParametriRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public elencoParametriIN elencoParametriIN;
        
        public elencoParametriRequest() {
        }
        
        public elencoParametriRequest(elencoParametriIN elencoParametriIN) {
            this.elencoParametriIN = elencoParametriIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class elencoParametriResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public elencoParametriOUT elencoParametriOUT;
        
        public elencoParametriResponse() {
        }
        
        public elencoParametriResponse(elencoParametriOUT elencoParametriOUT) {
            this.elencoParametriOUT = elencoParametriOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class elencoParametriCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public elencoParametriCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public elencoParametriResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((elencoParametriResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class elencoParametriPortTypeClient : System.ServiceModel.ClientBase<elencoParametriPortType>, elencoParametriPortType {
        
        private System.ServiceModel.ClientBase<elencoParametriPortType>.BeginOperationDelegate onBeginelencoParametriDelegate;
        
        private System.ServiceModel.ClientBase<elencoParametriPortType>.EndOperationDelegate onEndelencoParametriDelegate;
        
        private System.Threading.SendOrPostCallback onelencoParametriCompletedDelegate;
        
        public event System.EventHandler<elencoParametriCompletedEventArgs> elencoParametriCompleted;
        
        public elencoParametriPortTypeClient() {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public elencoParametriPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public elencoParametriPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public elencoParametriPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public elencoParametriPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public elencoParametriResponse elencoParametri(elencoParametriRequest request) {
            return base.Channel.elencoParametri(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginelencoParametri(elencoParametriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginelencoParametri(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public elencoParametriResponse EndelencoParametri(System.IAsyncResult result) {
            return base.Channel.EndelencoParametri(result);
        }
        
        private System.IAsyncResult OnBeginelencoParametri(object[] inValues, System.AsyncCallback callback, object asyncState) {
            elencoParametriRequest request = ((elencoParametriRequest)(inValues[0]));
            return this.BeginelencoParametri(request, callback, asyncState);
        }
        
        private object[] OnEndelencoParametri(System.IAsyncResult result) {
            elencoParametriResponse retVal = this.EndelencoParametri(result);
            return new object[] {
                    retVal};
        }
        
        private void OnelencoParametriCompleted(object state) {
            if ((this.elencoParametriCompleted != null)) {
                System.ServiceModel.ClientBase<elencoParametriPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<elencoParametriPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.elencoParametriCompleted(this, new elencoParametriCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void elencoParametriAsync(elencoParametriRequest request) {
            this.elencoParametriAsync(request, null);
        }
        
        public void elencoParametriAsync(elencoParametriRequest request, object userState) {
            if ((this.onBeginelencoParametriDelegate == null)) {
                this.onBeginelencoParametriDelegate = new System.ServiceModel.ClientBase<elencoParametriPortType>.BeginOperationDelegate(this.OnBeginelencoParametri);
            }
            if ((this.onEndelencoParametriDelegate == null)) {
                this.onEndelencoParametriDelegate = new System.ServiceModel.ClientBase<elencoParametriPortType>.EndOperationDelegate(this.OnEndelencoParametri);
            }
            if ((this.onelencoParametriCompletedDelegate == null)) {
                this.onelencoParametriCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnelencoParametriCompleted);
            }
            base.InvokeAsync(this.onBeginelencoParametriDelegate, new object[] {
                        request}, this.onEndelencoParametriDelegate, this.onelencoParametriCompletedDelegate, userState);
        }
    }
}

#pragma warning restore 1591
