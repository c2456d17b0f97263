namespace ZALVETIX.WS.Utils.Parametri {
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class gestioneParametriPortTypeClient : System.ServiceModel.ClientBase<gestioneParametriPortType>, gestioneParametriPortType, EndpointContainer {
        private System.ServiceModel.ClientBase<gestioneParametriPortType>.BeginOperationDelegate onBeginricercaParametriDelegate;
        private System.ServiceModel.ClientBase<gestioneParametriPortType>.EndOperationDelegate onEndricercaParametriDelegate;
        private System.Threading.SendOrPostCallback onricercaParametriCompletedDelegate;
        private System.ServiceModel.ClientBase<gestioneParametriPortType>.BeginOperationDelegate onBeginaggiornaParametriDelegate;
        private System.ServiceModel.ClientBase<gestioneParametriPortType>.EndOperationDelegate onEndaggiornaParametriDelegate;
        private System.Threading.SendOrPostCallback onaggiornaParametriCompletedDelegate;
        private System.ServiceModel.ClientBase<gestioneParametriPortType>.BeginOperationDelegate onBegincancellaParametriDelegate;
        private System.ServiceModel.ClientBase<gestioneParametriPortType>.EndOperationDelegate onEndcancellaParametriDelegate;
        private System.Threading.SendOrPostCallback oncancellaParametriCompletedDelegate;
        public gestioneParametriPortTypeClient() {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneParametriPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneParametriPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneParametriPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneParametriPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public event System.EventHandler<ricercaParametriCompletedEventArgs> ricercaParametriCompleted;
        
        public event System.EventHandler<aggiornaParametriCompletedEventArgs> aggiornaParametriCompleted;
        
        public event System.EventHandler<cancellaParametriCompletedEventArgs> cancellaParametriCompleted;
        
        public ricercaParametriResponse ricercaParametri(ricercaParametriRequest request) {
            return base.Channel.ricercaParametri(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginricercaParametri(ricercaParametriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginricercaParametri(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ricercaParametriResponse EndricercaParametri(System.IAsyncResult result) {
            return base.Channel.EndricercaParametri(result);
        }
        
        private System.IAsyncResult OnBeginricercaParametri(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ricercaParametriRequest request = ((ricercaParametriRequest)(inValues[0]));
            return this.BeginricercaParametri(request, callback, asyncState);
        }
        
        private object[] OnEndricercaParametri(System.IAsyncResult result) {
            ricercaParametriResponse retVal = this.EndricercaParametri(result);
            return new object[] {
                    retVal};
        }
        
        private void OnricercaParametriCompleted(object state) {
            if ((this.ricercaParametriCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneParametriPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneParametriPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.ricercaParametriCompleted(this, new ricercaParametriCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ricercaParametriAsync(ricercaParametriRequest request) {
            this.ricercaParametriAsync(request, null);
        }
        
        public void ricercaParametriAsync(ricercaParametriRequest request, object userState) {
            if ((this.onBeginricercaParametriDelegate == null)) {
                this.onBeginricercaParametriDelegate = new System.ServiceModel.ClientBase<gestioneParametriPortType>.BeginOperationDelegate(this.OnBeginricercaParametri);
            }
            if ((this.onEndricercaParametriDelegate == null)) {
                this.onEndricercaParametriDelegate = new System.ServiceModel.ClientBase<gestioneParametriPortType>.EndOperationDelegate(this.OnEndricercaParametri);
            }
            if ((this.onricercaParametriCompletedDelegate == null)) {
                this.onricercaParametriCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnricercaParametriCompleted);
            }
            base.InvokeAsync(this.onBeginricercaParametriDelegate, new object[] {
                        request}, this.onEndricercaParametriDelegate, this.onricercaParametriCompletedDelegate, userState);
        }
        
        public aggiornaParametriResponse aggiornaParametri(aggiornaParametriRequest request) {
            return base.Channel.aggiornaParametri(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginaggiornaParametri(aggiornaParametriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginaggiornaParametri(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public aggiornaParametriResponse EndaggiornaParametri(System.IAsyncResult result) {
            return base.Channel.EndaggiornaParametri(result);
        }
        
        private System.IAsyncResult OnBeginaggiornaParametri(object[] inValues, System.AsyncCallback callback, object asyncState) {
            aggiornaParametriRequest request = ((aggiornaParametriRequest)(inValues[0]));
            return this.BeginaggiornaParametri(request, callback, asyncState);
        }
        
        private object[] OnEndaggiornaParametri(System.IAsyncResult result) {
            aggiornaParametriResponse retVal = this.EndaggiornaParametri(result);
            return new object[] {
                    retVal};
        }
        
        private void OnaggiornaParametriCompleted(object state) {
            if ((this.aggiornaParametriCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneParametriPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneParametriPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.aggiornaParametriCompleted(this, new aggiornaParametriCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void aggiornaParametriAsync(aggiornaParametriRequest request) {
            this.aggiornaParametriAsync(request, null);
        }
        
        public void aggiornaParametriAsync(aggiornaParametriRequest request, object userState) {
            if ((this.onBeginaggiornaParametriDelegate == null)) {
                this.onBeginaggiornaParametriDelegate = new System.ServiceModel.ClientBase<gestioneParametriPortType>.BeginOperationDelegate(this.OnBeginaggiornaParametri);
            }
            if ((this.onEndaggiornaParametriDelegate == null)) {
                this.onEndaggiornaParametriDelegate = new System.ServiceModel.ClientBase<gestioneParametriPortType>.EndOperationDelegate(this.OnEndaggiornaParametri);
            }
            if ((this.onaggiornaParametriCompletedDelegate == null)) {
                this.onaggiornaParametriCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnaggiornaParametriCompleted);
            }
            base.InvokeAsync(this.onBeginaggiornaParametriDelegate, new object[] {
                        request}, this.onEndaggiornaParametriDelegate, this.onaggiornaParametriCompletedDelegate, userState);
        }
        
        public cancellaParametriResponse cancellaParametri(cancellaParametriRequest request) {
            return base.Channel.cancellaParametri(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaParametri(cancellaParametriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincancellaParametri(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public cancellaParametriResponse EndcancellaParametri(System.IAsyncResult result) {
            return base.Channel.EndcancellaParametri(result);
        }
        
        private System.IAsyncResult OnBegincancellaParametri(object[] inValues, System.AsyncCallback callback, object asyncState) {
            cancellaParametriRequest request = ((cancellaParametriRequest)(inValues[0]));
            return this.BegincancellaParametri(request, callback, asyncState);
        }
        
        private object[] OnEndcancellaParametri(System.IAsyncResult result) {
            cancellaParametriResponse retVal = this.EndcancellaParametri(result);
            return new object[] {
                    retVal};
        }
        
        private void OncancellaParametriCompleted(object state) {
            if ((this.cancellaParametriCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneParametriPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneParametriPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.cancellaParametriCompleted(this, new cancellaParametriCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void cancellaParametriAsync(cancellaParametriRequest request) {
            this.cancellaParametriAsync(request, null);
        }
        
        public void cancellaParametriAsync(cancellaParametriRequest request, object userState) {
            if ((this.onBegincancellaParametriDelegate == null)) {
                this.onBegincancellaParametriDelegate = new System.ServiceModel.ClientBase<gestioneParametriPortType>.BeginOperationDelegate(this.OnBegincancellaParametri);
            }
            if ((this.onEndcancellaParametriDelegate == null)) {
                this.onEndcancellaParametriDelegate = new System.ServiceModel.ClientBase<gestioneParametriPortType>.EndOperationDelegate(this.OnEndcancellaParametri);
            }
            if ((this.oncancellaParametriCompletedDelegate == null)) {
                this.oncancellaParametriCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncancellaParametriCompleted);
            }
            base.InvokeAsync(this.onBegincancellaParametriDelegate, new object[] {
                        request}, this.onEndcancellaParametriDelegate, this.oncancellaParametriCompletedDelegate, userState);
        }
        System.ServiceModel.Description.ServiceEndpoint EndpointContainer.Endpoint {
            get {
                return this.Endpoint;
            }
        }
    }
}
