/*
 * Edits the shared XML document by rebuilding, inserting, deleting, moving, copying and pasting
 * elements inside riferimento_oi entries. Each handler checks the element kind it was given (or
 * reads CurrentNode) and finds the target through XPath with the ns prefix bound by NSMan. Most
 * mutating handlers first push a Memento of Document onto History. They then splice in markup
 * taken from Plugin resources or the clipboards, with IsRefreshDeferred raised only around the
 * splice. Afterwards they record the enclosing riferimento_oi id in ModifiedObjects, move
 * CurrentNode to the new element, raise "Document" changed, and in edit mode give that element
 * focus through TreeHelper.
 */
namespace ZALVETIX.Author.ViewModel
{
    using ZALRANEX;
    using ZALVETIX.Author.Plugin.Artifacts.XML;
    using ZALVETIX.Author.Plugin.ViewModel;
    using ZALVETIX.Author.ViewModel.ViewModelHelper;
    using ZALVETIX.Services.Client;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Xml;
    using System.Xml.Xsl;

    /// <summary>
    /// Shared by EKB and OI
    /// </summary>
    public partial class SharedEkbsOis : XmlMementoBase
    {
        #region Helpers

        /// <summary>
        /// Gathers the id text of every riferimento_oi in document order and sends the array to the
        /// selector through the Mediator. The array has one slot per riferimento_oi node, so
        /// positions match document order. A slot stays null when its lookup fails: with three
        /// references where the second has no id text, the result is [id1, null, id3].
        /// </summary>
        private void UpdateAllOIsInSelector()
        {
            // Riferimenti nodes
            XmlNodeList ocList = Document.SelectNodes("//ns:riferimento_oi", NSMan);

            // No nodes, no problem
            if (ocList.Count == 0) { return; }

            // Sized to the node count up front so a failed id lookup leaves a null slot instead of
            // shifting later ids to lower indexes.
            object[] arr = new object[ocList.Count];
            for (int i = 0; i < ocList.Count; i++)
            {
                XmlElement el = ocList[i] as XmlElement;
                if (el != null)
                {
                    try
                    {
                        // An id element with no text has no text() node, so SelectSingleNode
                        // yields null and reading Value throws; the catch below logs that and
                        // moves on to the next reference.
                        arr[i] = el.SelectSingleNode("child::ns:id/text()", NSMan).Value;
                    }
                    catch (Exception ex)
                    {
                        l.error(ex, String.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                    }
                }
            }

            try
            {
                // Wrapped on its own so a failure while notifying colleagues is logged instead of
                // escaping to the caller.
                Mediator.NotifyColleagues<object>("ZALVETIX.Author.Communication.Selector.UpdateOIs", arr);
            }
            catch (Exception ex)
            {
                l.error(ex, String.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        /// <summary>
        /// Invoked by children
        /// </summary>
        protected void OnLoad()
        {
            // Load EKB infos
            if (IsEKB)
            {
                // EKB is tested first, so a document flagged as both EKB and OI sends only the EKB
                // load request; with neither flag set, no request is sent.
                Mediator.NotifyColleagues<string>("ZALVETIX.Author.ViewModel.EKB.Load", Codice);
                return;
            }

            // Load OI infos
            if (IsOI)
            {
                Mediator.NotifyColleagues<string>("ZALVETIX.Author.ViewModel.OI.Load", Codice);
                return;
            }
        }

        #endregion

        #region Gestione XML

        /// <summary>
        /// Turns a natura_OI into the spatial kind. It accepts the natura_OI itself or a
        /// riferimento_oi, whose first natura_OI at or below it is then used. The replacement
        /// markup passes through BoxAncoratoSetDefaults, so any box_ancorato in it gets the default
        /// percentage sizes. CurrentNode is not changed here.
        /// </summary>
        private void ChangeSpaziale(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement el_naturaoi = null;
                if (xnode.LocalName.Equals("natura_OI"))
                {
                    el_naturaoi = node as System.Xml.XmlElement;
                }
                else if (xnode.LocalName.Equals("riferimento_oi"))
                {
                    el_naturaoi = xnode.SelectSingleNode("descendant-or-self::ns:natura_OI", NSMan) as System.Xml.XmlElement;
                }

                if (el_naturaoi != null)
                {
                    // The snapshot is taken before any change so that undoing returns the document
                    // as it was before the swap.
                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.natura_oi_spaziale;
                    IsRefreshDeferred = true;
                    // The node is built from the resource before the old element is detached;
                    // ReplaceChild then keeps a live reference to the inserted node for the id
                    // lookup below.
                    System.Xml.XmlNode newNode = BoxAncoratoSetDefaults(xml);
                    // ReplaceChild poiche' la Node potrebbe essere cambiato il figlio
                    el_naturaoi.ParentNode.ReplaceChild(newNode, el_naturaoi);
                    IsRefreshDeferred = false;

                    // The ancestor axis is enough because the new node sits below the
                    // riferimento_oi; the id is the text of that reference's id child.
                    string id = newNode.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    // Each id enters ModifiedObjects once, and an empty id is never added, so
                    // repeated edits to the same reference keep a single entry.
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");
                }
            }
        }
        /// <summary>
        /// Turns a natura_OI into the flow kind, resolving the target the same way as
        /// ChangeSpaziale. The resource text is spliced in unchanged through the navigator, with no
        /// default sizing. CurrentNode then moves to the element that held the old natura_OI.
        /// </summary>
        private void ChangeFlusso(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement el_naturaoi = null;
                if (xnode.LocalName.Equals("natura_OI"))
                {
                    el_naturaoi = node as System.Xml.XmlElement;
                }
                else if (xnode.LocalName.Equals("riferimento_oi"))
                {
                    el_naturaoi = xnode.SelectSingleNode("descendant-or-self::ns:natura_OI", NSMan) as System.Xml.XmlElement;
                }

                if (el_naturaoi != null)
                {
                    // The parent is captured before the splice, because ReplaceSelf returns
                    // nothing and the old element is detached afterwards; the parent is the only
                    // handle left on the edited spot.
                    System.Xml.XmlNode parent = el_naturaoi.ParentNode;
                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.natura_oi_flusso;
                    IsRefreshDeferred = true;
                    el_naturaoi.CreateNavigator().ReplaceSelf(xml);
                    IsRefreshDeferred = false;
                    CurrentNode = parent as XmlElement;
                    // The ancestor-or-self axis is used because the parent may itself be the
                    // riferimento_oi, when natura_OI is its direct child.
                    string id = parent.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");
                }
            }
        }
        /// <summary>
        /// Same steps as ChangeFlusso, only with the map resource: the parent is captured, the
        /// natura_OI is replaced through the navigator, and that parent becomes CurrentNode.
        /// </summary>
        private void ChangeMap(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement el_naturaoi = null;
                if (xnode.LocalName.Equals("natura_OI"))
                {
                    el_naturaoi = node as System.Xml.XmlElement;
                }
                else if (xnode.LocalName.Equals("riferimento_oi"))
                {
                    el_naturaoi = xnode.SelectSingleNode("descendant-or-self::ns:natura_OI", NSMan) as System.Xml.XmlElement;
                }

                if (el_naturaoi != null)
                {
                    System.Xml.XmlNode parent = el_naturaoi.ParentNode;
                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.natura_oi_map;
                    IsRefreshDeferred = true;
                    el_naturaoi.CreateNavigator().ReplaceSelf(xml);
                    IsRefreshDeferred = false;
                    CurrentNode = parent as XmlElement;
                    string id = parent.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");
                }
            }
        }
        /// <summary>
        /// Unlike the other natura_OI handlers, this one accepts only a natura_OI node itself;
        /// passing a riferimento_oi does nothing.
        /// </summary>
        private void ChangeAtipico(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("natura_OI"))
            {

                System.Xml.XmlElement el_naturaoi = node as System.Xml.XmlElement;

                if (el_naturaoi != null)
                {
                    System.Xml.XmlNode parent = el_naturaoi.ParentNode;
                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.natura_oi_atipico;
                    IsRefreshDeferred = true;
                    // The atypical resource text replaces the element as-is, and the parent
                    // captured above stays valid for the id lookup and for CurrentNode.
                    el_naturaoi.CreateNavigator().ReplaceSelf(xml);
                    IsRefreshDeferred = false;
                    CurrentNode = parent as XmlElement;
                    string id = parent.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");
                }
            }
        }

        /// <summary>
        /// Works from CurrentNode rather than a passed node. It takes the nearest componente at or
        /// above it, or failing that the first componente below it. When that componente's parent
        /// is a flusso, the whole flusso is replaced by the spatial image resource with default box
        /// sizes. For example, with CurrentNode on a blocco_testo inside componente inside flusso,
        /// the flusso is swapped; a componente under any other parent leaves the document
        /// untouched.
        /// </summary>
        private void ChangeImmagine()
        {
            if (CurrentNode != null && CurrentNode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement currEl = CurrentNode;
                System.Xml.XmlElement componente = null;

                // On the reverse ancestor axis, [1] selects the closest matching ancestor, so
                // nested componente elements resolve to the innermost one.
                if (currEl.SelectSingleNode("ancestor-or-self::ns:componente[1]", NSMan) != null)
                {
                    componente = currEl.SelectSingleNode("ancestor-or-self::ns:componente[1]", NSMan) as System.Xml.XmlElement;
                }
                else if (currEl.SelectSingleNode("descendant-or-self::ns:componente[1]", NSMan) != null)
                {
                    componente = currEl.SelectSingleNode("descendant-or-self::ns:componente[1]", NSMan) as System.Xml.XmlElement;
                }

                if (componente != null)
                {
                    System.Xml.XmlElement parent = componente.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                    // Only a componente sitting directly in a flusso qualifies; the flusso
                    // element, not the componente, is what gets replaced.
                    if (parent.LocalName.Equals("flusso"))
                    {
                        History.Do(new Memento(Document));
                        string xml = Plugin.Artifacts.XML.Resources.spaziale_immagine;
                        IsRefreshDeferred = true;
                        System.Xml.XmlNode newNode = BoxAncoratoSetDefaults(xml);
                        // ReplaceChild poiche' la Node potrebbe essere cambiato il figlio
                        parent.ParentNode.ReplaceChild(newNode, parent);
                        IsRefreshDeferred = false;

                        // The new node sits where the flusso was, so its riferimento_oi ancestor
                        // is the same one the flusso belonged to.
                        string id = newNode.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                        OnPropertyChanged("Document");
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the componente that holds the given node with a new componente wrapping an
        /// empty text block. Because ReplaceSelf returns nothing, the node just before the old
        /// componente is remembered first. The new element is then found again as that node's next
        /// sibling, or as the flow's first child when the old componente came first. For children
        /// [A, C, B] with C replaced, prev is A and the new componente is A.NextSibling.
        /// </summary>
        private void ChangeBloccoTesto(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement componente = (xnode as System.Xml.XmlElement).SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                // Nothing happens unless the node's direct parent is a componente.
                if (componente.LocalName.Equals("componente"))
                {
                    System.Xml.XmlElement flusso = componente.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                    System.Xml.XmlNode prev = null;
                    // The scan walks all child nodes, not just elements, so prev can be a
                    // whitespace or text node; its NextSibling still lands on the inserted
                    // componente.
                    foreach (System.Xml.XmlNode xx in flusso.ChildNodes)
                    {
                        if (xx.Equals(componente)) { break; }
                        prev = xx;
                    }

                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.blocco_testo;
                    // The wrapper declares the ns prefix inline so any ns-prefixed markup in the
                    // resource parses on its own, and the wrapper takes the old componente's place
                    // one for one.
                    xml = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + xml + "</ns:componente>";
                    IsRefreshDeferred = true;
                    componente.CreateNavigator().ReplaceSelf(xml);
                    IsRefreshDeferred = false;

                    if (prev != null)
                    {
                        CurrentNode = prev.NextSibling.SelectSingleNode("descendant::ns:blocco_testo", NSMan) as System.Xml.XmlElement;
                    }
                    else
                    {
                        CurrentNode = flusso.FirstChild.SelectSingleNode("descendant::ns:blocco_testo", NSMan) as System.Xml.XmlElement;
                    }

                    string id = flusso.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");

                    // Focus is moved only in edit mode; otherwise CurrentNode is updated without
                    // focusing it in the tree.
                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }
        /// <summary>
        /// Replaces the componente holding the given node with a new componente wrapping an empty
        /// anchored box. The markup is built through BoxAncoratoSetDefaults, so the box starts at
        /// the default percentage size. It is inserted with ReplaceChild, so the new node is known
        /// directly without a sibling scan.
        /// </summary>
        private void ChangeBoxAncorato(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement componente = (xnode as System.Xml.XmlElement).SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                if (componente.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.box_ancorato_vuoto;
                    xml = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + xml + "</ns:componente>";
                    IsRefreshDeferred = true;
                    System.Xml.XmlNode newNode = BoxAncoratoSetDefaults(xml);
                    // ReplaceChild poiche' la Node potrebbe essere cambiato il figlio
                    componente = componente.ParentNode.ReplaceChild(newNode, componente) as System.Xml.XmlElement;
                    IsRefreshDeferred = false;

                    if (newNode != null)
                    {
                        // The anchored box inside the new componente becomes current, so focus
                        // lands on the box rather than its wrapper.
                        CurrentNode = newNode.SelectSingleNode("descendant::ns:box_ancorato", NSMan) as System.Xml.XmlElement;
                    }
                    string id = newNode.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");

                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }

        /// <summary>
        /// Builds a node from the markup string against Document and, when it can reach a
        /// box_ancorato, overwrites larghezza and altezza with BADefaultPercentage. Attributes
        /// absent from the markup are not created, only existing ones are set. If
        /// BADefaultPercentage were 50, both attributes would read "50".
        /// </summary>
        private System.Xml.XmlNode BoxAncoratoSetDefaults(string xml)
        {
            System.Xml.XmlNode xnode = ZALRANEX.Utils.NodeFromString(xml, Document);

            System.Xml.XmlNode target = xnode.SelectSingleNode("//ns:box_ancorato", NSMan);
            // Percentual default size for box_ancorato
            if (target != null)
            {
                if (target.Attributes["larghezza"] != null)
                {
                    // String.Format with "{0}" writes the value's plain string form, with no unit
                    // or percent sign added.
                    target.Attributes["larghezza"].Value = String.Format("{0}", BADefaultPercentage);
                }
                if (target.Attributes["altezza"] != null)
                {
                    target.Attributes["altezza"].Value = String.Format("{0}", BADefaultPercentage);
                }
            }

            return xnode;
        }

        /// <summary>
        /// Replaces the componente holding the given node with a new componente wrapping a table,
        /// then finds the table again through the remembered previous sibling, as in
        /// ChangeBloccoTesto.
        /// </summary>
        private void ChangeTabella(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement componente = (xnode as System.Xml.XmlElement).SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                if (componente.LocalName.Equals("componente"))
                {
                    System.Xml.XmlElement flusso = componente.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                    System.Xml.XmlNode prev = null;
                    foreach (System.Xml.XmlNode xx in flusso.ChildNodes)
                    {
                        if (xx.Equals(componente)) { break; }
                        prev = xx;
                    }

                    History.Do(new Memento(Document));
                    // A fresh GUID is created on each call, so each inserted table gets its own
                    // referer value.
                    string referer = Guid.NewGuid().ToString();
                    // The resource is a format string whose {0} receives the GUID; any other
                    // literal brace in it would have to be doubled for String.Format to accept it.
                    string xml = String.Format(Plugin.Artifacts.XML.Resources.tabella, referer);
                    xml = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + xml + "</ns:componente>";
                    IsRefreshDeferred = true;
                    componente.CreateNavigator().ReplaceSelf(xml);
                    IsRefreshDeferred = false;

                    if (prev != null)
                    {
                        CurrentNode = prev.NextSibling.SelectSingleNode("descendant::ns:tabella", NSMan) as System.Xml.XmlElement;
                    }
                    else
                    {
                        CurrentNode = flusso.FirstChild.SelectSingleNode("descendant::ns:tabella", NSMan) as System.Xml.XmlElement;
                    }

                    string id = flusso.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");

                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }
        /// <summary>
        /// Same steps as ChangeBloccoTesto with the spacer resource: the componente holding the
        /// node is replaced and the spaziatore inside the new one becomes current.
        /// </summary>
        private void ChangeSpaziatore(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                System.Xml.XmlElement componente = (xnode as System.Xml.XmlElement).SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                if (componente.LocalName.Equals("componente"))
                {
                    System.Xml.XmlElement flusso = componente.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                    System.Xml.XmlNode prev = null;
                    foreach (System.Xml.XmlNode xx in flusso.ChildNodes)
                    {
                        if (xx.Equals(componente)) { break; }
                        prev = xx;
                    }

                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.spaziatore;
                    xml = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + xml + "</ns:componente>";
                    IsRefreshDeferred = true;
                    componente.CreateNavigator().ReplaceSelf(xml);
                    IsRefreshDeferred = false;

                    if (prev != null)
                    {
                        CurrentNode = prev.NextSibling.SelectSingleNode("descendant::ns:spaziatore", NSMan) as System.Xml.XmlElement;
                    }
                    else
                    {
                        CurrentNode = flusso.FirstChild.SelectSingleNode("descendant::ns:spaziatore", NSMan) as System.Xml.XmlElement;
                    }

                    // The ancestor axis from the flusso finds the reference only when the flusso
                    // lies strictly below a riferimento_oi.
                    string id = flusso.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");

                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }

        /// <summary>
        /// Accepts only a blocco_testo node. It inserts a new componente wrapping an empty text
        /// block as the sibling just before the block's own componente, then selects the new text
        /// block.
        /// </summary>
        private void AddBeforeBloccoTesto(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("blocco_testo"))
            {
                System.Xml.XmlElement componente = (xnode as System.Xml.XmlElement).SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                if (componente.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.blocco_testo;
                    xml = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + xml + "</ns:componente>";
                    IsRefreshDeferred = true;
                    // The navigator inserts the markup as a sibling, so after this call the new
                    // componente is the existing componente's previous sibling.
                    componente.CreateNavigator().InsertBefore(xml);
                    IsRefreshDeferred = false;

                    System.Xml.XmlElement prev = componente.PreviousSibling as System.Xml.XmlElement;
                    if (prev != null)
                    {
                        CurrentNode = prev.SelectSingleNode("descendant::ns:blocco_testo", NSMan) as System.Xml.XmlElement;
                    }

                    string id = componente.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");

                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }
        /// <summary>
        /// Mirror of AddBeforeBloccoTesto: the new componente with an empty text block goes right
        /// after the block's componente and its text block becomes current.
        /// </summary>
        private void AddAfterBloccoTesto(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("blocco_testo"))
            {
                System.Xml.XmlElement componente = (xnode as System.Xml.XmlElement).SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                if (componente.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    string xml = Plugin.Artifacts.XML.Resources.blocco_testo;
                    xml = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + xml + "</ns:componente>";
                    IsRefreshDeferred = true;
                    componente.CreateNavigator().InsertAfter(xml);
                    IsRefreshDeferred = false;

                    System.Xml.XmlElement next = componente.NextSibling as System.Xml.XmlElement;
                    if (next != null)
                    {
                        CurrentNode = next.SelectSingleNode("descendant::ns:blocco_testo", NSMan) as System.Xml.XmlElement;
                    }

                    string id = componente.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    OnPropertyChanged("Document");

                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }
        /// <summary>
        /// Removes the whole componente that holds the given text block, not only the block;
        /// CurrentNode is left as it was.
        /// </summary>
        private void DelBloccoTesto(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("blocco_testo"))
            {
                System.Xml.XmlElement componente = (xnode as System.Xml.XmlElement).SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                if (componente.LocalName.Equals("componente"))
                {
                    History.Do(new Memento(Document));
                    // The id is read before deleting because, once DeleteSelf detaches the
                    // componente, it has no riferimento_oi ancestor to read from.
                    string id = componente.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                    componente.CreateNavigator().DeleteSelf();
                    OnPropertyChanged("Document");
                }
            }
        }
        /// <summary>
        /// Pastes the first entry of the text-block clipboard as a new componente right after the
        /// componente holding the given block. PauseTableConverter is held true from the start of
        /// the call to its end, whether or not a paste happens.
        /// </summary>
        private void PasteBloccoTesto(object node)
        {
            PauseTableConverter = true;
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("blocco_testo"))
            {
                System.Xml.XmlElement currEl = xnode as System.Xml.XmlElement;
                if (currEl != null)
                {
                    System.Xml.XmlElement componente = currEl.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;

                    if (componente.LocalName.Equals("componente"))
                    {
                        System.Xml.XmlElement parent = componente.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;
                        History.Do(new Memento(Document));
                        // The clipboard entry is wrapped in the same namespace-declaring
                        // componente used for new blocks, so the pasted block gets its own
                        // container.
                        string xml = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + Plugin.Artifacts.XML.Manager.BloccoTestoClipboard.First.Value + "</ns:componente>";
                        System.Xml.XmlDocumentFragment doc = parent.OwnerDocument.CreateDocumentFragment();
                        IsRefreshDeferred = true;
                        // Parsing through a fragment owned by the same document gives nodes that
                        // can be inserted directly into the tree.
                        doc.InnerXml = xml;
                        IsRefreshDeferred = false;
                        // Inserting a fragment moves its children into the tree, so the pasted
                        // componente becomes the original componente's next sibling.
                        parent.InsertAfter(doc, componente);
                        doc = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        if (componente.NextSibling != null)
                        {
                            CurrentNode = componente.NextSibling.SelectSingleNode("descendant::ns:blocco_testo", NSMan) as System.Xml.XmlElement;
                        }

                        string id = componente.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                        OnPropertyChanged("Document");

                        if (IsEdit)
                            TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
            PauseTableConverter = false;
        }
        /// <summary>
        /// Swaps the componente holding the given block with whatever node precedes it; no History
        /// snapshot is taken. For children [A, B, C], moving C gives [A, C, B]; a componente with
        /// no previous sibling stays put.
        /// </summary>
        private void MoveUpBloccoTesto(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("blocco_testo"))
            {
                System.Xml.XmlElement currEl = xnode as System.Xml.XmlElement;
                if (currEl != null)
                {
                    System.Xml.XmlElement componente = currEl.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;

                    if (componente.LocalName.Equals("componente") &&
                        componente.PreviousSibling != null)
                    {
                        IsRefreshDeferred = true;
                        // InsertBefore with a node already in the tree removes it from its old
                        // spot first, so this is a move rather than a copy.
                        componente.ParentNode.InsertBefore(componente, componente.PreviousSibling);
                        IsRefreshDeferred = false;

                        string id = componente.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                        OnPropertyChanged("Document");

                        // CurrentNode is not changed by the move, so focus goes back to whatever
                        // was current before.
                        if (IsEdit)
                            TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the componente holding the given block with the node after it, again with no
        /// snapshot. For [A, B, C], moving A gives [B, A, C]; a last componente is left alone.
        /// </summary>
        private void MoveDownBloccoTesto(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("blocco_testo"))
            {
                System.Xml.XmlElement currEl = xnode as System.Xml.XmlElement;
                if (currEl != null)
                {
                    System.Xml.XmlElement componente = currEl.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;

                    if (componente.LocalName.Equals("componente") &&
                        componente.NextSibling != null)
                    {
                        IsRefreshDeferred = true;
                        componente.ParentNode.InsertAfter(componente, componente.NextSibling);
                        IsRefreshDeferred = false;

                        string id = componente.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                        OnPropertyChanged("Document");

                        if (IsEdit)
                            TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts an empty paragrafo from the resource directly before the given one, with no
        /// componente wrapper and no History snapshot, and makes the new paragraph current.
        /// </summary>
        private void AddBeforeParagrafo(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("paragrafo"))
            {
                System.Xml.XmlElement paragrafo = xnode as System.Xml.XmlElement;
                string xml = Plugin.Artifacts.XML.Resources.paragrafo;
                IsRefreshDeferred = true;
                paragrafo.CreateNavigator().InsertBefore(xml);
                IsRefreshDeferred = false;

                // After the navigator insert the new paragraph is the previous sibling; the cast
                // yields null if that sibling is not an element.
                CurrentNode = paragrafo.PreviousSibling as System.Xml.XmlElement;

                string id = paragrafo.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                OnPropertyChanged("Document");

                if (IsEdit)
                    TreeHelper.GiveFocus(CurrentNode);
            }
        }
        /// <summary>
        /// Mirror of AddBeforeParagrafo: the empty paragraph goes right after the given one and
        /// becomes current.
        /// </summary>
        private void AddAfterParagrafo(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("paragrafo"))
            {
                System.Xml.XmlElement paragrafo = xnode as System.Xml.XmlElement;
                string xml = Plugin.Artifacts.XML.Resources.paragrafo;
                IsRefreshDeferred = true;
                paragrafo.CreateNavigator().InsertAfter(xml);
                IsRefreshDeferred = false;

                CurrentNode = paragrafo.NextSibling as System.Xml.XmlElement;

                string id = paragrafo.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                OnPropertyChanged("Document");

                if (IsEdit)
                    TreeHelper.GiveFocus(CurrentNode);
            }
        }
        /// <summary>
        /// Deletes a paragrafo but never leaves its parent without one. The paragrafo element
        /// siblings are counted, with the name compared case-insensitively. With two or more, the
        /// paragraph is simply removed. With only one, an empty paragraph is first added after it
        /// and the old one is then removed, so the count stays at one.
        /// </summary>
        private void DelParagrafo(object node)
        {
            System.Xml.XmlNode xnode = node as System.Xml.XmlNode;
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element &&
                xnode.LocalName.Equals("paragrafo"))
            {
                System.Xml.XmlElement paragrafo = xnode as System.Xml.XmlElement;
                System.Xml.XmlElement boxP = paragrafo.ParentNode as System.Xml.XmlElement;
                IEnumerable<System.Xml.XmlNode> bps = from System.Xml.XmlNode xx in boxP.ChildNodes
                                                      where xx is System.Xml.XmlElement && (xx as System.Xml.XmlElement).LocalName.ToLower() == "paragrafo"
                                                      select xx;

                // Count() runs the query here, before any deletion, so it counts the paragraph
                // being deleted as well.
                if (bps != null && bps.Count() > 1)
                {
                    paragrafo.CreateNavigator().DeleteSelf();
                }
                else
                {
                    // AddAfterParagrafo also moves CurrentNode to the new paragraph, records the
                    // id and raises its own "Document" change before the old one is removed.
                    AddAfterParagrafo(paragrafo);
                    paragrafo.CreateNavigator().DeleteSelf();
                }

                // The id is read from the parent box, which stays in the tree after the paragraph
                // is removed.
                string id = boxP.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                OnPropertyChanged("Document");
            }
        }

        /// <summary>
        /// Stores the element's full markup at the front of the clipboard list keyed by its local
        /// name, so the most recent copy of each element kind is always First.
        /// </summary>
        private void CopyGeneric(System.Xml.XmlNode xnode)
        {
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element)
            {
                // Copying a tabella stores it under "tabella", and a later PasteGeneric on any
                // tabella reads that same list.
                Plugin.Artifacts.XML.Manager.Clipboards[xnode.LocalName].AddFirst(xnode.OuterXml);
            }
        }
        /// <summary>
        /// Pastes the newest clipboard entry for the given element's kind right after that element.
        /// It does so only when the element's direct parent has the local name passed in as parent,
        /// so pasted content lands only under the expected container kind.
        /// </summary>
        private void PasteGeneric(System.Xml.XmlNode xnode, string parent)
        {
            if (xnode != null &&
                xnode.NodeType == System.Xml.XmlNodeType.Element
                )
            {
                System.Xml.XmlElement currEl = xnode as System.Xml.XmlElement;
                if (currEl != null)
                {
                    System.Xml.XmlElement father = currEl.SelectSingleNode("parent::node()", NSMan) as System.Xml.XmlElement;

                    if (father.LocalName.Equals(parent))
                    {
                        History.Do(new Memento(Document));
                        // https://msdn.microsoft.com/en-us/library/system.xml.xmldocumentfragment(v=vs.110).aspx
                        System.Xml.XmlDocumentFragment doc = father.OwnerDocument.CreateDocumentFragment();
                        IsRefreshDeferred = true;
                        // The clipboard is chosen by the target's own local name, so only content
                        // copied from the same element kind is pasted here.
                        doc.InnerXml = Plugin.Artifacts.XML.Manager.Clipboards[xnode.LocalName].First.Value;
                        IsRefreshDeferred = false;
                        father.InsertAfter(doc, currEl);
                        doc = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();


                        // The first pasted node now follows the target, so it becomes current; the
                        // cast yields null if that node is not an element.
                        CurrentNode = currEl.NextSibling as System.Xml.XmlElement;

                        // The id comes from the target element, which stays in place and shares
                        // its riferimento_oi with the pasted content.
                        string id = currEl.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id)) { ModifiedObjects.Add(id); }
                        OnPropertyChanged("Document");

                        if (IsEdit)
                            TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }

        #endregion
    }
}
