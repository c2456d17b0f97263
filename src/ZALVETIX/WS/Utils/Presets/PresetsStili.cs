/*
 * Lets the presets and style types keep whatever XML they hold. Each derived class adds no
 * members; its XmlType only binds it to its place in the XML, while the shared base captures every
 * attribute and child element it does not map. ToString passes those top-level attributes and
 * elements to Testo, which recurses into nested elements to build one line of text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ZALVETIX.WS.Utils.Presets
{
    /// <summary>
    /// A style, a column percentage preset or a column content range, whatever elements and attributes it holds: kept as
    /// read and written back as is, and shown as text (name=value, nested ones in brackets) by the presets detail panels.
    /// </summary>
    public abstract class presets_contenuto
    {
        /// <summary>
        /// Attributes that no property matches are collected here; Testo treats a null array as
        /// empty.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public XmlAttribute[] AnyAttr { get; set; }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XmlElement[] Any { get; set; }

        public override string ToString()
        {
            return Testo(AnyAttr, Any);
        }

        /// <summary>
        /// The namespace URI that the XML DOM gives to xmlns declarations; Testo drops attributes
        /// in it at every depth.
        /// </summary>
        const string XmlnsNamespace = "http://www.w3.org/2000/xmlns/";

        /// <summary>
        /// Attributes come first as name=value, then elements. A leaf element with no real
        /// attributes and no child elements gives name=text, and any other element gives name[...],
        /// with its own attributes and children rendered the same way. For example, attribute a="1"
        /// plus element b holding c with text 2 gives "a=1 b[c=2]".
        /// </summary>
        static string Testo(IEnumerable<XmlAttribute> attributi, IEnumerable<XmlElement> elementi)
        {
            // Namespace declarations (an imported element keeps its own xmlns) are not content.
            attributi = (attributi ?? new XmlAttribute[0]).Where(a => a.NamespaceURI != XmlnsNamespace);
            return string.Join(" ", attributi.Select(a => a.LocalName + "=" + a.Value).Concat((elementi ?? new XmlElement[0]).Select(e =>
                !e.Attributes.Cast<XmlAttribute>().Any(a => a.NamespaceURI != XmlnsNamespace) && !e.ChildNodes.OfType<XmlElement>().Any() ? e.LocalName + "=" + e.InnerText
                : e.LocalName + "[" + Testo(e.Attributes.Cast<XmlAttribute>(), e.ChildNodes.OfType<XmlElement>()) + "]")));
        }
    }

    /// <summary>
    /// Adds no members; only the XmlType sets how this preset appears in the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_precentuali_colonnePreset : presets_contenuto
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_contenuti_colonnePresetRanges : presets_contenuto
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_tabellaStile : presets_contenuto
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_rigaStile_riga : presets_contenuto
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_cellaStile : presets_contenuto
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_paragrafoStile : presets_contenuto
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_carattereStile : presets_contenuto
    {
    }
}
