#pragma warning disable 1591

namespace ZALVETIX.WS.ZalvetixInfo {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public zalvetixInfoIN zalvetixInfoIN;
        
        public getInfoRequest() {
        }
        
        public getInfoRequest(zalvetixInfoIN zalvetixInfoIN) {
            this.zalvetixInfoIN = zalvetixInfoIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public zalvetixInfoOUT zalvetixInfoOUT;
        
        public getInfoResponse() {
        }
        
        public getInfoResponse(zalvetixInfoOUT zalvetixInfoOUT) {
            this.zalvetixInfoOUT = zalvetixInfoOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class getInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public getInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public getInfoResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getInfoResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class zalvetixInfoPortTypeClient : System.ServiceModel.ClientBase<zalvetixInfoPortType>, zalvetixInfoPortType {
        
        private System.ServiceModel.ClientBase<zalvetixInfoPortType>.BeginOperationDelegate onBegingetInfoDelegate;
        
        private System.ServiceModel.ClientBase<zalvetixInfoPortType>.EndOperationDelegate onEndgetInfoDelegate;
        
        private System.Threading.SendOrPostCallback ongetInfoCompletedDelegate;
        
        public event System.EventHandler<getInfoCompletedEventArgs> getInfoCompleted;
        
        public zalvetixInfoPortTypeClient() {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public zalvetixInfoPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public zalvetixInfoPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public zalvetixInfoPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public zalvetixInfoPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public getInfoResponse getInfo(getInfoRequest request) {
            return base.Channel.getInfo(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegingetInfo(getInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetInfo(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public getInfoResponse EndgetInfo(System.IAsyncResult result) {
            return base.Channel.EndgetInfo(result);
        }
        
        private System.IAsyncResult OnBegingetInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getInfoRequest request = ((getInfoRequest)(inValues[0]));
            return this.BegingetInfo(request, callback, asyncState);
        }
        
        private object[] OnEndgetInfo(System.IAsyncResult result) {
            getInfoResponse retVal = this.EndgetInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetInfoCompleted(object state) {
            if ((this.getInfoCompleted != null)) {
                System.ServiceModel.ClientBase<zalvetixInfoPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<zalvetixInfoPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.getInfoCompleted(this, new getInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getInfoAsync(getInfoRequest request) {
            this.getInfoAsync(request, null);
        }
        
        public void getInfoAsync(getInfoRequest request, object userState) {
            if ((this.onBegingetInfoDelegate == null)) {
                this.onBegingetInfoDelegate = new System.ServiceModel.ClientBase<zalvetixInfoPortType>.BeginOperationDelegate(this.OnBegingetInfo);
            }
            if ((this.onEndgetInfoDelegate == null)) {
                this.onEndgetInfoDelegate = new System.ServiceModel.ClientBase<zalvetixInfoPortType>.EndOperationDelegate(this.OnEndgetInfo);
            }
            if ((this.ongetInfoCompletedDelegate == null)) {
                this.ongetInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetInfoCompleted);
            }
            base.InvokeAsync(this.onBegingetInfoDelegate, new object[] {
                        request}, this.onEndgetInfoDelegate, this.ongetInfoCompletedDelegate, userState);
        }
    }
}

#pragma warning restore 1591
