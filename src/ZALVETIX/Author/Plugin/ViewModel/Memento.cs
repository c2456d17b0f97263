using System.Xml;
using ZALRANEX.GenericUndoRedo;

namespace ZALVETIX.Author.Plugin.ViewModel
{
    /// <summary>
    /// A copy of an owner's XML document taken before an edit. Restore puts the copy back and
    /// returns a memento of the document it replaced, for redo.
    /// </summary>
    public class Memento : IMemento<IDocumentOwner>
    {
        private readonly XmlDocument _document;

        public Memento(XmlDocument document)
        {
            _document = document == null ? null : (XmlDocument)document.CloneNode(true);
        }

        public IMemento<IDocumentOwner> Restore(IDocumentOwner target)
        {
            var inverse = new Memento(target.DocumentObject as XmlDocument);
            target.DocumentObject = _document;
            return inverse;
        }
    }
}
