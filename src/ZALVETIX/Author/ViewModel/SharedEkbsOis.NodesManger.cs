/*
 * Edits the XML tree behind Document in place for commands aimed at paragrafo, elemento,
 * box_ancorato and spaziatore nodes: pasting from clipboards, inserting templates taken from
 * Resources, deleting, swapping with a neighbour, and switching a box_ancorato between text and
 * image content. Each handler acts only when its argument is an element with the expected local
 * name and, where checked, the expected parent name; otherwise it changes nothing. The handlers
 * share NSMan for the "ns" prefix in XPath, plus History, ModifiedObjects, CurrentNode,
 * IsRefreshDeferred and PauseTableConverter. Most run the same sequence: record a Memento (only
 * some do), mutate with IsRefreshDeferred raised, add the enclosing riferimento_oi id to
 * ModifiedObjects, raise the Document change, then focus CurrentNode when IsEdit is set.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALVETIX.Author.ViewModel;

namespace ZALVETIX.Author.ViewModel
{
    public partial class SharedEkbsOis
    {
        #region Events

        /// <summary>
        /// Pastes the first paragrafo clipboard entry right after the given paragrafo, but only
        /// when that paragrafo sits directly inside a blocco_testo. The pasted node becomes
        /// CurrentNode.
        /// </summary>
        private void PasteParagrafo(Object node)
        {
            // Raised for the whole method, including the path where the node is rejected, and
            // cleared again at the end.
            PauseTableConverter = true;

            var nodo = node as XmlNode;

            // Only LocalName is compared, so the element matches whatever namespace prefix it
            // carries. An XmlNode whose NodeType is Element is always an XmlElement, so the cast
            // below cannot return null once this test passes.
            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("paragrafo"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    // "parent::node()" selects the same node as ParentNode. The result is used
                    // without a null check, so the paragrafo must have an element parent.
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                    if (tempparent.LocalName.Equals("blocco_testo"))
                    {
                        // The Memento is built from Document before anything in the tree changes.
                        History.Do(new Memento(Document));
                        var Fragment = tempparent.OwnerDocument.CreateDocumentFragment();
                        IsRefreshDeferred = true;
                        // Setting InnerXml parses the clipboard text into the fragment, so it must
                        // be well-formed. The text is read from the Value of the clipboard's First
                        // entry, so the clipboard must hold at least one entry. An "ns:" prefix in
                        // the text only resolves if the text declares that namespace itself.
                        Fragment.InnerXml = ZALVETIX.Author.Plugin.Artifacts.XML.Manager.ParagrafoClipboard.First.Value;
                        IsRefreshDeferred = false;
                        // Inserting a fragment moves all of its children, in order, to a place
                        // after temp and leaves the fragment empty. Example: blocco_testo holds
                        // P1, P2; pasting two paragrafo nodes X, Y after P1 gives P1, X, Y, P2.
                        tempparent.InsertAfter(Fragment, temp);
                        Fragment = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        // After the insert, temp.NextSibling is the first pasted node (X in the
                        // example above). It is null here if that node is not an element.
                        CurrentNode = temp.NextSibling as XmlElement;
                        // Reads the text of the id child under the riferimento_oi ancestor. Both
                        // lookups must succeed, otherwise the chained call fails. The id is added
                        // only if it is non-empty and not already listed, so ModifiedObjects never
                        // holds the same id twice.
                        string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                        if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                        {
                            ModifiedObjects.Add(flagriferimento);
                        }
                        // Raised only after the tree change, the ModifiedObjects update and
                        // resetting IsRefreshDeferred, so listeners see the finished edit.
                        OnPropertyChanged("Document");
                        if (IsEdit)
                        {
                            TreeHelper.GiveFocus(CurrentNode);
                        }
                    }
                }
            }
            // Cleared whether or not a paste took place.
            PauseTableConverter = false;
        }

        /// <summary>
        /// Swaps a paragrafo with the node just before it inside its blocco_testo. No Memento is
        /// recorded and CurrentNode is not reassigned, so focus goes to whatever CurrentNode
        /// already is.
        /// </summary>
        private void MoveUpParagrafo(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("paragrafo"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                    if (tempparent.LocalName.Equals("blocco_testo"))
                    {
                        // PreviousSibling can be any node type, including text, and the swap is
                        // made with whatever node precedes. When temp is already first, nothing
                        // happens and no change is reported.
                        if (temp.PreviousSibling != null)
                        {
                            IsRefreshDeferred = true;
                            // Inserting a node that is already in the tree first removes it from
                            // its old place. Example: children A, B, C with temp = C;
                            // InsertBefore(C, B) yields A, C, B.
                            tempparent.InsertBefore(temp, temp.PreviousSibling);
                            IsRefreshDeferred = false;

                            string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveUpParagrafo: swaps the paragrafo with the node that follows it inside a
        /// blocco_testo. It does nothing when the paragrafo is already last.
        /// </summary>
        private void MoveDownParagrafo(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("paragrafo"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                    if (tempparent.LocalName.Equals("blocco_testo"))
                    {
                        if (temp.NextSibling != null)
                        {
                            IsRefreshDeferred = true;
                            // temp is removed first and then placed after its former next sibling.
                            // Example: A, B, C with temp = A gives B, A, C.
                            tempparent.InsertAfter(temp, temp.NextSibling);
                            IsRefreshDeferred = false;

                            string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new elemento, parsed from Resources.elemento, as the sibling just before the
        /// given elemento, and makes it CurrentNode. The parent name is not checked, and no Memento
        /// is recorded.
        /// </summary>
        private void AddBeforeElemento(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("elemento"))
            {
                var temp = nodo as XmlElement;
                string elemento = Resources.elemento;
                IsRefreshDeferred = true;
                // XPathNavigator.InsertBefore(string) parses the markup and inserts the resulting
                // node as the navigator's preceding sibling, so Resources.elemento must be a
                // well-formed fragment.
                temp.CreateNavigator().InsertBefore(elemento);
                IsRefreshDeferred = false;

                // Right after the insert, the new node is temp's previous sibling. It is null here
                // if the template's root is not an element.
                CurrentNode = temp.PreviousSibling as XmlElement;
                string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                    .InnerText;
                if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                {
                    ModifiedObjects.Add(flagriferimento);
                }
                OnPropertyChanged("Document");
                if (IsEdit)
                {
                    TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }

        /// <summary>
        /// Same as AddBeforeElemento, but the template is inserted right after the given elemento,
        /// so the new node is then temp.NextSibling.
        /// </summary>
        private void AddAfterElemento(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("elemento"))
            {
                var temp = nodo as XmlElement;
                string elemento = Resources.elemento;
                IsRefreshDeferred = true;
                // The markup is parsed and placed as the following sibling of temp.
                temp.CreateNavigator().InsertAfter(elemento);
                IsRefreshDeferred = false;

                CurrentNode = temp.NextSibling as XmlElement;

                string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                    .InnerText;
                if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                {
                    ModifiedObjects.Add(flagriferimento);
                }
                OnPropertyChanged("Document");
                if (IsEdit)
                {
                    TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }

        /// <summary>
        /// Removes an elemento. When it is the only child node of its parent, the whole parent is
        /// removed through DelParagrafo instead, so the parent is never left empty. No Memento is
        /// recorded here, and CurrentNode is left unchanged.
        /// </summary>
        private void DelElemento(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("elemento"))
            {
                var temp = nodo as XmlElement;

                // The id must be read before deletion: once temp is detached it has no
                // riferimento_oi ancestor, and the lookup would fail.
                string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                    .InnerText;
                if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                {
                    ModifiedObjects.Add(flagriferimento);
                }

                // The sibling tests count any node type, so a whitespace or text sibling is enough
                // to take the plain delete path.
                if (temp.PreviousSibling != null || temp.NextSibling != null)
                {
                    temp.CreateNavigator().DeleteSelf();
                }
                else
                {
                    // Passes the parent node, whatever its name, to DelParagrafo.
                    DelParagrafo(temp.ParentNode);
                }

                OnPropertyChanged("Document");
            }
        }

        /// <summary>
        /// Swaps an elemento with the node before it, but only inside a paragrafo.
        /// IsRefreshDeferred is not raised and no Memento is recorded. Focus goes to the existing
        /// CurrentNode.
        /// </summary>
        private void MoveUpElemento(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("elemento"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                    if (tempparent.LocalName.Equals("paragrafo"))
                    {
                        if (temp.PreviousSibling != null)
                        {
                            // Example: elemento nodes E1, E2 with temp = E2; the call removes E2
                            // and reinserts it before E1, giving E2, E1.
                            tempparent.InsertBefore(temp, temp.PreviousSibling);

                            string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps an elemento with the node after it inside a paragrafo. It does nothing when the
        /// elemento is already last.
        /// </summary>
        private void MoveDownElemento(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("elemento"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                    if (tempparent.LocalName.Equals("paragrafo"))
                    {
                        if (temp.NextSibling != null)
                        {
                            // Example: E1, E2 with temp = E1 gives E2, E1.
                            tempparent.InsertAfter(temp, temp.NextSibling);

                            string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an empty box_ancorato before the given one. The new box's shape depends on the
        /// given box's parent: under a componente it becomes a whole new componente sibling, and
        /// under a spaziale it becomes a bare sibling box. With any other parent the template is
        /// still built but nothing is inserted.
        /// </summary>
        private void AddBeforeBoxAncorato(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;
                var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                string boxancorato = Resources.box_ancorato_vuoto;
                // Wrapping the template in an ns:componente element that declares the namespace
                // lets "ns:" prefixes inside the template parse. The wrapper also matches the
                // shape needed in the componente case.
                boxancorato = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + boxancorato + "</ns:componente>";

                IsRefreshDeferred = true;
                // Defaults are filled in through BoxAncoratoSetDefaults, and the returned node is
                // what gets inserted below.
                XmlNode _element = BoxAncoratoSetDefaults(boxancorato);
                IsRefreshDeferred = false;

                XmlNode c = null;
                // This parent check happens only after the template is built, so the template is
                // prepared even when neither branch applies.
                if (tempparent.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    IsRefreshDeferred = true;
                    // The componente wrapper itself is inserted before the componente that holds
                    // temp. This keeps one box per componente.
                    c = tempparent.ParentNode.InsertBefore(_element, tempparent);
                    IsRefreshDeferred = false;

                    if (c != null)
                    {
                        // Focus moves to the box inside the new wrapper, not to the wrapper
                        // itself.
                        CurrentNode = c.SelectSingleNode("descendant::ns:box_ancorato", NSMan) as XmlElement;
                    }
                    string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                        .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                }
                else if (tempparent.LocalName.Equals("spaziale"))
                {
                    History.Do(new Memento(Document));
                    IsRefreshDeferred = true;
                    // Only the inner box_ancorato is taken from the built wrapper and placed
                    // directly before temp among the spaziale children. Inserting it detaches it
                    // from the wrapper.
                    c = tempparent.InsertBefore(_element.SelectSingleNode("ns:box_ancorato", NSMan), temp);
                    IsRefreshDeferred = false;

                    CurrentNode = c as XmlElement;
                    string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                        .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                }
                // Runs even when no branch inserted anything. In that case focus goes to the
                // unchanged CurrentNode.
                if (IsEdit)
                {
                    TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }

        /// <summary>
        /// Mirror of AddBeforeBoxAncorato: the new componente or bare box goes after the given
        /// box's componente, or after the box itself under a spaziale.
        /// </summary>
        private void AddAfterBoxAncorato(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;
                var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                string boxancorato = Resources.box_ancorato_vuoto;
                boxancorato = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + boxancorato + "</ns:componente>";

                IsRefreshDeferred = true;
                XmlNode _element = BoxAncoratoSetDefaults(boxancorato);
                IsRefreshDeferred = false;

                XmlNode c = null;
                if (tempparent.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    IsRefreshDeferred = true;
                    // The new componente is placed right after the one holding temp. CurrentNode
                    // then becomes the box found inside it.
                    c = tempparent.ParentNode.InsertAfter(_element, tempparent);
                    IsRefreshDeferred = false;

                    if (c != null)
                    {
                        CurrentNode = c.SelectSingleNode("descendant::ns:box_ancorato", NSMan) as XmlElement;
                    }
                    string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                        .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                }
                else if (tempparent.LocalName.Equals("spaziale"))
                {
                    History.Do(new Memento(Document));
                    IsRefreshDeferred = true;
                    // The extracted box is placed right after temp. InsertAfter returns it, and it
                    // becomes CurrentNode.
                    c = tempparent.InsertAfter(_element.SelectSingleNode("ns:box_ancorato", NSMan), temp);
                    IsRefreshDeferred = false;

                    CurrentNode = c as XmlElement;

                    string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                        .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                }
                if (IsEdit)
                {
                    TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }

        /// <summary>
        /// Deletes a box_ancorato. Under a componente, the whole componente is removed with it.
        /// Under a spaziale, only the box is removed. CurrentNode is not changed.
        /// </summary>
        private void DelBoxAncorato(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;
                var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;

                // In both branches the id is read before deletion, while the nodes are still
                // attached to their riferimento_oi ancestor.
                if (tempparent.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                        .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    // Removing the componente also removes temp, because temp is its child.
                    tempparent.CreateNavigator().DeleteSelf();
                    OnPropertyChanged("Document");
                }
                else if (tempparent.LocalName.Equals("spaziale"))
                {
                    History.Do(new Memento(Document));
                    string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                        .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    // Only the box goes; its spaziale parent and the other children stay.
                    temp.CreateNavigator().DeleteSelf();
                    OnPropertyChanged("Document");
                }
            }
        }

        /// <summary>
        /// Fills an empty box_ancorato with the text content template.
        /// </summary>
        private void AddBoxAncoratoContenutoTesto(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;

                // Only a box with no child nodes at all, including text, gets content. Calling
                // this on a filled box does nothing.
                if (!temp.HasChildNodes)
                {
                    History.Do(new Memento(Document));
                    // XPathNavigator.AppendChild(string) parses the resource markup and adds it as
                    // the box's last child.
                    temp.CreateNavigator().AppendChild(Resources.box_ancorato_contenuto_testo);

                    string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                }
            }
        }

        /// <summary>
        /// Same as AddBoxAncoratoContenutoTesto but appends the image content template. The two
        /// methods together ensure a box receives content only when it is empty.
        /// </summary>
        private void AddBoxAncoratoContenutoImg(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;

                if (!temp.HasChildNodes)
                {
                    History.Do(new Memento(Document));
                    temp.CreateNavigator().AppendChild(Resources.box_ancorato_contenuto_immagine);

                    string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                }
            }
        }

        /// <summary>
        /// Empties a box_ancorato by removing its first child. After that the box can take new
        /// content through the two methods above.
        /// </summary>
        private void DelBoxAncoratoContenuto(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;

                if (temp.HasChildNodes)
                {
                    History.Do(new Memento(Document));
                    // "child::node()" selects the first child of any type. The cast assumes that
                    // child is an element, because RemoveChild receives the cast result.
                    temp.RemoveChild(temp.SelectSingleNode("child::node()", NSMan) as XmlElement);

                    string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                }
            }
        }

        /// <summary>
        /// Toggles a box's content. When the first child's own first child is named immagine, the
        /// content is replaced by the text template. When it is named flusso_testo, it is replaced
        /// by the image template. Any other name leaves the box unchanged.
        /// </summary>
        private void ChaBoxAncoratoContenuto(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;

                if (temp.HasChildNodes)
                {
                    // boxContent is the wrapper that ReplaceSelf swaps out below. contentElement,
                    // its first child, only decides which template to use.
                    var boxContent = temp.SelectSingleNode("child::node()", NSMan) as XmlElement;
                    var contentElement = boxContent.SelectSingleNode("child::node()", NSMan) as XmlElement;

                    // Example: a box whose content wrapper starts with immagine ends up holding
                    // Resources.box_ancorato_contenuto_testo. A second call on the result switches
                    // it back, provided that template starts with flusso_testo.
                    if (contentElement.LocalName.Equals("immagine"))
                    {
                        History.Do(new Memento(Document));
                        string contenuto = Resources.box_ancorato_contenuto_testo;
                        boxContent.CreateNavigator().ReplaceSelf(contenuto);

                        string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                        if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                        {
                            ModifiedObjects.Add(flagriferimento);
                        }
                        OnPropertyChanged("Document");
                    }
                    else if (contentElement.LocalName.Equals("flusso_testo"))
                    {
                        History.Do(new Memento(Document));
                        string contenuto = Resources.box_ancorato_contenuto_immagine;
                        boxContent.CreateNavigator().ReplaceSelf(contenuto);

                        string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                        if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                        {
                            ModifiedObjects.Add(flagriferimento);
                        }
                        OnPropertyChanged("Document");
                    }
                }
            }
        }

        /// <summary>
        /// One-way form of ChaBoxAncoratoContenuto that acts on CurrentNode: it replaces
        /// flusso_testo content with the image template. A box that already shows immagine is left
        /// as is.
        /// </summary>
        private void ChaBoxAncoratoImg()
        {
            if (CurrentNode != null && CurrentNode.NodeType == XmlNodeType.Element)
            {
                var nodo = CurrentNode;
                if (nodo.LocalName.Equals("box_ancorato") && nodo.HasChildNodes)
                {
                    var boxContent = nodo.SelectSingleNode("child::node()", NSMan) as XmlElement;
                    var contentElement = boxContent.SelectSingleNode("child::node()", NSMan) as XmlElement;

                    if (contentElement.LocalName.Equals("flusso_testo"))
                    {
                        History.Do(new Memento(Document));
                        string contenuto = Resources.box_ancorato_contenuto_immagine;
                        boxContent.CreateNavigator().ReplaceSelf(contenuto);

                        string flagriferimento = nodo.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                        if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                        {
                            ModifiedObjects.Add(flagriferimento);
                        }
                        OnPropertyChanged("Document");
                    }
                }
            }
        }

        /// <summary>
        /// One-way counterpart of ChaBoxAncoratoImg: it replaces immagine content in CurrentNode's
        /// box with the text template, and does nothing for other content.
        /// </summary>
        private void ChaBoxAncoratoTesto()
        {
            if (CurrentNode != null && CurrentNode.NodeType == XmlNodeType.Element)
            {
                var nodo = CurrentNode;
                if (nodo.LocalName.Equals("box_ancorato") && nodo.HasChildNodes)
                {
                    var boxContent = nodo.SelectSingleNode("child::node()", NSMan) as XmlElement;
                    var contentElement = boxContent.SelectSingleNode("child::node()", NSMan) as XmlElement;

                    if (contentElement.LocalName.Equals("immagine"))
                    {
                        History.Do(new Memento(Document));
                        string contenuto = Resources.box_ancorato_contenuto_testo;
                        boxContent.CreateNavigator().ReplaceSelf(contenuto);

                        string flagriferimento = nodo.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                        if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                        {
                            ModifiedObjects.Add(flagriferimento);
                        }
                        OnPropertyChanged("Document");
                    }
                }
            }
        }

        /// <summary>
        /// Pastes the first box_ancorato clipboard entry next to the given box. The inserted shape
        /// follows the same parent rule as AddAfterBoxAncorato: a new componente under a componente
        /// parent, or a bare box under a spaziale parent.
        /// </summary>
        private void PasteBoxAncorato(Object node)
        {
            // Raised for the whole paste and cleared at the end, whichever branch runs.
            PauseTableConverter = true;

            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;

                    if (tempparent.LocalName.Equals("componente"))
                    {
                        // The grandparent is the container that will receive the new componente as
                        // a sibling of tempparent.
                        var tempparentparent = tempparent.SelectSingleNode("parent::node()", NSMan) as XmlElement;

                        History.Do(new Memento(Document));
                        // The clipboard text is wrapped in a componente that declares the "ns"
                        // namespace. The box prefixes then parse, and the pasted unit has the same
                        // shape as its neighbours.
                        string boxancorato = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + Plugin.Artifacts.XML.Manager.BoxAncoratoClipboard.First.Value + "</ns:componente>";
                        var Fragment = tempparent.OwnerDocument.CreateDocumentFragment();
                        IsRefreshDeferred = true;
                        Fragment.InnerXml = boxancorato;
                        IsRefreshDeferred = false;
                        // The fragment's only child, the new componente, is moved in right after
                        // tempparent.
                        tempparentparent.InsertAfter(Fragment, tempparent);
                        Fragment = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        // After the insert, tempparent.NextSibling is the pasted componente.
                        // CurrentNode becomes the first box_ancorato beneath it.
                        if (tempparent.NextSibling != null)
                        {
                            CurrentNode = tempparent.NextSibling.SelectSingleNode("descendant::ns:box_ancorato", NSMan) as XmlElement;
                        }
                        string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                        if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                        {
                            ModifiedObjects.Add(flagriferimento);
                        }
                        OnPropertyChanged("Document");
                        if (IsEdit)
                        {
                            TreeHelper.GiveFocus(CurrentNode);
                        }
                    }
                    else if (tempparent.LocalName.Equals("spaziale"))
                    {
                        History.Do(new Memento(Document));
                        var Fragment = tempparent.OwnerDocument.CreateDocumentFragment();
                        IsRefreshDeferred = true;
                        // No wrapper here: the clipboard text itself must parse, so any "ns:"
                        // prefix in it needs its own declaration.
                        Fragment.InnerXml = Plugin.Artifacts.XML.Manager.BoxAncoratoClipboard.First.Value;
                        IsRefreshDeferred = false;
                        tempparent.InsertAfter(Fragment, temp);
                        Fragment = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        // The first pasted node now follows temp directly and becomes CurrentNode.
                        CurrentNode = temp.NextSibling as XmlElement;
                        string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                        if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                        {
                            ModifiedObjects.Add(flagriferimento);
                        }
                        OnPropertyChanged("Document");
                        if (IsEdit)
                        {
                            TreeHelper.GiveFocus(CurrentNode);
                        }
                    }
                }
            }
            PauseTableConverter = false;
        }

        /// <summary>
        /// Moves a box up. Under a componente, the whole componente swaps with the node before it.
        /// Under a spaziale, the box swaps with its previous sibling. No Memento is recorded, and
        /// focus goes to the existing CurrentNode.
        /// </summary>
        private void MoveUpBoxAncorato(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;

                    // A box inside a componente is moved by moving its wrapper, so the
                    // one-box-per-componente shape is kept.
                    if (tempparent.LocalName.Equals("componente"))
                    {
                        if (tempparent.PreviousSibling != null)
                        {
                            IsRefreshDeferred = true;
                            // Example: containers C1, C2 with tempparent = C2 become C2, C1.
                            tempparent.ParentNode.InsertBefore(tempparent, tempparent.PreviousSibling);
                            IsRefreshDeferred = false;

                            string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                    else if (tempparent.LocalName.Equals("spaziale"))
                    {
                        if (temp.PreviousSibling != null)
                        {
                            IsRefreshDeferred = true;
                            // Same sibling swap as MoveUpParagrafo, applied among the spaziale
                            // children.
                            tempparent.InsertBefore(temp, temp.PreviousSibling);
                            IsRefreshDeferred = false;

                            string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveUpBoxAncorato. It moves the componente, or the bare box under a spaziale,
        /// one place later, and does nothing when there is no next sibling.
        /// </summary>
        private void MoveDownBoxAncorato(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("box_ancorato"))
            {
                var temp = nodo as XmlElement;

                if (temp != null)
                {
                    var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;

                    if (tempparent.LocalName.Equals("componente"))
                    {
                        if (tempparent.NextSibling != null)
                        {
                            IsRefreshDeferred = true;
                            // Example: C1, C2 with tempparent = C1 become C2, C1.
                            tempparent.ParentNode.InsertAfter(tempparent, tempparent.NextSibling);
                            IsRefreshDeferred = false;

                            string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                    else if (tempparent.LocalName.Equals("spaziale"))
                    {
                        if (temp.NextSibling != null)
                        {
                            IsRefreshDeferred = true;
                            tempparent.InsertAfter(temp, temp.NextSibling);
                            IsRefreshDeferred = false;

                            string flagriferimento = temp.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                            .InnerText;
                            if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                            {
                                ModifiedObjects.Add(flagriferimento);
                            }
                            OnPropertyChanged("Document");
                            if (IsEdit)
                            {
                                TreeHelper.GiveFocus(CurrentNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new componente holding a spaziatore before the componente that wraps the given
        /// spaziatore. With any other parent the method does nothing.
        /// </summary>
        private void AddBeforeSpaziatore(Object node)
        {
            var nodo = node as XmlNode;

            if (nodo != null && nodo.NodeType == XmlNodeType.Element && nodo.LocalName.Equals("spaziatore"))
            {
                var temp = nodo as XmlElement;
                var tempparent = temp.SelectSingleNode("parent::node()", NSMan) as XmlElement;

                if (tempparent.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    string spaziatore = Resources.spaziatore;
                    // The wrapper declares the namespace so the "ns:" prefix parses, and gives the
                    // new spaziatore the same componente shape as its neighbour.
                    spaziatore = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + spaziatore + "</ns:componente>";

                    IsRefreshDeferred = true;
                    // The parsed markup becomes the sibling just before tempparent.
                    tempparent.CreateNavigator().InsertBefore(spaziatore);
                    IsRefreshDeferred = false;

                    // Right after the insert, tempparent.PreviousSibling is the new wrapper.
                    // CurrentNode becomes the spaziatore found beneath it.
                    var tempelem = tempparent.PreviousSibling as XmlElement;

                    if (tempelem != null)
                    {
                        CurrentNode = tempelem.SelectSingleNode("descendant::ns:spaziatore", NSMan) as XmlElement;
                    }

                    string flagriferimento = tempparent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan)
                        .InnerText;
                    if (!String.IsNullOrEmpty(flagriferimento) && !ModifiedObjects.Contains(flagriferimento))
                    {
                        ModifiedObjects.Add(flagriferimento);
                    }
                    OnPropertyChanged("Document");
                    if (IsEdit)
                    {
                        TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }
        #endregion Events
    }
}
