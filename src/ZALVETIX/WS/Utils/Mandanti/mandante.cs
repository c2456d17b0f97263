/*
 * XML-serializable types: aggiornaMandantiIN carries a single mandanti member, and mandante is
 * empty, so it serializes as an element without content.
 */
namespace ZALVETIX.WS.Utils.Mandanti
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaMandantiIN
    {
        public aggiornaMandantiINMandanti mandanti { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class mandante
    {
    }
}
