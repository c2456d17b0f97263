namespace ZALVETIX.WS.Utils.Command {
    using System.Xml.Serialization;
    using System.Diagnostics;
    using System;
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ns.demo")]
    public class toExecuteIN : object, System.ComponentModel.INotifyPropertyChanged {
        
        private toExecuteINToExecute toExecuteField;
        
        private System.ComponentModel.PropertyChangedEventHandler le;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public toExecuteINToExecute toExecute {
            get {
                return this.toExecuteField;
            }
            set {
                this.toExecuteField = value;
                this.RaisePropertyChanged("toExecute");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.le;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.le, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.le;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.le, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
        }
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.le;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ns.demo")]
    public class toExecuteINToExecute : object, System.ComponentModel.INotifyPropertyChanged {
        
        private commandGroup[] commandGroupField;
        
        private System.ComponentModel.PropertyChangedEventHandler lf;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("commandGroup", Order=0)]
        public commandGroup[] commandGroup {
            get {
                return this.commandGroupField;
            }
            set {
                this.commandGroupField = value;
                this.RaisePropertyChanged("commandGroup");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.lf;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.lf, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.lf;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.lf, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
        }
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.lf;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ns.demo")]
    public class commandGroup : object, System.ComponentModel.INotifyPropertyChanged {
        
        private commandGroupCommand[] commandField;
        
        private commandGroup commandGroup1Field;
        
        private System.ComponentModel.PropertyChangedEventHandler lg;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("command", Order=0)]
        public commandGroupCommand[] command {
            get {
                return this.commandField;
            }
            set {
                this.commandField = value;
                this.RaisePropertyChanged("command");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("commandGroup", Order=1)]
        public commandGroup commandGroup1 {
            get {
                return this.commandGroup1Field;
            }
            set {
                this.commandGroup1Field = value;
                this.RaisePropertyChanged("commandGroup1");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.lg;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.lg, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.lg;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.lg, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
        }
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.lg;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ns.demo")]
    public class commandGroupCommand : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string cdField;
        
        private string valueField;
        
        private System.ComponentModel.PropertyChangedEventHandler lh;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cd {
            get {
                return this.cdField;
            }
            set {
                this.cdField = value;
                this.RaisePropertyChanged("cd");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.lh;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.lh, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler handler2 = this.lh;
                do
                {
                    handler = handler2;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(handler, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.lh, value2, handler);
                }
                while ((object)handler2 != (object)handler);
            }
        }
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.lh;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [MessageContract(IsWrapped=false)]
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class toExecuteRequest {
        
        [MessageBodyMember(Order=0, Namespace="ns.demo")]
        public ZALVETIX.WS.Utils.Command.toExecuteIN toExecuteIN;
        
        public toExecuteRequest() {
        }
        
        public toExecuteRequest(ZALVETIX.WS.Utils.Command.toExecuteIN toExecuteIN) {
            this.toExecuteIN = toExecuteIN;
        }
    }
    
    [MessageContract(IsWrapped=false)]
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class toExecuteResponse {
        
        [MessageBodyMember(Order=0, Namespace="ns.demo")]
        [System.Xml.Serialization.XmlArrayItemAttribute("Message", IsNullable=false)]
        public string[] toExecuteOUT;
        
        public toExecuteResponse() {
        }
        
        public toExecuteResponse(string[] toExecuteOUT) {
            this.toExecuteOUT = toExecuteOUT;
        }
    }
    
    [MessageContract(IsWrapped=false)]
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class toExecute_NoResponse_WithRequest {
        
        [MessageBodyMember(Order=0, Namespace="ns.demo")]
        public ZALVETIX.WS.Utils.Command.toExecuteIN toExecuteIN;
        
        public toExecute_NoResponse_WithRequest() {
        }
        
        public toExecute_NoResponse_WithRequest(ZALVETIX.WS.Utils.Command.toExecuteIN toExecuteIN) {
            this.toExecuteIN = toExecuteIN;
        }
    }
    
    [MessageContract(IsWrapped=false)]
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class toExecute_NoResponse_WithResponse {
        
        [MessageBodyMember(Order=0, Namespace="ns.demo")]
        [System.Xml.Serialization.XmlArrayItemAttribute("Message", IsNullable=false)]
        public string[] toExecuteOUT;
        
        public toExecute_NoResponse_WithResponse() {
        }
        
        public toExecute_NoResponse_WithResponse(string[] toExecuteOUT) {
            this.toExecuteOUT = toExecuteOUT;
        }
    }
    
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class toExecuteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public toExecuteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public toExecuteResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((toExecuteResponse)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    public class toExecute_NoResponse_WithCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public toExecute_NoResponse_WithCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public toExecute_NoResponse_WithResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((toExecute_NoResponse_WithResponse)(this.results[0]));
            }
        }
    }
}
