#pragma warning disable 1591

namespace ZALVETIX.Schema.Gerarchia {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://new.webservice.namespace", IsNullable=false)]
    public class nodo : System.ComponentModel.INotifyPropertyChanged {
        
        private string pathField;
        
        private string codiceField;
        
        private string nomeField;
        
        private string descrizioneField;
        
        private System.Collections.ObjectModel.ObservableCollection<nodoInformazione> informazioniField;
        
        private System.Collections.ObjectModel.ObservableCollection<nodoImmagine> immaginiField;
        
        private string pathtoField;
        
        private string mostraField;
        
        private int posizioneField;
        
        private bool posizioneFieldSpecified;
        
        private System.Collections.ObjectModel.ObservableCollection<string> codici_ekbField;
        
        private System.Collections.ObjectModel.ObservableCollection<string> documentiField;
        
        private System.Collections.ObjectModel.ObservableCollection<nodo> nodo1Field;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public nodo() {
            this.nodo1Field = new System.Collections.ObjectModel.ObservableCollection<nodo>();
            this.documentiField = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.codici_ekbField = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.immaginiField = new System.Collections.ObjectModel.ObservableCollection<nodoImmagine>();
            this.informazioniField = new System.Collections.ObjectModel.ObservableCollection<nodoInformazione>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string path {
            get {
                return this.pathField;
            }
            set {
                if (((this.pathField == null) || (this.pathField.Equals(value) != true))) {
                    this.pathField = value;
                    this.OnPropertyChanged("path");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string codice {
            get {
                return this.codiceField;
            }
            set {
                if (((this.codiceField == null) || (this.codiceField.Equals(value) != true))) {
                    this.codiceField = value;
                    this.OnPropertyChanged("codice");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string nome {
            get {
                return this.nomeField;
            }
            set {
                if (((this.nomeField == null) || (this.nomeField.Equals(value) != true))) {
                    this.nomeField = value;
                    this.OnPropertyChanged("nome");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string descrizione {
            get {
                return this.descrizioneField;
            }
            set {
                if (((this.descrizioneField == null) || (this.descrizioneField.Equals(value) != true))) {
                    this.descrizioneField = value;
                    this.OnPropertyChanged("descrizione");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute("informazione", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<nodoInformazione> informazioni {
            get {
                return this.informazioniField;
            }
            set {
                if (((this.informazioniField == null) || (this.informazioniField.Equals(value) != true))) {
                    this.informazioniField = value;
                    this.OnPropertyChanged("informazioni");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("immagine", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<nodoImmagine> immagini {
            get {
                return this.immaginiField;
            }
            set {
                if (((this.immaginiField == null) || (this.immaginiField.Equals(value) != true))) {
                    this.immaginiField = value;
                    this.OnPropertyChanged("immagini");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string pathto {
            get {
                return this.pathtoField;
            }
            set {
                if (((this.pathtoField == null) || (this.pathtoField.Equals(value) != true))) {
                    this.pathtoField = value;
                    this.OnPropertyChanged("pathto");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string mostra {
            get {
                return this.mostraField;
            }
            set {
                if (((this.mostraField == null) || (this.mostraField.Equals(value) != true))) {
                    this.mostraField = value;
                    this.OnPropertyChanged("mostra");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int posizione {
            get {
                return this.posizioneField;
            }
            set {
                if ((this.posizioneField.Equals(value) != true)) {
                    this.posizioneField = value;
                    this.OnPropertyChanged("posizione");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool posizioneSpecified {
            get {
                return this.posizioneFieldSpecified;
            }
            set {
                if ((this.posizioneFieldSpecified.Equals(value) != true)) {
                    this.posizioneFieldSpecified = value;
                    this.OnPropertyChanged("posizioneSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=9)]
        [System.Xml.Serialization.XmlArrayItemAttribute("codice_ekb", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<string> codici_ekb {
            get {
                return this.codici_ekbField;
            }
            set {
                if (((this.codici_ekbField == null) || (this.codici_ekbField.Equals(value) != true))) {
                    this.codici_ekbField = value;
                    this.OnPropertyChanged("codici_ekb");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=10)]
        [System.Xml.Serialization.XmlArrayItemAttribute("documento", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<string> documenti {
            get {
                return this.documentiField;
            }
            set {
                if (((this.documentiField == null) || (this.documentiField.Equals(value) != true))) {
                    this.documentiField = value;
                    this.OnPropertyChanged("documenti");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("nodo", Order=11)]
        public System.Collections.ObjectModel.ObservableCollection<nodo> nodo1 {
            get {
                return this.nodo1Field;
            }
            set {
                if (((this.nodo1Field == null) || (this.nodo1Field.Equals(value) != true))) {
                    this.nodo1Field = value;
                    this.OnPropertyChanged("nodo1");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(nodo));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public virtual string Serialize() {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream)) {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string xml, out nodo obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out nodo obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static nodo Deserialize(string xml) {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(xml)) {
                return ((nodo)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName) {
            string xmlString = this.Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText()) {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool Load(string fileName, out nodo obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Load(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Load(string fileName, out nodo obj) {
            System.Exception exception = null;
            return Load(fileName, out obj, out exception);
        }
        
        public static nodo Load(string fileName) {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file)) {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
        
        public virtual nodo Clone() {
            return ((nodo)(this.MemberwiseClone()));
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class nodoInformazione : System.ComponentModel.INotifyPropertyChanged {
        
        private string tipoField;
        
        private string valoreField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string tipo {
            get {
                return this.tipoField;
            }
            set {
                if (((this.tipoField == null) || (this.tipoField.Equals(value) != true))) {
                    this.tipoField = value;
                    this.OnPropertyChanged("tipo");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string valore {
            get {
                return this.valoreField;
            }
            set {
                if (((this.valoreField == null) || (this.valoreField.Equals(value) != true))) {
                    this.valoreField = value;
                    this.OnPropertyChanged("valore");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(nodoInformazione));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public virtual string Serialize() {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream)) {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string xml, out nodoInformazione obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out nodoInformazione obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static nodoInformazione Deserialize(string xml) {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(xml)) {
                return ((nodoInformazione)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName) {
            string xmlString = this.Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText()) {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool Load(string fileName, out nodoInformazione obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Load(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Load(string fileName, out nodoInformazione obj) {
            System.Exception exception = null;
            return Load(fileName, out obj, out exception);
        }
        
        public static nodoInformazione Load(string fileName) {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file)) {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
        
        public virtual nodoInformazione Clone() {
            return ((nodoInformazione)(this.MemberwiseClone()));
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class nodoImmagine : System.ComponentModel.INotifyPropertyChanged {

        private string tipoField;

        private nodoImmagineFile fileField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public nodoImmagine() {
            this.fileField = new nodoImmagineFile();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string tipo {
            get {
                return this.tipoField;
            }
            set {
                if (((this.tipoField == null) || (this.tipoField.Equals(value) != true))) {
                    this.tipoField = value;
                    this.OnPropertyChanged("tipo");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public nodoImmagineFile file {
            get {
                return this.fileField;
            }
            set {
                if (((this.fileField == null) || (this.fileField.Equals(value) != true))) {
                    this.fileField = value;
                    this.OnPropertyChanged("file");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(nodoImmagine));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public virtual string Serialize() {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream)) {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string xml, out nodoImmagine obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out nodoImmagine obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static nodoImmagine Deserialize(string xml) {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(xml)) {
                return ((nodoImmagine)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName) {
            string xmlString = this.Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText()) {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool Load(string fileName, out nodoImmagine obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Load(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Load(string fileName, out nodoImmagine obj) {
            System.Exception exception = null;
            return Load(fileName, out obj, out exception);
        }
        
        public static nodoImmagine Load(string fileName) {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file)) {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
        
        public virtual nodoImmagine Clone() {
            return ((nodoImmagine)(this.MemberwiseClone()));
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    public class nodoImmagineFile : System.ComponentModel.INotifyPropertyChanged {

        private string hrefField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string href {
            get {
                return this.hrefField;
            }
            set {
                if (((this.hrefField == null) || (this.hrefField.Equals(value) != true))) {
                    this.hrefField = value;
                    this.OnPropertyChanged("href");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(nodoImmagineFile));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public virtual string Serialize() {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream)) {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        public static bool Deserialize(string xml, out nodoImmagineFile obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out nodoImmagineFile obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static nodoImmagineFile Deserialize(string xml) {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(xml)) {
                return ((nodoImmagineFile)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName) {
            string xmlString = this.Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText()) {
                streamWriter.WriteLine(xmlString);
            }
        }
        
        public static bool Load(string fileName, out nodoImmagineFile obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Load(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Load(string fileName, out nodoImmagineFile obj) {
            System.Exception exception = null;
            return Load(fileName, out obj, out exception);
        }
        
        public static nodoImmagineFile Load(string fileName) {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(file)) {
                xmlString = streamReader.ReadToEnd();
            }
            return Deserialize(xmlString);
        }
        
        public virtual nodoImmagineFile Clone() {
            return ((nodoImmagineFile)(this.MemberwiseClone()));
        }
    }
}

#pragma warning restore 1591
