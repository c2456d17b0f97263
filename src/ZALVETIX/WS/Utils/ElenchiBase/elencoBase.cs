/*
 * Declares two empty XML-serializable types; with no members, each serializes as an element
 * without content.
 */
namespace ZALVETIX.WS.Utils.ElenchiBase
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class aggiornaElenchiBaseIN
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://new.webservice.namespace")]
    public class elencoBase
    {
    }
}
