namespace ZALVETIX.WS.Utils.Presets {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaPresetsIN : object, System.ComponentModel.INotifyPropertyChanged {
        private campi campiField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public campi campi {
            get {
                return this.campiField;
            }
            set {
                this.campiField = value;
                this.RaisePropertyChanged("campi");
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
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class campi : object, System.ComponentModel.INotifyPropertyChanged {
        private string mandanteField;
        
        private string supertemplateField;
        
        private string nomeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string mandante {
            get {
                return this.mandanteField;
            }
            set {
                this.mandanteField = value;
                this.RaisePropertyChanged("mandante");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string supertemplate {
            get {
                return this.supertemplateField;
            }
            set {
                this.supertemplateField = value;
                this.RaisePropertyChanged("supertemplate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
                this.RaisePropertyChanged("nome");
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
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaPresetsOUT : object, System.ComponentModel.INotifyPropertyChanged {
        private ricercaPresetsOUTPresets presetsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ricercaPresetsOUTPresets presets {
            get {
                return this.presetsField;
            }
            set {
                this.presetsField = value;
                this.RaisePropertyChanged("presets");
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
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaPresetsOUTPresets : object, System.ComponentModel.INotifyPropertyChanged {
        private System.Collections.ObjectModel.ObservableCollection<ricercaPresetsOUTPresetsPreset> presetField;
        
        [System.Xml.Serialization.XmlElementAttribute("preset", Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<ricercaPresetsOUTPresetsPreset> preset {
            get {
                return this.presetField;
            }
            set {
                this.presetField = value;
                this.RaisePropertyChanged("preset");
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
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class ricercaPresetsOUTPresetsPreset : object, System.ComponentModel.INotifyPropertyChanged {
        private campi campiField;
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public campi campi {
            get {
                return this.campiField;
            }
            set {
                this.campiField = value;
                this.RaisePropertyChanged("campi");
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
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaPresetsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaPresetsIN ricercaPresetsIN;
        
        public ricercaPresetsRequest() {
        }
        
        public ricercaPresetsRequest(ricercaPresetsIN ricercaPresetsIN) {
            this.ricercaPresetsIN = ricercaPresetsIN;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ricercaPresetsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaPresetsOUT ricercaPresetsOUT;
        
        public ricercaPresetsResponse() {
        }
        
        public ricercaPresetsResponse(ricercaPresetsOUT ricercaPresetsOUT) {
            this.ricercaPresetsOUT = ricercaPresetsOUT;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaPresetsIN : object, System.ComponentModel.INotifyPropertyChanged {
        private preset presetField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public preset preset {
            get {
                return this.presetField;
            }
            set {
                this.presetField = value;
                this.RaisePropertyChanged("preset");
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
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class preset : object, System.ComponentModel.INotifyPropertyChanged {
        private presetSupertemplates supertemplatesField;
        
        private tipo_presets tipo_presetsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public presetSupertemplates supertemplates {
            get {
                return this.supertemplatesField;
            }
            set {
                this.supertemplatesField = value;
                this.RaisePropertyChanged("supertemplates");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public tipo_presets tipo_presets {
            get {
                return this.tipo_presetsField;
            }
            set {
                this.tipo_presetsField = value;
                this.RaisePropertyChanged("tipo_presets");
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
}
