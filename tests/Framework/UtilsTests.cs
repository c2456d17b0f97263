/*
 * Tests the XML helpers in ZALRANEX.Utils: that an object serialized to a string deserializes back
 * to the same values, that XML of another root gives no typed object, and that NodeFromString and
 * GetXPath behave as described on their test.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Xunit;
using ZALRANEX;

namespace ZALVETIX.Tests.Framework
{
    public class UtilsTests
    {
        [XmlRoot("item", Namespace = "http://new.webservice.namespace")]
        public class Item
        {
            [XmlElement("codice")] public string Codice;
            [XmlAttribute("id")] public int Id;
        }

        [Fact]
        public void ObjectToStringAndBackKeepsValues()
        {
            var xml = Utils.xmlObjectToString(typeof(Item), new Item { Codice = "E1", Id = 7 });
            // The namespace passed here is the one on Item's XmlRoot, the same namespace the
            // serialized string carries.
            var back = Utils.DeserializeObject(xml, typeof(Item), "http://new.webservice.namespace") as Item;
            Assert.NotNull(back);
            Assert.Equal("E1", back.Codice);
            Assert.Equal(7, back.Id);
        }

        [Fact]
        public void DeserializeOfForeignXmlGivesNoTypedObject()
        {
            // "<other/>" matches neither Item's root name nor its namespace, so the result is not
            // an Item; the test accepts either null or an object of another type.
            Assert.IsNotType<Item>(Utils.DeserializeObject("<other/>", typeof(Item)));
        }

        [Fact]
        public void NodeFromStringImportsAndGetXPathCountsSameNamedSiblings()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<a><b/><c/></a>");
            // The node is built in doc's own document, so it can be appended there without an
            // import.
            var b = Utils.NodeFromString("<b x='1'/>", doc);
            Assert.Same(doc, b.OwnerDocument);
            doc.DocumentElement.AppendChild(b);
            // GetXPath counts only siblings with the same name, so the appended b is b[2] even
            // though c stands between the two b elements.
            Assert.Equal("/a[1]/b[2]", b.GetXPath());
            Assert.Equal("/a[1]/b[2]/@x", b.Attributes["x"].GetXPath());
        }
    }
}
