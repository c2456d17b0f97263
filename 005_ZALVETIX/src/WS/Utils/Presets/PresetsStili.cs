namespace ZALVETIX.WS.Utils.Presets
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_precentuali_colonnePreset
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class presets_contenuti_colonnePresetRanges
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_tabellaStile
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_rigaStile_riga
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_cellaStile
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_paragrafoStile
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elenco_stili_carattereStile
    {
    }
}
