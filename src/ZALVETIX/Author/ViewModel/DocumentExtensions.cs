/*
 * Converts a document between the XmlDocument and XDocument models in either direction, streaming
 * the source through a reader that the target then loads from.
 */
using System.Xml;
using System.Xml.Linq;

namespace ZALVETIX.Author.ViewModel
{
    public static class DocumentExtensions
    {
        public static XmlDocument ToXmlDocument(this XDocument xDocument)
        {
            var xmlDocument = new XmlDocument();
            using (var xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }
            return xmlDocument;
        }

        public static XDocument ToXDocument(this XmlDocument xmlDocument)
        {
            using (var nodeReader = new XmlNodeReader(xmlDocument))
            {
                // Positions the reader on the root element, so nodes before it are not read.
                nodeReader.MoveToContent();
                return XDocument.Load(nodeReader);
            }
        }
    }
}
