#pragma warning disable 1591

namespace ZALVETIX.WS.Ricerca
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    [MessageContract(IsWrapped=false)]
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ricercaRequest {
        
        [MessageBodyMember(Order=0, Namespace="http://new.webservice.namespace")]
        public ZALVETIX.Schema.Ricerca.ricercaIN ricercaIN;
        
        public ricercaRequest() {
        }
        
        public ricercaRequest(ZALVETIX.Schema.Ricerca.ricercaIN ricercaIN) {
            this.ricercaIN = ricercaIN;
        }
    }
    
    [MessageContract(IsWrapped=false)]
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ricercaResponseResponse {
        
        [MessageBodyMember(Order=0, Namespace="http://new.webservice.namespace")]
        public ZALVETIX.Schema.Ricerca.ricercaResponse ricercaResponse;
        
        public ricercaResponseResponse() {
        }
        
        public ricercaResponseResponse(ZALVETIX.Schema.Ricerca.ricercaResponse response) {
            this.ricercaResponse = response;
        }
    }
    
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ricercaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public ricercaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ricercaResponseResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ricercaResponseResponse)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    public class getParametersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public getParametersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ZALVETIX.Schema.Ricerca.getParametersResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ZALVETIX.Schema.Ricerca.getParametersResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    public class ricercaClient : System.ServiceModel.ClientBase<ricerca>, ricerca, EndpointContainer {
        
        private System.ServiceModel.ClientBase<ricerca>.BeginOperationDelegate onBeginricercaDelegate;
        
        private System.ServiceModel.ClientBase<ricerca>.EndOperationDelegate onEndricercaDelegate;
        
        private System.Threading.SendOrPostCallback onricercaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ricerca>.BeginOperationDelegate onBegingetParametersDelegate;
        
        private System.ServiceModel.ClientBase<ricerca>.EndOperationDelegate onEndgetParametersDelegate;
        
        private System.Threading.SendOrPostCallback ongetParametersCompletedDelegate;
        
        private System.EventHandler<ricercaCompletedEventArgs> lc;
        
        private System.EventHandler<getParametersCompletedEventArgs> ld;
        
        public ricercaClient() {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(Endpoint);
        }
        
        public ricercaClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(Endpoint);
        }
        
        public ricercaClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(Endpoint);
        }
        
        public ricercaClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(Endpoint);
        }
        
        public ricercaClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(Endpoint);
        }
        
        public event System.EventHandler<ricercaCompletedEventArgs> ricercaCompleted {
            add {
                System.EventHandler<ricercaCompletedEventArgs> handler;
                System.EventHandler<ricercaCompletedEventArgs> handler2 = this.lc;
                do
                {
                    handler = handler2;
                    System.EventHandler<ricercaCompletedEventArgs> value2 = ((System.EventHandler<ricercaCompletedEventArgs>)(System.Delegate.Combine(handler, value)));
                    handler2 = System.Threading.Interlocked.CompareExchange(ref this.lc, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
            remove {
                System.EventHandler<ricercaCompletedEventArgs> handler;
                System.EventHandler<ricercaCompletedEventArgs> handler2 = this.lc;
                do
                {
                    handler = handler2;
                    System.EventHandler<ricercaCompletedEventArgs> value2 = ((System.EventHandler<ricercaCompletedEventArgs>)(System.Delegate.Remove(handler, value)));
                    handler2 = System.Threading.Interlocked.CompareExchange(ref this.lc, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
        }
        
        public event System.EventHandler<getParametersCompletedEventArgs> getParametersCompleted {
            add {
                System.EventHandler<getParametersCompletedEventArgs> handler;
                System.EventHandler<getParametersCompletedEventArgs> handler2 = this.ld;
                do
                {
                    handler = handler2;
                    System.EventHandler<getParametersCompletedEventArgs> value2 = ((System.EventHandler<getParametersCompletedEventArgs>)(System.Delegate.Combine(handler, value)));
                    handler2 = System.Threading.Interlocked.CompareExchange(ref this.ld, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
            remove {
                System.EventHandler<getParametersCompletedEventArgs> handler;
                System.EventHandler<getParametersCompletedEventArgs> handler2 = this.ld;
                do
                {
                    handler = handler2;
                    System.EventHandler<getParametersCompletedEventArgs> value2 = ((System.EventHandler<getParametersCompletedEventArgs>)(System.Delegate.Remove(handler, value)));
                    handler2 = System.Threading.Interlocked.CompareExchange(ref this.ld, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
        }
        
        public ricercaResponseResponse ricerca(ricercaRequest request) {
            return base.Channel.ricerca(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginricerca(ricercaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Beginricerca(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ricercaResponseResponse Endricerca(System.IAsyncResult result) {
            return base.Channel.Endricerca(result);
        }
        
        private System.IAsyncResult OnBeginricerca(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ricercaRequest inValue = ((ricercaRequest)(inValues[0]));
            return this.Beginricerca(inValue, callback, asyncState);
        }
        
        private object[] OnEndricerca(System.IAsyncResult result) {
            ricercaResponseResponse retVal = this.Endricerca(result);
            return new object[] {
                    retVal};
        }
        
        private void OnricercaCompleted(object state) {
            if ((this.lc != null)) {
                System.ServiceModel.ClientBase<ricerca>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ricerca>.InvokeAsyncCompletedEventArgs)(state));
                this.lc(this, new ricercaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ricercaAsync(ricercaRequest request) {
            this.ricercaAsync(request, null);
        }
        
        public void ricercaAsync(ricercaRequest request, object userState) {
            if ((this.onBeginricercaDelegate == null)) {
                this.onBeginricercaDelegate = new System.ServiceModel.ClientBase<ricerca>.BeginOperationDelegate(this.OnBeginricerca);
            }
            if ((this.onEndricercaDelegate == null)) {
                this.onEndricercaDelegate = new System.ServiceModel.ClientBase<ricerca>.EndOperationDelegate(this.OnEndricerca);
            }
            if ((this.onricercaCompletedDelegate == null)) {
                this.onricercaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnricercaCompleted);
            }
            base.InvokeAsync(this.onBeginricercaDelegate, new object[] {
                        request}, this.onEndricercaDelegate, this.onricercaCompletedDelegate, userState);
        }
        
        public ZALVETIX.Schema.Ricerca.getParametersResponse getParameters(ZALVETIX.Schema.Ricerca.getParameters request) {
            return base.Channel.getParameters(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegingetParameters(ZALVETIX.Schema.Ricerca.getParameters request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetParameters(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ZALVETIX.Schema.Ricerca.getParametersResponse EndgetParameters(System.IAsyncResult result) {
            return base.Channel.EndgetParameters(result);
        }
        
        private System.IAsyncResult OnBegingetParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ZALVETIX.Schema.Ricerca.getParameters inValue = ((ZALVETIX.Schema.Ricerca.getParameters)(inValues[0]));
            return this.BegingetParameters(inValue, callback, asyncState);
        }
        
        private object[] OnEndgetParameters(System.IAsyncResult result) {
            ZALVETIX.Schema.Ricerca.getParametersResponse retVal = this.EndgetParameters(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetParametersCompleted(object state) {
            if ((this.ld != null)) {
                System.ServiceModel.ClientBase<ricerca>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ricerca>.InvokeAsyncCompletedEventArgs)(state));
                this.ld(this, new getParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getParametersAsync(ZALVETIX.Schema.Ricerca.getParameters request) {
            this.getParametersAsync(request, null);
        }
        
        public void getParametersAsync(ZALVETIX.Schema.Ricerca.getParameters request, object userState) {
            if ((this.onBegingetParametersDelegate == null)) {
                this.onBegingetParametersDelegate = new System.ServiceModel.ClientBase<ricerca>.BeginOperationDelegate(this.OnBegingetParameters);
            }
            if ((this.onEndgetParametersDelegate == null)) {
                this.onEndgetParametersDelegate = new System.ServiceModel.ClientBase<ricerca>.EndOperationDelegate(this.OnEndgetParameters);
            }
            if ((this.ongetParametersCompletedDelegate == null)) {
                this.ongetParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetParametersCompleted);
            }
            base.InvokeAsync(this.onBegingetParametersDelegate, new object[] {
                        request}, this.onEndgetParametersDelegate, this.ongetParametersCompletedDelegate, userState);
        }
        
        System.ServiceModel.Description.ServiceEndpoint EndpointContainer.Endpoint
        {
            get
            {
                return this.Endpoint;
            }
        }
    }
}

#pragma warning restore 1591
