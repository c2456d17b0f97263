#pragma warning disable 1591

namespace ZALVETIX.WS.EKB {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaCodiceEKBSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaCodiceEKBSIN ricercaCodiceEKBSIN;
        
        public ricercaCodiceEKBSRequest() {
        }
        
        public ricercaCodiceEKBSRequest(ricercaCodiceEKBSIN ricercaCodiceEKBSIN) {
            this.ricercaCodiceEKBSIN = ricercaCodiceEKBSIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaCodiceEKBSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaCodiceEKBSOUT ricercaCodiceEKBSOUT;
        
        public ricercaCodiceEKBSResponse() {
        }
        
        public ricercaCodiceEKBSResponse(ricercaCodiceEKBSOUT ricercaCodiceEKBSOUT) {
            this.ricercaCodiceEKBSOUT = ricercaCodiceEKBSOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaEKBSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaEKBSIN cancellaEKBSIN;
        
        public cancellaEKBSRequest() {
        }
        
        public cancellaEKBSRequest(cancellaEKBSIN cancellaEKBSIN) {
            this.cancellaEKBSIN = cancellaEKBSIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaEKBSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaEKBSOUT cancellaEKBSOUT;
        
        public cancellaEKBSResponse() {
        }
        
        public cancellaEKBSResponse(cancellaEKBSOUT cancellaEKBSOUT) {
            this.cancellaEKBSOUT = cancellaEKBSOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaAbbEKBSOISRequest {
        
        public cancellaAbbEKBSOISRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaAbbEKBSOISResponse {
        
        public cancellaAbbEKBSOISResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaFormEKBSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaFormEKBSIN aggiornaFormEKBSIN;
        
        public aggiornaFormEKBSRequest() {
        }
        
        public aggiornaFormEKBSRequest(aggiornaFormEKBSIN aggiornaFormEKBSIN) {
            this.aggiornaFormEKBSIN = aggiornaFormEKBSIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaFormEKBSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaFormEKBSOUT aggiornaFormEKBSOUT;
        
        public aggiornaFormEKBSResponse() {
        }
        
        public aggiornaFormEKBSResponse(aggiornaFormEKBSOUT aggiornaFormEKBSOUT) {
            this.aggiornaFormEKBSOUT = aggiornaFormEKBSOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class dettaglioFormEKBSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public dettaglioFormEKBSIN dettaglioFormEKBSIN;
        
        public dettaglioFormEKBSRequest() {
        }
        
        public dettaglioFormEKBSRequest(dettaglioFormEKBSIN dettaglioFormEKBSIN) {
            this.dettaglioFormEKBSIN = dettaglioFormEKBSIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class dettaglioFormEKBSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public dettaglioFormEKBSOUT dettaglioFormEKBSOUT;
        
        public dettaglioFormEKBSResponse() {
        }
        
        public dettaglioFormEKBSResponse(dettaglioFormEKBSOUT dettaglioFormEKBSOUT) {
            this.dettaglioFormEKBSOUT = dettaglioFormEKBSOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="listaEKBGerarchiaParent", WrapperNamespace="http://new.webservice.namespace", IsWrapped=true)]
    public class listaEKBGerarchiaParentRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public string mandante;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=1)]
        public string codice;
        
        public listaEKBGerarchiaParentRequest() {
        }
        
        public listaEKBGerarchiaParentRequest(string mandante, string codice) {
            this.mandante = mandante;
            this.codice = codice;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="listaEKBGerarchiaParentResponse", WrapperNamespace="http://new.webservice.namespace", IsWrapped=true)]
    public class listaEKBGerarchiaParentResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("listaGerarchiaParents")]
        public System.Collections.Generic.List<string> listaGerarchiaParents;
        
        public listaEKBGerarchiaParentResponse() {
        }
        
        public listaEKBGerarchiaParentResponse(System.Collections.Generic.List<string> listaGerarchiaParents) {
            this.listaGerarchiaParents = listaGerarchiaParents;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ricercaCodiceEKBSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ricercaCodiceEKBSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ricercaCodiceEKBSResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ricercaCodiceEKBSResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class cancellaEKBSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public cancellaEKBSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public cancellaEKBSResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((cancellaEKBSResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class aggiornaFormEKBSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public aggiornaFormEKBSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public aggiornaFormEKBSResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((aggiornaFormEKBSResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class dettaglioFormEKBSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public dettaglioFormEKBSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public dettaglioFormEKBSResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((dettaglioFormEKBSResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class gestioneEKBSPortTypeClient : System.ServiceModel.ClientBase<gestioneEKBSPortType>, gestioneEKBSPortType {
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate onBeginricercaCodiceEKBSDelegate;
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate onEndricercaCodiceEKBSDelegate;
        
        private System.Threading.SendOrPostCallback onricercaCodiceEKBSCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate onBegincancellaEKBSDelegate;
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate onEndcancellaEKBSDelegate;
        
        private System.Threading.SendOrPostCallback oncancellaEKBSCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate onBeginaggiornaFormEKBSDelegate;
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate onEndaggiornaFormEKBSDelegate;
        
        private System.Threading.SendOrPostCallback onaggiornaFormEKBSCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate onBegindettaglioFormEKBSDelegate;
        
        private System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate onEnddettaglioFormEKBSDelegate;
        
        private System.Threading.SendOrPostCallback ondettaglioFormEKBSCompletedDelegate;
        
        public event System.EventHandler<ricercaCodiceEKBSCompletedEventArgs> ricercaCodiceEKBSCompleted;
        
        public event System.EventHandler<cancellaEKBSCompletedEventArgs> cancellaEKBSCompleted;
        
        public event System.EventHandler<aggiornaFormEKBSCompletedEventArgs> aggiornaFormEKBSCompleted;
        
        public event System.EventHandler<dettaglioFormEKBSCompletedEventArgs> dettaglioFormEKBSCompleted;
        
        public gestioneEKBSPortTypeClient() {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneEKBSPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneEKBSPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneEKBSPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneEKBSPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public ricercaCodiceEKBSResponse ricercaCodiceEKBS(ricercaCodiceEKBSRequest request) {
            return base.Channel.ricercaCodiceEKBS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginricercaCodiceEKBS(ricercaCodiceEKBSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginricercaCodiceEKBS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ricercaCodiceEKBSResponse EndricercaCodiceEKBS(System.IAsyncResult result) {
            return base.Channel.EndricercaCodiceEKBS(result);
        }
        
        private System.IAsyncResult OnBeginricercaCodiceEKBS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ricercaCodiceEKBSRequest request = ((ricercaCodiceEKBSRequest)(inValues[0]));
            return this.BeginricercaCodiceEKBS(request, callback, asyncState);
        }
        
        private object[] OnEndricercaCodiceEKBS(System.IAsyncResult result) {
            ricercaCodiceEKBSResponse retVal = this.EndricercaCodiceEKBS(result);
            return new object[] {
                    retVal};
        }
        
        private void OnricercaCodiceEKBSCompleted(object state) {
            if ((this.ricercaCodiceEKBSCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.ricercaCodiceEKBSCompleted(this, new ricercaCodiceEKBSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ricercaCodiceEKBSAsync(ricercaCodiceEKBSRequest request) {
            this.ricercaCodiceEKBSAsync(request, null);
        }
        
        public void ricercaCodiceEKBSAsync(ricercaCodiceEKBSRequest request, object userState) {
            if ((this.onBeginricercaCodiceEKBSDelegate == null)) {
                this.onBeginricercaCodiceEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate(this.OnBeginricercaCodiceEKBS);
            }
            if ((this.onEndricercaCodiceEKBSDelegate == null)) {
                this.onEndricercaCodiceEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate(this.OnEndricercaCodiceEKBS);
            }
            if ((this.onricercaCodiceEKBSCompletedDelegate == null)) {
                this.onricercaCodiceEKBSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnricercaCodiceEKBSCompleted);
            }
            base.InvokeAsync(this.onBeginricercaCodiceEKBSDelegate, new object[] {
                        request}, this.onEndricercaCodiceEKBSDelegate, this.onricercaCodiceEKBSCompletedDelegate, userState);
        }
        
        public cancellaEKBSResponse cancellaEKBS(cancellaEKBSRequest request) {
            return base.Channel.cancellaEKBS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaEKBS(cancellaEKBSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincancellaEKBS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public cancellaEKBSResponse EndcancellaEKBS(System.IAsyncResult result) {
            return base.Channel.EndcancellaEKBS(result);
        }
        
        private System.IAsyncResult OnBegincancellaEKBS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            cancellaEKBSRequest request = ((cancellaEKBSRequest)(inValues[0]));
            return this.BegincancellaEKBS(request, callback, asyncState);
        }
        
        private object[] OnEndcancellaEKBS(System.IAsyncResult result) {
            cancellaEKBSResponse retVal = this.EndcancellaEKBS(result);
            return new object[] {
                    retVal};
        }
        
        private void OncancellaEKBSCompleted(object state) {
            if ((this.cancellaEKBSCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.cancellaEKBSCompleted(this, new cancellaEKBSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void cancellaEKBSAsync(cancellaEKBSRequest request) {
            this.cancellaEKBSAsync(request, null);
        }
        
        public void cancellaEKBSAsync(cancellaEKBSRequest request, object userState) {
            if ((this.onBegincancellaEKBSDelegate == null)) {
                this.onBegincancellaEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate(this.OnBegincancellaEKBS);
            }
            if ((this.onEndcancellaEKBSDelegate == null)) {
                this.onEndcancellaEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate(this.OnEndcancellaEKBS);
            }
            if ((this.oncancellaEKBSCompletedDelegate == null)) {
                this.oncancellaEKBSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncancellaEKBSCompleted);
            }
            base.InvokeAsync(this.onBegincancellaEKBSDelegate, new object[] {
                        request}, this.onEndcancellaEKBSDelegate, this.oncancellaEKBSCompletedDelegate, userState);
        }
        
        public cancellaAbbEKBSOISResponse cancellaAbbEKBSOIS(cancellaAbbEKBSOISRequest request) {
            return base.Channel.cancellaAbbEKBSOIS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaAbbEKBSOIS(cancellaAbbEKBSOISRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincancellaAbbEKBSOIS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public cancellaAbbEKBSOISResponse EndcancellaAbbEKBSOIS(System.IAsyncResult result) {
            return base.Channel.EndcancellaAbbEKBSOIS(result);
        }
        
        public aggiornaFormEKBSResponse aggiornaFormEKBS(aggiornaFormEKBSRequest request) {
            return base.Channel.aggiornaFormEKBS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginaggiornaFormEKBS(aggiornaFormEKBSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginaggiornaFormEKBS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public aggiornaFormEKBSResponse EndaggiornaFormEKBS(System.IAsyncResult result) {
            return base.Channel.EndaggiornaFormEKBS(result);
        }
        
        private System.IAsyncResult OnBeginaggiornaFormEKBS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            aggiornaFormEKBSRequest request = ((aggiornaFormEKBSRequest)(inValues[0]));
            return this.BeginaggiornaFormEKBS(request, callback, asyncState);
        }
        
        private object[] OnEndaggiornaFormEKBS(System.IAsyncResult result) {
            aggiornaFormEKBSResponse retVal = this.EndaggiornaFormEKBS(result);
            return new object[] {
                    retVal};
        }
        
        private void OnaggiornaFormEKBSCompleted(object state) {
            if ((this.aggiornaFormEKBSCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.aggiornaFormEKBSCompleted(this, new aggiornaFormEKBSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void aggiornaFormEKBSAsync(aggiornaFormEKBSRequest request) {
            this.aggiornaFormEKBSAsync(request, null);
        }
        
        public void aggiornaFormEKBSAsync(aggiornaFormEKBSRequest request, object userState) {
            if ((this.onBeginaggiornaFormEKBSDelegate == null)) {
                this.onBeginaggiornaFormEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate(this.OnBeginaggiornaFormEKBS);
            }
            if ((this.onEndaggiornaFormEKBSDelegate == null)) {
                this.onEndaggiornaFormEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate(this.OnEndaggiornaFormEKBS);
            }
            if ((this.onaggiornaFormEKBSCompletedDelegate == null)) {
                this.onaggiornaFormEKBSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnaggiornaFormEKBSCompleted);
            }
            base.InvokeAsync(this.onBeginaggiornaFormEKBSDelegate, new object[] {
                        request}, this.onEndaggiornaFormEKBSDelegate, this.onaggiornaFormEKBSCompletedDelegate, userState);
        }
        
        public dettaglioFormEKBSResponse dettaglioFormEKBS(dettaglioFormEKBSRequest request) {
            return base.Channel.dettaglioFormEKBS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegindettaglioFormEKBS(dettaglioFormEKBSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegindettaglioFormEKBS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public dettaglioFormEKBSResponse EnddettaglioFormEKBS(System.IAsyncResult result) {
            return base.Channel.EnddettaglioFormEKBS(result);
        }
        
        private System.IAsyncResult OnBegindettaglioFormEKBS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            dettaglioFormEKBSRequest request = ((dettaglioFormEKBSRequest)(inValues[0]));
            return this.BegindettaglioFormEKBS(request, callback, asyncState);
        }
        
        private object[] OnEnddettaglioFormEKBS(System.IAsyncResult result) {
            dettaglioFormEKBSResponse retVal = this.EnddettaglioFormEKBS(result);
            return new object[] {
                    retVal};
        }
        
        private void OndettaglioFormEKBSCompleted(object state) {
            if ((this.dettaglioFormEKBSCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneEKBSPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.dettaglioFormEKBSCompleted(this, new dettaglioFormEKBSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void dettaglioFormEKBSAsync(dettaglioFormEKBSRequest request) {
            this.dettaglioFormEKBSAsync(request, null);
        }
        
        public void dettaglioFormEKBSAsync(dettaglioFormEKBSRequest request, object userState) {
            if ((this.onBegindettaglioFormEKBSDelegate == null)) {
                this.onBegindettaglioFormEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.BeginOperationDelegate(this.OnBegindettaglioFormEKBS);
            }
            if ((this.onEnddettaglioFormEKBSDelegate == null)) {
                this.onEnddettaglioFormEKBSDelegate = new System.ServiceModel.ClientBase<gestioneEKBSPortType>.EndOperationDelegate(this.OnEnddettaglioFormEKBS);
            }
            if ((this.ondettaglioFormEKBSCompletedDelegate == null)) {
                this.ondettaglioFormEKBSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OndettaglioFormEKBSCompleted);
            }
            base.InvokeAsync(this.onBegindettaglioFormEKBSDelegate, new object[] {
                        request}, this.onEnddettaglioFormEKBSDelegate, this.ondettaglioFormEKBSCompletedDelegate, userState);
        }
        
        public listaEKBGerarchiaParentResponse listaEKBGerarchiaParent(listaEKBGerarchiaParentRequest request) {
            return base.Channel.listaEKBGerarchiaParent(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginlistaEKBGerarchiaParent(listaEKBGerarchiaParentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginlistaEKBGerarchiaParent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public listaEKBGerarchiaParentResponse EndlistaEKBGerarchiaParent(System.IAsyncResult result) {
            return base.Channel.EndlistaEKBGerarchiaParent(result);
        }
    }
}

#pragma warning restore 1591
