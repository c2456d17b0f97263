namespace ZALVETIX.WS.Utils.Mandanti
{
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaMandantiINMandanti : object, System.ComponentModel.INotifyPropertyChanged {
        
        private mandante[] mandanteField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mandante", Order=0)]
        public mandante[] mandante {
            get {
                return this.mandanteField;
            }
            set {
                this.mandanteField = value;
                this.RaisePropertyChanged("mandante");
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaMandantiOUT : object, System.ComponentModel.INotifyPropertyChanged {
        
        private stringa stringaField;
        
        /// <remarks/>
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class cancellaMandantiIN : object, System.ComponentModel.INotifyPropertyChanged {
        
        private stringa stringaField;
        
        /// <remarks/>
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class cancellaMandantiOUT : object, System.ComponentModel.INotifyPropertyChanged {
        
        private stringa stringaField;
        
        /// <remarks/>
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class stringa : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string valField;
        
        /// <remarks/>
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaMandantiRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaMandantiIN aggiornaMandantiIN;
        
        public aggiornaMandantiRequest() {
        }
        
        public aggiornaMandantiRequest(aggiornaMandantiIN aggiornaMandantiIN) {
            this.aggiornaMandantiIN = aggiornaMandantiIN;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiornaMandantiResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public aggiornaMandantiOUT aggiornaMandantiOUT;
        
        public aggiornaMandantiResponse() {
        }
        
        public aggiornaMandantiResponse(aggiornaMandantiOUT aggiornaMandantiOUT) {
            this.aggiornaMandantiOUT = aggiornaMandantiOUT;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaMandantiRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaMandantiIN cancellaMandantiIN;
        
        public cancellaMandantiRequest() {
        }
        
        public cancellaMandantiRequest(cancellaMandantiIN cancellaMandantiIN) {
            this.cancellaMandantiIN = cancellaMandantiIN;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class cancellaMandantiResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public cancellaMandantiOUT cancellaMandantiOUT;
        
        public cancellaMandantiResponse() {
        }
        
        public cancellaMandantiResponse(cancellaMandantiOUT cancellaMandantiOUT) {
            this.cancellaMandantiOUT = cancellaMandantiOUT;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ricercaMandantiCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ricercaMandantiCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ricercaMandantiResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ricercaMandantiResponse)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class aggiornaMandantiCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public aggiornaMandantiCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public aggiornaMandantiResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((aggiornaMandantiResponse)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class cancellaMandantiCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public cancellaMandantiCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public cancellaMandantiResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((cancellaMandantiResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class gestioneMandantiPortTypeClient : System.ServiceModel.ClientBase<gestioneMandantiPortType>, gestioneMandantiPortType {
        
        private System.ServiceModel.ClientBase<gestioneMandantiPortType>.BeginOperationDelegate onBeginricercaMandantiDelegate;
        
        private System.ServiceModel.ClientBase<gestioneMandantiPortType>.EndOperationDelegate onEndricercaMandantiDelegate;
        
        private System.Threading.SendOrPostCallback onricercaMandantiCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneMandantiPortType>.BeginOperationDelegate onBeginaggiornaMandantiDelegate;
        
        private System.ServiceModel.ClientBase<gestioneMandantiPortType>.EndOperationDelegate onEndaggiornaMandantiDelegate;
        
        private System.Threading.SendOrPostCallback onaggiornaMandantiCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneMandantiPortType>.BeginOperationDelegate onBegincancellaMandantiDelegate;
        
        private System.ServiceModel.ClientBase<gestioneMandantiPortType>.EndOperationDelegate onEndcancellaMandantiDelegate;
        
        private System.Threading.SendOrPostCallback oncancellaMandantiCompletedDelegate;

        public event System.EventHandler<ricercaMandantiCompletedEventArgs> ricercaMandantiCompleted;

        public event System.EventHandler<aggiornaMandantiCompletedEventArgs> aggiornaMandantiCompleted;

        public event System.EventHandler<cancellaMandantiCompletedEventArgs> cancellaMandantiCompleted;

        public gestioneMandantiPortTypeClient()
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneMandantiPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneMandantiPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneMandantiPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestioneMandantiPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginricercaMandanti(ricercaMandantiRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginricercaMandanti(request, callback, asyncState);
        }

        /// <remarks/>
        public ricercaMandantiResponse ricercaMandanti(ricercaMandantiRequest request) {
            return base.Channel.ricercaMandanti(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ricercaMandantiResponse EndricercaMandanti(System.IAsyncResult result) {
            return base.Channel.EndricercaMandanti(result);
        }
        
        private System.IAsyncResult OnBeginricercaMandanti(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ricercaMandantiRequest request = ((ricercaMandantiRequest)(inValues[0]));
            return this.BeginricercaMandanti(request, callback, asyncState);
        }
        
        private object[] OnEndricercaMandanti(System.IAsyncResult result) {
            ricercaMandantiResponse retVal = this.EndricercaMandanti(result);
            return new object[] {
                    retVal};
        }
        
        private void OnricercaMandantiCompleted(object state) {
            if ((this.ricercaMandantiCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneMandantiPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneMandantiPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.ricercaMandantiCompleted(this, new ricercaMandantiCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ricercaMandantiAsync(ricercaMandantiRequest request) {
            this.ricercaMandantiAsync(request, null);
        }
        
        /// <remarks/>
        public void ricercaMandantiAsync(ricercaMandantiRequest request, object userState) {
            if ((this.onBeginricercaMandantiDelegate == null)) {
                this.onBeginricercaMandantiDelegate = new System.ServiceModel.ClientBase<gestioneMandantiPortType>.BeginOperationDelegate(this.OnBeginricercaMandanti);
            }
            if ((this.onEndricercaMandantiDelegate == null)) {
                this.onEndricercaMandantiDelegate = new System.ServiceModel.ClientBase<gestioneMandantiPortType>.EndOperationDelegate(this.OnEndricercaMandanti);
            }
            if ((this.onricercaMandantiCompletedDelegate == null)) {
                this.onricercaMandantiCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnricercaMandantiCompleted);
            }
            base.InvokeAsync(this.onBeginricercaMandantiDelegate, new object[] {
                        request}, this.onEndricercaMandantiDelegate, this.onricercaMandantiCompletedDelegate, userState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginaggiornaMandanti(aggiornaMandantiRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginaggiornaMandanti(request, callback, asyncState);
        }
        
        /// <remarks/>
        public aggiornaMandantiResponse aggiornaMandanti(aggiornaMandantiRequest request) {
            return base.Channel.aggiornaMandanti(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public aggiornaMandantiResponse EndaggiornaMandanti(System.IAsyncResult result) {
            return base.Channel.EndaggiornaMandanti(result);
        }
        
        private System.IAsyncResult OnBeginaggiornaMandanti(object[] inValues, System.AsyncCallback callback, object asyncState) {
            aggiornaMandantiRequest request = ((aggiornaMandantiRequest)(inValues[0]));
            return this.BeginaggiornaMandanti(request, callback, asyncState);
        }
        
        private object[] OnEndaggiornaMandanti(System.IAsyncResult result) {
            aggiornaMandantiResponse retVal = this.EndaggiornaMandanti(result);
            return new object[] {
                    retVal};
        }
        
        private void OnaggiornaMandantiCompleted(object state) {
            if ((this.aggiornaMandantiCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneMandantiPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneMandantiPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.aggiornaMandantiCompleted(this, new aggiornaMandantiCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void aggiornaMandantiAsync(aggiornaMandantiRequest request) {
            this.aggiornaMandantiAsync(request, null);
        }
        
        /// <remarks/>
        public void aggiornaMandantiAsync(aggiornaMandantiRequest request, object userState) {
            if ((this.onBeginaggiornaMandantiDelegate == null)) {
                this.onBeginaggiornaMandantiDelegate = new System.ServiceModel.ClientBase<gestioneMandantiPortType>.BeginOperationDelegate(this.OnBeginaggiornaMandanti);
            }
            if ((this.onEndaggiornaMandantiDelegate == null)) {
                this.onEndaggiornaMandantiDelegate = new System.ServiceModel.ClientBase<gestioneMandantiPortType>.EndOperationDelegate(this.OnEndaggiornaMandanti);
            }
            if ((this.onaggiornaMandantiCompletedDelegate == null)) {
                this.onaggiornaMandantiCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnaggiornaMandantiCompleted);
            }
            base.InvokeAsync(this.onBeginaggiornaMandantiDelegate, new object[] {
                        request}, this.onEndaggiornaMandantiDelegate, this.onaggiornaMandantiCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaMandanti(cancellaMandantiRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincancellaMandanti(request, callback, asyncState);
        }
        
        /// <remarks/>
        public cancellaMandantiResponse cancellaMandanti(cancellaMandantiRequest request) {
            return base.Channel.cancellaMandanti(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public cancellaMandantiResponse EndcancellaMandanti(System.IAsyncResult result) {
            return base.Channel.EndcancellaMandanti(result);
        }
        
        private System.IAsyncResult OnBegincancellaMandanti(object[] inValues, System.AsyncCallback callback, object asyncState) {
            cancellaMandantiRequest request = ((cancellaMandantiRequest)(inValues[0]));
            return this.BegincancellaMandanti(request, callback, asyncState);
        }
        
        private object[] OnEndcancellaMandanti(System.IAsyncResult result) {
            cancellaMandantiResponse retVal = this.EndcancellaMandanti(result);
            return new object[] {
                    retVal};
        }
        
        private void OncancellaMandantiCompleted(object state) {
            if ((this.cancellaMandantiCompleted != null)) {
                System.ServiceModel.ClientBase<gestioneMandantiPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneMandantiPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.cancellaMandantiCompleted(this, new cancellaMandantiCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void cancellaMandantiAsync(cancellaMandantiRequest request) {
            this.cancellaMandantiAsync(request, null);
        }
        
        /// <remarks/>
        public void cancellaMandantiAsync(cancellaMandantiRequest request, object userState) {
            if ((this.onBegincancellaMandantiDelegate == null)) {
                this.onBegincancellaMandantiDelegate = new System.ServiceModel.ClientBase<gestioneMandantiPortType>.BeginOperationDelegate(this.OnBegincancellaMandanti);
            }
            if ((this.onEndcancellaMandantiDelegate == null)) {
                this.onEndcancellaMandantiDelegate = new System.ServiceModel.ClientBase<gestioneMandantiPortType>.EndOperationDelegate(this.OnEndcancellaMandanti);
            }
            if ((this.oncancellaMandantiCompletedDelegate == null)) {
                this.oncancellaMandantiCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncancellaMandantiCompleted);
            }
            base.InvokeAsync(this.onBegincancellaMandantiDelegate, new object[] {
                        request}, this.onEndcancellaMandantiDelegate, this.oncancellaMandantiCompletedDelegate, userState);
        }
    }
}
