namespace ZALVETIX.WS.Utils.ElenchiBase {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaElenchiBaseOUT : object, System.ComponentModel.INotifyPropertyChanged {
        
        private stringa stringaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public stringa stringa {
            get {
                return this.stringaField;
            }
            set {
                this.stringaField = value;
                this.RaisePropertyChanged("stringa");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class stringa : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string valField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string val {
            get {
                return this.valField;
            }
            set {
                this.valField = value;
                this.RaisePropertyChanged("val");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaElenchiBaseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseIN aggiornaElenchiBaseIN;
        
        public aggiornaElenchiBaseRequest() {
        }
        
        public aggiornaElenchiBaseRequest(ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseIN aggiornaElenchiBaseIN) {
            this.aggiornaElenchiBaseIN = aggiornaElenchiBaseIN;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaElenchiBaseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseOUT aggiornaElenchiBaseOUT;
        
        public aggiornaElenchiBaseResponse() {
        }
        
        public aggiornaElenchiBaseResponse(ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseOUT aggiornaElenchiBaseOUT) {
            this.aggiornaElenchiBaseOUT = aggiornaElenchiBaseOUT;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ricercaElenchiBaseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ricercaElenchiBaseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseResponse)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class aggiornaElenchiBaseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public aggiornaElenchiBaseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseResponse)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class cancellaElenchiBaseIN : object, System.ComponentModel.INotifyPropertyChanged {
        
        private elencoBase elencoBaseField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public elencoBase elencoBase {
            get {
                return this.elencoBaseField;
            }
            set {
                this.elencoBaseField = value;
                this.RaisePropertyChanged("elencoBase");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class cancellaElenchiBaseOUT : object, System.ComponentModel.INotifyPropertyChanged {
        
        private stringa stringaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public stringa stringa {
            get {
                return this.stringaField;
            }
            set {
                this.stringaField = value;
                this.RaisePropertyChanged("stringa");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaElenchiBaseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseIN cancellaElenchiBaseIN;
        
        public cancellaElenchiBaseRequest() {
        }
        
        public cancellaElenchiBaseRequest(ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseIN cancellaElenchiBaseIN) {
            this.cancellaElenchiBaseIN = cancellaElenchiBaseIN;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaElenchiBaseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseOUT cancellaElenchiBaseOUT;
        
        public cancellaElenchiBaseResponse() {
        }
        
        public cancellaElenchiBaseResponse(ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseOUT cancellaElenchiBaseOUT) {
            this.cancellaElenchiBaseOUT = cancellaElenchiBaseOUT;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class cancellaElenchiBaseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public cancellaElenchiBaseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseResponse)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class gestioneElenchiBasePortTypeClient : System.ServiceModel.ClientBase<ZALVETIX.WS.Utils.ElenchiBase.gestioneElenchiBasePortType>, ZALVETIX.WS.Utils.ElenchiBase.gestioneElenchiBasePortType {
        
        private BeginOperationDelegate onBeginricercaElenchiBaseDelegate;
        
        private EndOperationDelegate onEndricercaElenchiBaseDelegate;
        
        private System.Threading.SendOrPostCallback onricercaElenchiBaseCompletedDelegate;
        
        private BeginOperationDelegate onBeginaggiornaElenchiBaseDelegate;
        
        private EndOperationDelegate onEndaggiornaElenchiBaseDelegate;
        
        private System.Threading.SendOrPostCallback onaggiornaElenchiBaseCompletedDelegate;
        
        private BeginOperationDelegate onBegincancellaElenchiBaseDelegate;
        
        private EndOperationDelegate onEndcancellaElenchiBaseDelegate;
        
        private System.Threading.SendOrPostCallback oncancellaElenchiBaseCompletedDelegate;
        
        public gestioneElenchiBasePortTypeClient() {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneElenchiBasePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneElenchiBasePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneElenchiBasePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneElenchiBasePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public event System.EventHandler<ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseCompletedEventArgs> ricercaElenchiBaseCompleted;
        
        public event System.EventHandler<ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseCompletedEventArgs> aggiornaElenchiBaseCompleted;
        
        public event System.EventHandler<ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseCompletedEventArgs> cancellaElenchiBaseCompleted;

        public ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseResponse ricercaElenchiBase(ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseRequest request) {
            return base.Channel.ricercaElenchiBase(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginricercaElenchiBase(ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginricercaElenchiBase(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseResponse EndricercaElenchiBase(System.IAsyncResult result) {
            return base.Channel.EndricercaElenchiBase(result);
        }
        
        private System.IAsyncResult OnBeginricercaElenchiBase(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseRequest request = ((ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseRequest)(inValues[0]));
            return this.BeginricercaElenchiBase(request, callback, asyncState);
        }
        
        private object[] OnEndricercaElenchiBase(System.IAsyncResult result) {
            ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseResponse retVal = this.EndricercaElenchiBase(result);
            return new object[] {
                    retVal};
        }
        
        private void OnricercaElenchiBaseCompleted(object state) {
            if ((this.ricercaElenchiBaseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ricercaElenchiBaseCompleted(this, new ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ricercaElenchiBaseAsync(ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseRequest request) {
            this.ricercaElenchiBaseAsync(request, null);
        }
        
        public void ricercaElenchiBaseAsync(ZALVETIX.WS.Utils.ElenchiBase.ricercaElenchiBaseRequest request, object userState) {
            if ((this.onBeginricercaElenchiBaseDelegate == null)) {
                this.onBeginricercaElenchiBaseDelegate = new BeginOperationDelegate(this.OnBeginricercaElenchiBase);
            }
            if ((this.onEndricercaElenchiBaseDelegate == null)) {
                this.onEndricercaElenchiBaseDelegate = new EndOperationDelegate(this.OnEndricercaElenchiBase);
            }
            if ((this.onricercaElenchiBaseCompletedDelegate == null)) {
                this.onricercaElenchiBaseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnricercaElenchiBaseCompleted);
            }
            base.InvokeAsync(this.onBeginricercaElenchiBaseDelegate, new object[] {
                        request}, this.onEndricercaElenchiBaseDelegate, this.onricercaElenchiBaseCompletedDelegate, userState);
        }
        
        public ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseResponse aggiornaElenchiBase(ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseRequest request) {
            return base.Channel.aggiornaElenchiBase(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginaggiornaElenchiBase(ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginaggiornaElenchiBase(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseResponse EndaggiornaElenchiBase(System.IAsyncResult result) {
            return base.Channel.EndaggiornaElenchiBase(result);
        }
        
        private System.IAsyncResult OnBeginaggiornaElenchiBase(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseRequest request = ((ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseRequest)(inValues[0]));
            return this.BeginaggiornaElenchiBase(request, callback, asyncState);
        }
        
        private object[] OnEndaggiornaElenchiBase(System.IAsyncResult result) {
            ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseResponse retVal = this.EndaggiornaElenchiBase(result);
            return new object[] {
                    retVal};
        }
        
        private void OnaggiornaElenchiBaseCompleted(object state) {
            if ((this.aggiornaElenchiBaseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.aggiornaElenchiBaseCompleted(this, new ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void aggiornaElenchiBaseAsync(ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseRequest request) {
            this.aggiornaElenchiBaseAsync(request, null);
        }
        
        public void aggiornaElenchiBaseAsync(ZALVETIX.WS.Utils.ElenchiBase.aggiornaElenchiBaseRequest request, object userState) {
            if ((this.onBeginaggiornaElenchiBaseDelegate == null)) {
                this.onBeginaggiornaElenchiBaseDelegate = new BeginOperationDelegate(this.OnBeginaggiornaElenchiBase);
            }
            if ((this.onEndaggiornaElenchiBaseDelegate == null)) {
                this.onEndaggiornaElenchiBaseDelegate = new EndOperationDelegate(this.OnEndaggiornaElenchiBase);
            }
            if ((this.onaggiornaElenchiBaseCompletedDelegate == null)) {
                this.onaggiornaElenchiBaseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnaggiornaElenchiBaseCompleted);
            }
            base.InvokeAsync(this.onBeginaggiornaElenchiBaseDelegate, new object[] {
                        request}, this.onEndaggiornaElenchiBaseDelegate, this.onaggiornaElenchiBaseCompletedDelegate, userState);
        }
        
        public ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseResponse cancellaElenchiBase(ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseRequest request) {
            return base.Channel.cancellaElenchiBase(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaElenchiBase(ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincancellaElenchiBase(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseResponse EndcancellaElenchiBase(System.IAsyncResult result) {
            return base.Channel.EndcancellaElenchiBase(result);
        }
        
        private System.IAsyncResult OnBegincancellaElenchiBase(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseRequest request = ((ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseRequest)(inValues[0]));
            return this.BegincancellaElenchiBase(request, callback, asyncState);
        }
        
        private object[] OnEndcancellaElenchiBase(System.IAsyncResult result) {
            ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseResponse retVal = this.EndcancellaElenchiBase(result);
            return new object[] {
                    retVal};
        }
        
        private void OncancellaElenchiBaseCompleted(object state) {
            if ((this.cancellaElenchiBaseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.cancellaElenchiBaseCompleted(this, new ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void cancellaElenchiBaseAsync(ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseRequest request) {
            this.cancellaElenchiBaseAsync(request, null);
        }
        
        public void cancellaElenchiBaseAsync(ZALVETIX.WS.Utils.ElenchiBase.cancellaElenchiBaseRequest request, object userState) {
            if ((this.onBegincancellaElenchiBaseDelegate == null)) {
                this.onBegincancellaElenchiBaseDelegate = new BeginOperationDelegate(this.OnBegincancellaElenchiBase);
            }
            if ((this.onEndcancellaElenchiBaseDelegate == null)) {
                this.onEndcancellaElenchiBaseDelegate = new EndOperationDelegate(this.OnEndcancellaElenchiBase);
            }
            if ((this.oncancellaElenchiBaseCompletedDelegate == null)) {
                this.oncancellaElenchiBaseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncancellaElenchiBaseCompleted);
            }
            base.InvokeAsync(this.onBegincancellaElenchiBaseDelegate, new object[] {
                        request}, this.onEndcancellaElenchiBaseDelegate, this.oncancellaElenchiBaseCompletedDelegate, userState);
        }
    }
}
