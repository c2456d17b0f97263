/*
 * Defines the XML-serialized messages of an EKB web service, all in one XML namespace: the IN
 * classes carry request fields and the OUT classes carry replies. A search reply nests an EKBS
 * element that holds repeated EKB records, next to count, start and end numbers. Detail and update
 * messages carry an EKB_piatto object, while the update and delete replies wrap a single string in
 * stringa. The EKB record class raises PropertyChanged from its setters, so bound views follow
 * each assignment.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using MVVm.Core;
using ZALVETIX.Schema.EKB;

namespace ZALVETIX.WS.EKB
{
    /// <summary>
    /// AnonymousType marks an inline XML type with no name of its own. The namespace must match the
    /// service's, or the elements will not map to these properties.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class ricercaCodiceEKBSIN
    {
        public string mandante { get; set; }

        public string codice { get; set; }

        public string data_creazione { get; set; }

        public string data_modifica { get; set; }

        public string stato_lavorazione { get; set; }

        public string stato_vita { get; set; }

        /// <summary>
        /// offset is an int and is always serialized, while limit below is a string and can be left
        /// out when null.
        /// </summary>
        public int offset { get; set; }

        public string limit { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class ricercaCodiceEKBSOUT
    {
        public ricercaCodiceEKBSOUTEKBS EKBS { get; set; }

        /// <summary>
        /// The count and bounds of the page as the server sends them; nothing here checks them
        /// against the length of the EKB list.
        /// </summary>
        public int count { get; set; }

        public int start { get; set; }

        public int end { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class ricercaCodiceEKBSOUTEKBS
    {
        /// <summary>
        /// Each record is a repeated EKB element placed directly inside EKBS, with no extra wrapper
        /// element around the list.
        /// </summary>
        [XmlElement("EKB")]
        public ObservableCollectionWithCurrent<ricercaCodiceEKBSOUTEKBSEKB> EKB { get; set; }
    }

    /// <summary>
    /// Uses backing fields and notifying setters instead of auto-properties, so a view bound to a
    /// search result refreshes when a value is assigned.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class ricercaCodiceEKBSOUTEKBSEKB : INotifyPropertyChanged
    {
        private string codiceField;

        private string mandanteField;

        private string data_creazioneField;

        private string data_modificaField;

        private string stato_lavorazioneField;

        private string stato_vitaField;

        public string codice
        {
            get { return this.codiceField; }
            // Each setter raises the event even when the new value equals the old one. The literal
            // name it passes must be kept in step if the property is renamed.
            set { this.codiceField = value; this.RaisePropertyChanged("codice"); }
        }

        public string mandante
        {
            get { return this.mandanteField; }
            set { this.mandanteField = value; this.RaisePropertyChanged("mandante"); }
        }

        public string data_creazione
        {
            get { return this.data_creazioneField; }
            set { this.data_creazioneField = value; this.RaisePropertyChanged("data_creazione"); }
        }

        public string data_modifica
        {
            get { return this.data_modificaField; }
            set { this.data_modificaField = value; this.RaisePropertyChanged("data_modifica"); }
        }

        public string stato_lavorazione
        {
            get { return this.stato_lavorazioneField; }
            set { this.stato_lavorazioneField = value; this.RaisePropertyChanged("stato_lavorazione"); }
        }

        public string stato_vita
        {
            get { return this.stato_vitaField; }
            set { this.stato_vitaField = value; this.RaisePropertyChanged("stato_vita"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null reference.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class dettaglioFormEKBSIN
    {
        public string mandante { get; set; }

        public string codice { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class dettaglioFormEKBSOUT
    {
        /// <summary>
        /// The same EKB_piatto type is used by the detail reply and the update request below.
        /// </summary>
        public EKB_piatto EKB_piatto { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class aggiornaFormEKBSIN
    {
        public EKB_piatto EKB_piatto { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class aggiornaFormEKBSOUT
    {
        public stringa stringa { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class cancellaEKBSIN
    {
        public string mandante { get; set; }

        public string codice { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class cancellaEKBSOUT
    {
        public stringa stringa { get; set; }
    }

    /// <summary>
    /// Single-value wrapper; the update reply and the delete reply both return their result in val.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class stringa
    {
        public string val { get; set; }
    }
}
