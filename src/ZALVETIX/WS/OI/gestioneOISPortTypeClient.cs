#pragma warning disable 1591

namespace ZALVETIX.WS.OI {
    using System;
    using ZALVETIX.Schema.OI;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaOISRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaOISIN aggiornaOISIN;
        
        public aggiornaOISRequest() {
        }
        
        public aggiornaOISRequest(aggiornaOISIN aggiornaOISIN) {
            this.aggiornaOISIN = aggiornaOISIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaOISResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaOISOUT aggiornaOISOUT;
        
        public aggiornaOISResponse() {
        }
        
        public aggiornaOISResponse(aggiornaOISOUT aggiornaOISOUT) {
            this.aggiornaOISOUT = aggiornaOISOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaOISRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaOISIN cancellaOISIN;
        
        public cancellaOISRequest() {
        }
        
        public cancellaOISRequest(cancellaOISIN cancellaOISIN) {
            this.cancellaOISIN = cancellaOISIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaOISResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaOISOUT cancellaOISOUT;
        
        public cancellaOISResponse() {
        }
        
        public cancellaOISResponse(cancellaOISOUT cancellaOISOUT) {
            this.cancellaOISOUT = cancellaOISOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class dettaglioOISRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public dettaglioOISIN dettaglioOISIN;
        
        public dettaglioOISRequest() {
        }
        
        public dettaglioOISRequest(dettaglioOISIN dettaglioOISIN) {
            this.dettaglioOISIN = dettaglioOISIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class dettaglioOISResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public dettaglioOISOUT dettaglioOISOUT;
        
        public dettaglioOISResponse() {
        }
        
        public dettaglioOISResponse(dettaglioOISOUT dettaglioOISOUT) {
            this.dettaglioOISOUT = dettaglioOISOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaOISNonAbbinatiRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaOISNonAbbinatiIN cancellaOISNonAbbinatiIN;
        
        public cancellaOISNonAbbinatiRequest() {
        }
        
        public cancellaOISNonAbbinatiRequest(cancellaOISNonAbbinatiIN cancellaOISNonAbbinatiIN) {
            this.cancellaOISNonAbbinatiIN = cancellaOISNonAbbinatiIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaOISNonAbbinatiResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public string cancellaOISNonAbbinatiOUT;
        
        public cancellaOISNonAbbinatiResponse() {
        }
        
        public cancellaOISNonAbbinatiResponse(string cancellaOISNonAbbinatiOUT) {
            this.cancellaOISNonAbbinatiOUT = cancellaOISNonAbbinatiOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class listaOISNonAbbinatiRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public listaOISNonAbbinatiIN listaOISNonAbbinatiIN;
        
        public listaOISNonAbbinatiRequest() {
        }
        
        public listaOISNonAbbinatiRequest(listaOISNonAbbinatiIN listaOISNonAbbinatiIN) {
            this.listaOISNonAbbinatiIN = listaOISNonAbbinatiIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class listaOISNonAbbinatiResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public listaOISNonAbbinatiOUT listaOISNonAbbinatiOUT;
        
        public listaOISNonAbbinatiResponse() {
        }
        
        public listaOISNonAbbinatiResponse(listaOISNonAbbinatiOUT listaOISNonAbbinatiOUT) {
            this.listaOISNonAbbinatiOUT = listaOISNonAbbinatiOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class listaOIS_CanvasRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public OIListIN OIListIN;
        
        public listaOIS_CanvasRequest() {
        }
        
        public listaOIS_CanvasRequest(OIListIN OIListIN) {
            this.OIListIN = OIListIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class listaOIS_CanvasResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public System.Collections.Generic.List<string> OIListOUT;
        
        public listaOIS_CanvasResponse() {
        }
        
        public listaOIS_CanvasResponse(System.Collections.Generic.List<string> OIListOUT) {
            this.OIListOUT = OIListOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class listaEKBDoveUsatoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public listaEKBDoveUsatoIN listaEKBDoveUsatoIN;
        
        public listaEKBDoveUsatoRequest() {
        }
        
        public listaEKBDoveUsatoRequest(listaEKBDoveUsatoIN listaEKBDoveUsatoIN) {
            this.listaEKBDoveUsatoIN = listaEKBDoveUsatoIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class listaEKBDoveUsatoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public listaEKBDoveUsatoOUT listaEKBDoveUsatoOUT;
        
        public listaEKBDoveUsatoResponse() {
        }
        
        public listaEKBDoveUsatoResponse(listaEKBDoveUsatoOUT listaEKBDoveUsatoOUT) {
            this.listaEKBDoveUsatoOUT = listaEKBDoveUsatoOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class aggiornaOISCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public aggiornaOISCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public aggiornaOISResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((aggiornaOISResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class cancellaOISCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public cancellaOISCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public cancellaOISResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((cancellaOISResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class dettaglioOISCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public dettaglioOISCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public dettaglioOISResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((dettaglioOISResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class listaOIS_CanvasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public listaOIS_CanvasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public listaOIS_CanvasResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((listaOIS_CanvasResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class gestioneOISPortTypeClient : System.ServiceModel.ClientBase<gestioneOISPortType>, gestioneOISPortType {
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate onBeginaggiornaOISDelegate;
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate onEndaggiornaOISDelegate;
        
        private System.Threading.SendOrPostCallback onaggiornaOISCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate onBegincancellaOISDelegate;
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate onEndcancellaOISDelegate;
        
        private System.Threading.SendOrPostCallback oncancellaOISCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate onBegindettaglioOISDelegate;
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate onEnddettaglioOISDelegate;
        
        private System.Threading.SendOrPostCallback ondettaglioOISCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate onBeginlistaOIS_CanvasDelegate;
        
        private System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate onEndlistaOIS_CanvasDelegate;
        
        private System.Threading.SendOrPostCallback onlistaOIS_CanvasCompletedDelegate;
        
        public event System.EventHandler<aggiornaOISCompletedEventArgs> aggiornaOISCompleted;
        
        public event System.EventHandler<cancellaOISCompletedEventArgs> cancellaOISCompleted;
        
        public event System.EventHandler<dettaglioOISCompletedEventArgs> dettaglioOISCompleted;
        
        public event System.EventHandler<listaOIS_CanvasCompletedEventArgs> listaOIS_CanvasCompleted;
        
        public gestioneOISPortTypeClient() {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneOISPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneOISPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneOISPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneOISPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public aggiornaOISResponse aggiornaOIS(aggiornaOISRequest request) {
            return base.Channel.aggiornaOIS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginaggiornaOIS(aggiornaOISRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginaggiornaOIS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public aggiornaOISResponse EndaggiornaOIS(System.IAsyncResult result) {
            return base.Channel.EndaggiornaOIS(result);
        }
        
        private System.IAsyncResult OnBeginaggiornaOIS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            aggiornaOISRequest request = ((aggiornaOISRequest)(inValues[0]));
            return this.BeginaggiornaOIS(request, callback, asyncState);
        }
        
        private object[] OnEndaggiornaOIS(System.IAsyncResult result) {
            aggiornaOISResponse retVal = this.EndaggiornaOIS(result);
            return new object[] {
                    retVal};
        }
        
        private void OnaggiornaOISCompleted(object state) {
            if ((this.aggiornaOISCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.aggiornaOISCompleted(this, new aggiornaOISCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void aggiornaOISAsync(aggiornaOISRequest request) {
            this.aggiornaOISAsync(request, null);
        }
        
        public void aggiornaOISAsync(aggiornaOISRequest request, object userState) {
            if ((this.onBeginaggiornaOISDelegate == null)) {
                this.onBeginaggiornaOISDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate(this.OnBeginaggiornaOIS);
            }
            if ((this.onEndaggiornaOISDelegate == null)) {
                this.onEndaggiornaOISDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate(this.OnEndaggiornaOIS);
            }
            if ((this.onaggiornaOISCompletedDelegate == null)) {
                this.onaggiornaOISCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnaggiornaOISCompleted);
            }
            base.InvokeAsync(this.onBeginaggiornaOISDelegate, new object[] {
                        request}, this.onEndaggiornaOISDelegate, this.onaggiornaOISCompletedDelegate, userState);
        }
        
        public cancellaOISResponse cancellaOIS(cancellaOISRequest request) {
            return base.Channel.cancellaOIS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaOIS(cancellaOISRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincancellaOIS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public cancellaOISResponse EndcancellaOIS(System.IAsyncResult result) {
            return base.Channel.EndcancellaOIS(result);
        }
        
        private System.IAsyncResult OnBegincancellaOIS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            cancellaOISRequest request = ((cancellaOISRequest)(inValues[0]));
            return this.BegincancellaOIS(request, callback, asyncState);
        }
        
        private object[] OnEndcancellaOIS(System.IAsyncResult result) {
            cancellaOISResponse retVal = this.EndcancellaOIS(result);
            return new object[] {
                    retVal};
        }
        
        private void OncancellaOISCompleted(object state) {
            if ((this.cancellaOISCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.cancellaOISCompleted(this, new cancellaOISCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void cancellaOISAsync(cancellaOISRequest request) {
            this.cancellaOISAsync(request, null);
        }
        
        public void cancellaOISAsync(cancellaOISRequest request, object userState) {
            if ((this.onBegincancellaOISDelegate == null)) {
                this.onBegincancellaOISDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate(this.OnBegincancellaOIS);
            }
            if ((this.onEndcancellaOISDelegate == null)) {
                this.onEndcancellaOISDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate(this.OnEndcancellaOIS);
            }
            if ((this.oncancellaOISCompletedDelegate == null)) {
                this.oncancellaOISCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncancellaOISCompleted);
            }
            base.InvokeAsync(this.onBegincancellaOISDelegate, new object[] {
                        request}, this.onEndcancellaOISDelegate, this.oncancellaOISCompletedDelegate, userState);
        }
        
        public dettaglioOISResponse dettaglioOIS(dettaglioOISRequest request) {
            return base.Channel.dettaglioOIS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegindettaglioOIS(dettaglioOISRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegindettaglioOIS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public dettaglioOISResponse EnddettaglioOIS(System.IAsyncResult result) {
            return base.Channel.EnddettaglioOIS(result);
        }
        
        private System.IAsyncResult OnBegindettaglioOIS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            dettaglioOISRequest request = ((dettaglioOISRequest)(inValues[0]));
            return this.BegindettaglioOIS(request, callback, asyncState);
        }
        
        private object[] OnEnddettaglioOIS(System.IAsyncResult result) {
            dettaglioOISResponse retVal = this.EnddettaglioOIS(result);
            return new object[] {
                    retVal};
        }
        
        private void OndettaglioOISCompleted(object state) {
            if ((this.dettaglioOISCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.dettaglioOISCompleted(this, new dettaglioOISCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void dettaglioOISAsync(dettaglioOISRequest request) {
            this.dettaglioOISAsync(request, null);
        }
        
        public void dettaglioOISAsync(dettaglioOISRequest request, object userState) {
            if ((this.onBegindettaglioOISDelegate == null)) {
                this.onBegindettaglioOISDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate(this.OnBegindettaglioOIS);
            }
            if ((this.onEnddettaglioOISDelegate == null)) {
                this.onEnddettaglioOISDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate(this.OnEnddettaglioOIS);
            }
            if ((this.ondettaglioOISCompletedDelegate == null)) {
                this.ondettaglioOISCompletedDelegate = new System.Threading.SendOrPostCallback(this.OndettaglioOISCompleted);
            }
            base.InvokeAsync(this.onBegindettaglioOISDelegate, new object[] {
                        request}, this.onEnddettaglioOISDelegate, this.ondettaglioOISCompletedDelegate, userState);
        }
        
        public cancellaOISNonAbbinatiResponse cancellaOISNonAbbinati(cancellaOISNonAbbinatiRequest request) {
            return base.Channel.cancellaOISNonAbbinati(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaOISNonAbbinati(cancellaOISNonAbbinatiRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincancellaOISNonAbbinati(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public cancellaOISNonAbbinatiResponse EndcancellaOISNonAbbinati(System.IAsyncResult result) {
            return base.Channel.EndcancellaOISNonAbbinati(result);
        }
        
        public listaOISNonAbbinatiResponse listaOISNonAbbinati(listaOISNonAbbinatiRequest request) {
            return base.Channel.listaOISNonAbbinati(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginlistaOISNonAbbinati(listaOISNonAbbinatiRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginlistaOISNonAbbinati(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public listaOISNonAbbinatiResponse EndlistaOISNonAbbinati(System.IAsyncResult result) {
            return base.Channel.EndlistaOISNonAbbinati(result);
        }
        
        public listaOIS_CanvasResponse listaOIS_Canvas(listaOIS_CanvasRequest request) {
            return base.Channel.listaOIS_Canvas(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginlistaOIS_Canvas(listaOIS_CanvasRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginlistaOIS_Canvas(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public listaOIS_CanvasResponse EndlistaOIS_Canvas(System.IAsyncResult result) {
            return base.Channel.EndlistaOIS_Canvas(result);
        }
        
        private System.IAsyncResult OnBeginlistaOIS_Canvas(object[] inValues, System.AsyncCallback callback, object asyncState) {
            listaOIS_CanvasRequest request = ((listaOIS_CanvasRequest)(inValues[0]));
            return this.BeginlistaOIS_Canvas(request, callback, asyncState);
        }
        
        private object[] OnEndlistaOIS_Canvas(System.IAsyncResult result) {
            listaOIS_CanvasResponse retVal = this.EndlistaOIS_Canvas(result);
            return new object[] {
                    retVal};
        }
        
        private void OnlistaOIS_CanvasCompleted(object state) {
            if ((this.listaOIS_CanvasCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneOISPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.listaOIS_CanvasCompleted(this, new listaOIS_CanvasCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void listaOIS_CanvasAsync(listaOIS_CanvasRequest request) {
            this.listaOIS_CanvasAsync(request, null);
        }
        
        public void listaOIS_CanvasAsync(listaOIS_CanvasRequest request, object userState) {
            if ((this.onBeginlistaOIS_CanvasDelegate == null)) {
                this.onBeginlistaOIS_CanvasDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.BeginOperationDelegate(this.OnBeginlistaOIS_Canvas);
            }
            if ((this.onEndlistaOIS_CanvasDelegate == null)) {
                this.onEndlistaOIS_CanvasDelegate = new System.ServiceModel.ClientBase<gestioneOISPortType>.EndOperationDelegate(this.OnEndlistaOIS_Canvas);
            }
            if ((this.onlistaOIS_CanvasCompletedDelegate == null)) {
                this.onlistaOIS_CanvasCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnlistaOIS_CanvasCompleted);
            }
            base.InvokeAsync(this.onBeginlistaOIS_CanvasDelegate, new object[] {
                        request}, this.onEndlistaOIS_CanvasDelegate, this.onlistaOIS_CanvasCompletedDelegate, userState);
        }
        
        public listaEKBDoveUsatoResponse listaEKBDoveUsato(listaEKBDoveUsatoRequest request) {
            return base.Channel.listaEKBDoveUsato(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginlistaEKBDoveUsato(listaEKBDoveUsatoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginlistaEKBDoveUsato(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public listaEKBDoveUsatoResponse EndlistaEKBDoveUsato(System.IAsyncResult result) {
            return base.Channel.EndlistaEKBDoveUsato(result);
        }
    }
}

#pragma warning restore 1591
