/*
 * Checks undo and redo with a Memento of an XmlDocument held by an owner: the memento is recorded
 * before the first child's text changes from A to B, so undo must bring back A in the owner's
 * document, redo must bring back B, and no redo may remain after that.
 */
using System.Xml;
using Xunit;
using ZALRANEX.GenericUndoRedo;
using ZALVETIX.Author.Plugin.ViewModel;

namespace ZALVETIX.Tests.Author
{
    public class MementoTests
    {
        class Owner : IDocumentOwner
        {
            public object DocumentObject { get; set; }
        }

        [Fact]
        public void UndoRestoresTheDocumentBeforeTheEditAndRedoReappliesIt()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<ns:riferimento_oi xmlns:ns='http://new.webservice.namespace'><ns:id>A</ns:id></ns:riferimento_oi>");
            var owner = new Owner { DocumentObject = doc };
            var history = new UndoRedoHistory<IDocumentOwner>(owner, 15);

            history.Do(new Memento(doc));
            doc.DocumentElement.FirstChild.InnerText = "B";

            history.Undo();
            Assert.Equal("A", ((XmlDocument)owner.DocumentObject).DocumentElement.FirstChild.InnerText);
            history.Redo();
            Assert.Equal("B", ((XmlDocument)owner.DocumentObject).DocumentElement.FirstChild.InnerText);
            Assert.False(history.CanRedo);
        }
    }
}
