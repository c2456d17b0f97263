namespace ZALVETIX.WS.Utils.Presets {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presetSupertemplates : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<string> supertemplateStringField;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("supertemplate", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<string> supertemplate {
            get {
                if ((this.supertemplateStringField == null)) {
                    this.supertemplateStringField = new System.Collections.ObjectModel.ObservableCollection<string>();
                }
                return this.supertemplateStringField;
            }
            set {
                this.supertemplateStringField = value;
                this.RaisePropertyChanged("supertemplate");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class tipo_presets : object, System.ComponentModel.INotifyPropertyChanged {
        
        private object itemField;
        
        private string mandanteField;
        
        private string codiceField;
        
        private string tipoField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("oggetti_geometrici", typeof(oggetti_geometrici), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("tabelle", typeof(tabelle), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mandante {
            get {
                return this.mandanteField;
            }
            set {
                this.mandanteField = value;
                this.RaisePropertyChanged("mandante");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codice {
            get {
                return this.codiceField;
            }
            set {
                this.codiceField = value;
                this.RaisePropertyChanged("codice");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tipo {
            get {
                if ((string.IsNullOrEmpty(this.tipoField))) {
                    this.tipoField = "TABELLE";
                }
                return this.tipoField;
            }
            set {
                this.tipoField = value;
                this.RaisePropertyChanged("tipo");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class oggetti_geometrici : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<oggetti_geometriciOggetto> oggettoField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("oggetto", Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<oggetti_geometriciOggetto> oggetto {
            get {
                return this.oggettoField;
            }
            set {
                this.oggettoField = value;
                this.RaisePropertyChanged("oggetto");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class oggetti_geometriciOggetto : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string lunghezzaField;
        
        private string altezzaField;
        
        private bool lunghezza_percentualeField;
        
        private bool altezza_percentualeField;
        
        private string nomeField;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string lunghezza {
            get {
                return this.lunghezzaField;
            }
            set {
                this.lunghezzaField = value;
                this.RaisePropertyChanged("lunghezza");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string altezza {
            get {
                return this.altezzaField;
            }
            set {
                this.altezzaField = value;
                this.RaisePropertyChanged("altezza");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool lunghezza_percentuale {
            get {
                return this.lunghezza_percentualeField;
            }
            set {
                this.lunghezza_percentualeField = value;
                this.RaisePropertyChanged("lunghezza_percentuale");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool altezza_percentuale {
            get {
                return this.altezza_percentualeField;
            }
            set {
                this.altezza_percentualeField = value;
                this.RaisePropertyChanged("altezza_percentuale");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
                this.RaisePropertyChanged("nome");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class tabelle : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<presets_righePreset> presets_righeField;
        
        private System.Collections.ObjectModel.ObservableCollection<presets_contenuti_colonnePreset> presets_contenuti_colonneField;
        
        private System.Collections.ObjectModel.ObservableCollection<presets_precentuali_colonnePreset> presets_precentuali_colonneField;
        
        private System.Collections.ObjectModel.ObservableCollection<elenco_stili_tabellaStile> elenco_stili_tabellaField;
        
        private System.Collections.ObjectModel.ObservableCollection<elenco_stili_rigaStile_riga> elenco_stili_rigaField;
        
        private System.Collections.ObjectModel.ObservableCollection<elenco_stili_cellaStile> elenco_stili_cellaField;
        
        private System.Collections.ObjectModel.ObservableCollection<elenco_stili_paragrafoStile> elenco_stili_paragrafoField;
        
        private System.Collections.ObjectModel.ObservableCollection<elenco_stili_carattereStile> elenco_stili_carattereField;
        
        private System.Collections.ObjectModel.ObservableCollection<string> elenco_contenutiField;
        
        private System.Collections.ObjectModel.ObservableCollection<string> elenco_etichetteField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("preset", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<presets_righePreset> presets_righe {
            get {
                return this.presets_righeField;
            }
            set {
                this.presets_righeField = value;
                this.RaisePropertyChanged("presets_righe");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("preset", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<presets_contenuti_colonnePreset> presets_contenuti_colonne {
            get {
                return this.presets_contenuti_colonneField;
            }
            set {
                this.presets_contenuti_colonneField = value;
                this.RaisePropertyChanged("presets_contenuti_colonne");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("preset", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<presets_precentuali_colonnePreset> presets_precentuali_colonne {
            get {
                return this.presets_precentuali_colonneField;
            }
            set {
                this.presets_precentuali_colonneField = value;
                this.RaisePropertyChanged("presets_precentuali_colonne");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute("stile", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<elenco_stili_tabellaStile> elenco_stili_tabella {
            get {
                return this.elenco_stili_tabellaField;
            }
            set {
                this.elenco_stili_tabellaField = value;
                this.RaisePropertyChanged("elenco_stili_tabella");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute("stile_riga", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<elenco_stili_rigaStile_riga> elenco_stili_riga {
            get {
                return this.elenco_stili_rigaField;
            }
            set {
                this.elenco_stili_rigaField = value;
                this.RaisePropertyChanged("elenco_stili_riga");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("stile", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<elenco_stili_cellaStile> elenco_stili_cella {
            get {
                return this.elenco_stili_cellaField;
            }
            set {
                this.elenco_stili_cellaField = value;
                this.RaisePropertyChanged("elenco_stili_cella");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("stile", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<elenco_stili_paragrafoStile> elenco_stili_paragrafo {
            get {
                return this.elenco_stili_paragrafoField;
            }
            set {
                this.elenco_stili_paragrafoField = value;
                this.RaisePropertyChanged("elenco_stili_paragrafo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=7)]
        [System.Xml.Serialization.XmlArrayItemAttribute("stile", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<elenco_stili_carattereStile> elenco_stili_carattere {
            get {
                return this.elenco_stili_carattereField;
            }
            set {
                this.elenco_stili_carattereField = value;
                this.RaisePropertyChanged("elenco_stili_carattere");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=8)]
        [System.Xml.Serialization.XmlArrayItemAttribute("contenuto", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<string> elenco_contenuti {
            get {
                return this.elenco_contenutiField;
            }
            set {
                this.elenco_contenutiField = value;
                this.RaisePropertyChanged("elenco_contenuti");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=9)]
        [System.Xml.Serialization.XmlArrayItemAttribute("etichetta", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<string> elenco_etichette {
            get {
                return this.elenco_etichetteField;
            }
            set {
                this.elenco_etichetteField = value;
                this.RaisePropertyChanged("elenco_etichette");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_righePreset : object, System.ComponentModel.INotifyPropertyChanged {
        
        private presets_righePresetRanges rangesField;
        
        private System.Collections.ObjectModel.ObservableCollection<presets_righePresetExtra_stile> extra_stili_rigaField;
        
        private string nomeField;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public presets_righePresetRanges ranges {
            get {
                return this.rangesField;
            }
            set {
                this.rangesField = value;
                this.RaisePropertyChanged("ranges");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("extra_stile", IsNullable=true)]
        public System.Collections.ObjectModel.ObservableCollection<presets_righePresetExtra_stile> extra_stili_riga
        {
            get
            {
                if (extra_stili_rigaField == null)
                    extra_stili_rigaField = new System.Collections.ObjectModel.ObservableCollection<presets_righePresetExtra_stile>();

                if (extra_stili_rigaField.Count > 0)
                    return extra_stili_rigaField;

                return null;
            }
            set 
            { 
                extra_stili_rigaField = value;
                this.RaisePropertyChanged("extra_stili_riga");
                
            }
        }

        public void AddExtraStileRiga(presets_righePresetExtra_stile n)
        {
            if (extra_stili_rigaField == null)
                extra_stili_rigaField = new System.Collections.ObjectModel.ObservableCollection<presets_righePresetExtra_stile>();

            extra_stili_rigaField.Add(n);
            this.RaisePropertyChanged("extra_stili_riga");
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
                this.RaisePropertyChanged("nome");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_righePresetRanges : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<presets_righePresetRangesRange> rangeField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("range", Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<presets_righePresetRangesRange> range {
            get {
                return this.rangeField;
            }
            set {
                this.rangeField = value;
                this.RaisePropertyChanged("range");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_righePresetRangesRange : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string intervalliField;
        
        private string intestazioneField;
        
        private string stile_rigaField;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string intervalli {
            get {
                return this.intervalliField;
            }
            set {
                this.intervalliField = value;
                this.RaisePropertyChanged("intervalli");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string intestazione {
            get {
                return this.intestazioneField;
            }
            set {
                this.intestazioneField = value;
                this.RaisePropertyChanged("intestazione");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string stile_riga {
            get {
                return this.stile_rigaField;
            }
            set {
                this.stile_rigaField = value;
                this.RaisePropertyChanged("stile_riga");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_righePresetExtra_stile : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nome_stile_rigaField;

        private string etichettaField;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string nome_stile_riga {
            get {
                return this.nome_stile_rigaField;
            }
            set {
                this.nome_stile_rigaField = value;
                this.RaisePropertyChanged("nome_stile_riga");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string etichetta {
            get {
                return this.etichettaField;
            }
            set {
                this.etichettaField = value;
                this.RaisePropertyChanged("etichetta");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_contenuti_colonnePreset : object, System.ComponentModel.INotifyPropertyChanged {
        
        private presets_contenuti_colonnePresetRanges rangesField;

        private string nomeField;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public presets_contenuti_colonnePresetRanges ranges {
            get {
                return this.rangesField;
            }
            set {
                this.rangesField = value;
                this.RaisePropertyChanged("ranges");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
                this.RaisePropertyChanged("nome");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler e = PropertyChanged;
            if(!(e == null)) {
                e(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
