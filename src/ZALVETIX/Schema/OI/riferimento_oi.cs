/*
 * Maps a unit document for XmlSerializer. OI wraps one riferimento_oi, whose natura_OI holds a
 * flusso, a spaziale or a map. A flusso lists components: text blocks (paragraphs of elements
 * holding text, an inline image or an icon), tables, anchored boxes or spacers. Table cells hold
 * another flusso or spaziale, so content nests. Each choice is an object Item carrying several
 * XmlElement attributes. The element name picks the type on read, and the runtime type picks the
 * name on write. XmlIgnore getters cast Item with "as" and return null for any other kind.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;

namespace ZALVETIX.Schema.OI
{
    /// <summary>
    /// A unit (OI) document: one riferimento_oi.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class OI
    {
        /// <summary>
        /// Declared with the derived type, so reading creates a RiferimentoOITipo.
        /// </summary>
        public RiferimentoOITipo riferimento_oi { get; set; }
    }

    /// <summary>
    /// XmlInclude lets values of the derived RiferimentoOITipo be written through members declared
    /// as riferimento_oi.
    /// </summary>
    [XmlType("riferimento_oi", Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    [XmlInclude(typeof(RiferimentoOITipo))]
    public class riferimento_oi : ArtifactBase
    {
        /// <summary>
        /// All header values are kept as text, so dates and codes go back exactly as the server
        /// sent them.
        /// </summary>
        public string id { get; set; }

        public string versione { get; set; }

        public string mandante { get; set; }

        public string stato_vita { get; set; }

        public string stato_lavorazione { get; set; }

        public string data_modifica { get; set; }

        public string data_creazione { get; set; }

        public string tipo { get; set; }

        public string categoria { get; set; }

        public string descrizione { get; set; }

        /// <summary>
        /// Written as a riferimenti_ekb wrapper with one codice child for each string.
        /// </summary>
        [XmlArrayItem("codice", IsNullable = false)]
        public ObservableCollection<string> riferimenti_ekb { get; set; }

        public natura_OI natura_OI { get; set; }

        /// <summary>
        /// Child elements that match no property are kept here and written back, so unknown content
        /// survives a load and save.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        [XmlAttribute]
        public string controllo { get; set; }

        [XmlAttribute]
        public string mode { get; set; }

        /// <summary>
        /// Bound to xml:lang through the XML namespace, not the service namespace.
        /// </summary>
        [XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string lang { get; set; }
    }

    /// <summary>
    /// The type of the riferimento_oi elements inside documents.
    /// </summary>
    [XmlType(Namespace = "http://new.webservice.namespace")]
    [XmlRoot("riferimento_oi", Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class RiferimentoOITipo : riferimento_oi
    {
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class natura_OI
    {
        /// <summary>
        /// Only one of the three elements is read or written; an Item of any other type cannot be
        /// serialized.
        /// </summary>
        [XmlElement("flusso", typeof(flusso))]
        [XmlElement("spaziale", typeof(spaziale))]
        [XmlElement("map", typeof(map))]
        public object Item { get; set; }

        /// <summary>
        /// Null when Item holds another kind or is null.
        /// </summary>
        [XmlIgnore]
        public flusso flusso { get { return Item as flusso; } }

        [XmlIgnore]
        public spaziale spaziale { get { return Item as spaziale; } }

        [XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string lang { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class flusso
    {
        [XmlElement("componente")]
        public ObservableCollection<flussoComponente> componente { get; set; }

        /// <summary>
        /// Only box_contenuto_atipico children in the service namespace land here, as raw XML
        /// rather than typed objects.
        /// </summary>
        [XmlAnyElement("box_contenuto_atipico", Namespace = "http://new.webservice.namespace")]
        public XmlElement[] box_contenuto_atipico { get; set; }
    }

    /// <summary>
    /// Has the same component list as flusso but no raw atypical content; anchored box contents use
    /// it.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class flusso_testo
    {
        [XmlElement("componente")]
        public ObservableCollection<flussoComponente> componente { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class flussoComponente
    {
        /// <summary>
        /// The component's single child element decides which of the four types Item holds.
        /// </summary>
        [XmlElement("blocco_testo", typeof(blocco_testo))]
        [XmlElement("tabella", typeof(tabella))]
        [XmlElement("box_ancorato", typeof(box_ancorato))]
        [XmlElement("spaziatore", typeof(spaziatore))]
        public object Item { get; set; }

        [XmlIgnore]
        public blocco_testo blocco_testo { get { return Item as blocco_testo; } }

        [XmlIgnore]
        public tabella tabella { get { return Item as tabella; } }

        [XmlIgnore]
        public box_ancorato box_ancorato { get { return Item as box_ancorato; } }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class blocco_testo
    {
        [XmlElement("paragrafo")]
        public ObservableCollection<paragrafo> paragrafo { get; set; }

        [XmlAttribute]
        public string tipo { get; set; }
    }

    /// <summary>
    /// Clipboard.ExportCurrent builds paragraphs in this shape. Each has a tipo attribute and
    /// elemento children whose metadato is "true" and contenuto is "testo", with the text held in
    /// testo's UNI.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class paragrafo
    {
        [XmlElement("elemento")]
        public ObservableCollection<elemento> elemento { get; set; }

        [XmlAttribute]
        public string tipo { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class elemento
    {
        [XmlElement("testo", typeof(TestoTipo))]
        [XmlElement("immagine_inline", typeof(immagine_inline))]
        [XmlElement("icona", typeof(IconaTipo))]
        public object Item { get; set; }

        [XmlIgnore]
        public TestoTipo testo { get { return Item as TestoTipo; } }

        /// <summary>
        /// Held as text, e.g. "true", not as a bool.
        /// </summary>
        [XmlAttribute]
        public string metadato { get; set; }

        [XmlAttribute]
        public string contenuto { get; set; }

        [XmlAttribute]
        public string tipo { get; set; }

        [XmlAttribute]
        public string meaning_description { get; set; }
    }

    [XmlType(Namespace = "http://new.webservice.namespace")]
    public class TestoTipo
    {
        /// <summary>
        /// The text itself, written as a UNI child element.
        /// </summary>
        public string UNI { get; set; }
    }

    [XmlType(Namespace = "http://new.webservice.namespace")]
    public class IconaTipo
    {
        [XmlAttribute]
        public string stringa_img_x_sost { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class immagine_inline
    {
        public @file file { get; set; }

        /// <summary>
        /// Doubles are always written, even when 0, in the invariant XML number format, e.g. 12.5.
        /// </summary>
        [XmlAttribute]
        public double larghezza { get; set; }

        [XmlAttribute]
        public double altezza { get; set; }
    }

    [XmlType(Namespace = "http://new.webservice.namespace")]
    public class ImmagineTipo
    {
        public @file file { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class @file
    {
        [XmlAttribute]
        public string href { get; set; }

        public string name { get; set; }

        public string mime_type { get; set; }

        public string description { get; set; }

        public string path { get; set; }

        /// <summary>
        /// The bytes travel as base64 text; a null array leaves the element out.
        /// </summary>
        [XmlElement(DataType = "base64Binary")]
        public byte[] content { get; set; }
    }

    /// <summary>
    /// Has its own XmlRoot, so a table can be written and read on its own through Serialize and
    /// Deserialize.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class tabella
    {
        /// <summary>
        /// Built on first use and then reused for every later call, because building an
        /// XmlSerializer is costly.
        /// </summary>
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(tabella));
                }
                return serializer;
            }
        }

        /// <summary>
        /// riga elements repeat directly under tabella, and each row's cella children repeat the
        /// same way.
        /// </summary>
        [XmlElement("riga")]
        public ObservableCollection<tabellaRiga> riga { get; set; }

        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string tipo { get; set; }

        /// <summary>
        /// Always written as "true" or "false", even when false.
        /// </summary>
        [XmlAttribute]
        public bool mostra_intestazione { get; set; }

        /// <summary>
        /// The presets are kept as text and are not parsed.
        /// </summary>
        [XmlAttribute]
        public string preset_righe { get; set; }

        [XmlAttribute]
        public string preset_contenuti_colonne { get; set; }

        [XmlAttribute]
        public string preset_percentuali_colonne { get; set; }

        public virtual string Serialize()
        {
            using (var memoryStream = new System.IO.MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                // Serializing leaves the position at the end of the stream; without this rewind,
                // ReadToEnd would return an empty string.
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (var streamReader = new System.IO.StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// The root must be a tabella element in the service namespace; any other root or malformed
        /// input makes XmlSerializer throw InvalidOperationException.
        /// </summary>
        public static tabella Deserialize(string xml)
        {
            using (var stringReader = new System.IO.StringReader(xml))
            {
                return (tabella)Serializer.Deserialize(XmlReader.Create(stringReader));
            }
        }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class tabellaRiga
    {
        [XmlElement("cella")]
        public ObservableCollection<tabellaRigaCella> cella { get; set; }

        [XmlAttribute]
        public string extra_stile_riga { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class tabellaRigaCella
    {
        /// <summary>
        /// A cell holds another flusso or spaziale, so tables can nest inside tables.
        /// </summary>
        [XmlElement("flusso", typeof(flusso))]
        [XmlElement("spaziale", typeof(spaziale))]
        public object Item { get; set; }

        [XmlIgnore]
        public flusso flusso { get { return Item as flusso; } }

        [XmlIgnore]
        public spaziale spaziale { get { return Item as spaziale; } }

        /// <summary>
        /// Spans are kept as text, e.g. "2", and are not parsed.
        /// </summary>
        [XmlAttribute]
        public string row_span { get; set; }

        [XmlAttribute]
        public string col_span { get; set; }

        [XmlAttribute]
        public string contenuto { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class spaziale
    {
        [XmlElement("box_ancorato")]
        public ObservableCollection<box_ancorato> box_ancorato { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class box_ancorato
    {
        public box_ancoratoContenuto contenuto { get; set; }

        /// <summary>
        /// Box sizes are text here, unlike the double sizes of immagine_inline.
        /// </summary>
        [XmlAttribute]
        public string larghezza { get; set; }

        [XmlAttribute]
        public string altezza { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class spaziatore
    {
        [XmlAttribute]
        public string tipo { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class box_ancoratoContenuto
    {
        /// <summary>
        /// Holds either a text flow or an image, chosen by the child element's name.
        /// </summary>
        [XmlElement("flusso_testo", typeof(flusso_testo))]
        [XmlElement("immagine", typeof(ImmagineTipo))]
        public object Item { get; set; }

        [XmlIgnore]
        public flusso_testo flusso_testo { get { return Item as flusso_testo; } }

        [XmlIgnore]
        public ImmagineTipo immagine { get { return Item as ImmagineTipo; } }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    [XmlRoot(Namespace = "http://new.webservice.namespace", IsNullable = false)]
    public class map
    {
        /// <summary>
        /// Starts as an empty collection, so a map with no item children gives an empty list.
        /// </summary>
        [XmlElement("item")]
        public ObservableCollection<mapItem> item { get; set; } = new ObservableCollection<mapItem>();
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class mapItem
    {
        [XmlAttribute]
        public string key { get; set; }

        /// <summary>
        /// Each value child adds one string, so one key can hold several values, e.g. an item with
        /// key "k" and values "a" and "b" gives ["a","b"].
        /// </summary>
        [XmlElement("value")]
        public List<string> value { get; set; }
    }
}
