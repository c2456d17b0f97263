/*
 * Editing commands that add, delete, reorder, paste and copy spacers, tables, map items and values
 * in an XML document, plus a hook that sends the document's riferimento_oi to a service. The *Item
 * methods read the target element's local name and forward to the matching type-specific method,
 * handling item elements themselves. Spacers and tables each sit in their own componente element,
 * so their add, delete and move steps act on that parent; items move within a map and values
 * within an item. A typical edit takes a History memento, changes the tree, adds the id of the
 * enclosing riferimento_oi to ModifiedObjects once, raises PropertyChanged for Document and, in
 * edit mode, refocuses CurrentNode. UpdateOI runs only when IsOI is set: it queues work at
 * background priority that copies the first riferimento_oi, completes and strips the copy,
 * deserializes it into an OI and sends it on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml;
using ZALRANEX;
using ZALRANEX.Plugin;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using ZALVETIX.Schema.OI;
using StructureMap;
using System.ServiceModel;
using ZALRANEX.Logger;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;
using Artifacts = ZALVETIX.Author.Plugin.Artifacts;
using System.Windows.Threading;

namespace ZALVETIX.Author.ViewModel
{
    public partial class SharedEkbsOis : XmlMementoBase
    {
        #region Node pubblici

        #region Componente
        #region Spazient
        /// <summary>
        /// Inserts a new spacer, wrapped in its own componente, right after the componente that
        /// holds the given spacer, then selects the new spacer. Calls for any node other than a
        /// spaziatore element whose parent is a componente return before the document or History is
        /// touched.
        /// </summary>
        private void AddAfterSpaziatore(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "spaziatore")
            {
                return;
            }
            // The parent is the unit that gets copied and placed: a new spacer is never put inside
            // the same componente, only beside it.
            var p = (n as XmlElement).SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            // The snapshot comes after the guards, so a rejected call leaves History unchanged,
            // and before the insert, so undo restores the document without the new spacer.
            History.Do(new Memento(Document));
            var v = Artifacts.XML.Resources.spaziatore;
            // The resource fragment is wrapped in a componente whose ns prefix is bound to the
            // webservice namespace, so the inserted markup is one complete sibling of p and its
            // prefixed names resolve.
            v = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + v + "</ns:componente>";
            // IsRefreshDeferred is set only for the duration of the navigator insert and cleared
            // right after, before CurrentNode and Document change.
            IsRefreshDeferred = true;
            p.CreateNavigator().InsertAfter(v);
            IsRefreshDeferred = false;
            // InsertAfter places the new componente directly after p, so p.NextSibling is the new
            // node; if that sibling is not an element the cast yields null and CurrentNode keeps
            // its old value.
            var newComponente = p.NextSibling as XmlElement;
            if (newComponente != null)
            {
                // The descendant search picks the spaziatore inside the new componente, making the
                // new spacer the selected node.
                CurrentNode = newComponente.SelectSingleNode("descendant::ns:spaziatore", NSMan) as XmlElement;
            }

            // Walks up to the nearest riferimento_oi and reads the text of its id child; the
            // chained call expects both nodes to exist. An empty id is not recorded.
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                // The Contains check keeps ModifiedObjects free of duplicates when the same OI is
                // edited several times.
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            // Raising the change for Document lets anything bound to it re-read the edited tree.
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                // Focus moves to the new spacer only when the view is in edit mode.
                TreeHelper.GiveFocus(CurrentNode);
            }
        }

        /// <summary>
        /// Deletes the given spacer by removing its whole parent componente, so no empty wrapper is
        /// left behind. Same guards as the insert: only a spaziatore whose parent is a componente
        /// is handled.
        /// </summary>
        private void DelSpaziatore(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "spaziatore")
            {
                return;
            }
            var p = (n as XmlElement).SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            History.Do(new Memento(Document));
            // The OI id must be read before the delete: once p is detached it has no
            // riferimento_oi ancestor and the lookup would find nothing.
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            p.CreateNavigator().DeleteSelf();
            OnPropertyChanged("Document");
        }

        /// <summary>
        /// Moves a spacer up one place by swapping its parent componente with the node before it;
        /// the spacer's own position inside the componente does not change.
        /// </summary>
        private void MoveUpSpaziatore(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "spaziatore")
            {
                return;
            }
            var e = n as XmlElement;
            if (e == null)
            {
                return;
            }
            var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            // A componente that is already first among its siblings stays where it is and nothing
            // is recorded.
            if (p.PreviousSibling == null)
            {
                return;
            }
            // InsertBefore with a node already in the tree first removes it, then reinserts it.
            // Example: siblings A, B (p), C become B, A, C. PreviousSibling counts every node
            // type, so a text or comment node before p is what gets passed.
            p.ParentNode.InsertBefore(p, p.PreviousSibling);
            // The swap keeps p under the same ancestors, so the riferimento_oi lookup after the
            // move finds the same OI as before.
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                // CurrentNode is not changed by this method, so the node selected before the move
                // gets the focus.
                TreeHelper.GiveFocus(CurrentNode);
            }
        }

        /// <summary>
        /// Mirror of MoveUpSpaziatore: swaps the spacer's parent componente with the node after it.
        /// </summary>
        private void MoveDownSpaziatore(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "spaziatore")
            {
                return;
            }
            var e = n as XmlElement;
            if (e == null)
            {
                return;
            }
            var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            // A componente that is already last among its siblings stays where it is.
            if (p.NextSibling == null)
            {
                return;
            }
            // Example: siblings A, B (p), C become A, C, B, because p is removed and reinserted
            // after its former next sibling.
            p.ParentNode.InsertAfter(p, p.NextSibling);
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                TreeHelper.GiveFocus(CurrentNode);
            }
        }
        #endregion
        #region Tabelle
        /// <summary>
        /// Inserts a new table, wrapped in its own componente, right before the componente holding
        /// the given table, and selects it.
        /// </summary>
        private void AddBeforeTabella(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "tabella")
            {
                return;
            }
            var p = (n as XmlElement).SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            History.Do(new Memento(Document));
            // A fresh GUID per call gives each inserted table a distinct id, even when several are
            // added one after another.
            string tblid = Guid.NewGuid().ToString();
            // The table resource is used as a format string; String.Format puts the new id into
            // its placeholder before the fragment is wrapped.
            var v = String.Format(Artifacts.XML.Resources.tabella, tblid);
            v = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + v + "</ns:componente>";
            IsRefreshDeferred = true;
            p.CreateNavigator().InsertBefore(v);
            IsRefreshDeferred = false;
            // InsertBefore puts the new componente directly ahead of p, so p.PreviousSibling is
            // the node just added.
            var newComponente = p.PreviousSibling as XmlElement;
            if (newComponente != null)
            {
                CurrentNode = newComponente.SelectSingleNode("descendant::ns:tabella", NSMan) as XmlElement;
            }

            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                TreeHelper.GiveFocus(CurrentNode);
            }
        }

        /// <summary>
        /// Mirror of AddBeforeTabella that places the new table's componente after the current one
        /// and selects it through p.NextSibling.
        /// </summary>
        private void AddAfterTabella(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "tabella")
            {
                return;
            }
            var p = (n as XmlElement).SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            History.Do(new Memento(Document));
            // Each call generates its own id, so a table added after another never shares its id.
            string tblid = Guid.NewGuid().ToString();
            var v = String.Format(Artifacts.XML.Resources.tabella, tblid);
            v = "<ns:componente xmlns:ns='http://new.webservice.namespace'>" + v + "</ns:componente>";
            IsRefreshDeferred = true;
            p.CreateNavigator().InsertAfter(v);
            IsRefreshDeferred = false;
            var newComponente = p.NextSibling as XmlElement;
            if (newComponente != null)
            {
                CurrentNode = newComponente.SelectSingleNode("descendant::ns:tabella", NSMan) as XmlElement;
            }
            
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                TreeHelper.GiveFocus(CurrentNode);
            }
        }

        /// <summary>
        /// Deletes the given table by removing its parent componente; the OI id is read first,
        /// while p still has its ancestors.
        /// </summary>
        private void DelTabella(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "tabella")
            {
                return;
            }
            var p = (n as XmlElement).SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            History.Do(new Memento(Document));
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            p.CreateNavigator().DeleteSelf();
            OnPropertyChanged("Document");
        }

        /// <summary>
        /// Moves a table up one place by swapping its parent componente with the previous sibling
        /// node.
        /// </summary>
        private void MoveUpTabella(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "tabella")
            {
                return;
            }
            var e = n as XmlElement;
            if (e == null)
            {
                return;
            }
            var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            // The snapshot is taken before the first-position check, so a call on the first
            // componente still pushes a memento even though the tree does not change.
            History.Do(new Memento(Document));
            if (p.PreviousSibling == null)
            {
                return;
            }
            // RemoveTableFromHistory is called with the table's id attribute before the swap,
            // while the table is still at its old position; GetAttribute gives an empty string
            // when there is no id.
            RemoveTableFromHistory(e.GetAttribute("id"));
            IsRefreshDeferred = true;
            // Same remove-and-reinsert swap as for spacers, here with IsRefreshDeferred held true
            // around it.
            p.ParentNode.InsertBefore(p, p.PreviousSibling);
            IsRefreshDeferred = false;
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                TreeHelper.GiveFocus(CurrentNode);
            }
        }

        /// <summary>
        /// Mirror of MoveUpTabella: swaps the table's componente with the node after it, taking the
        /// memento before the last-position check.
        /// </summary>
        private void MoveDownTabella(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element || n.LocalName != "tabella")
            {
                return;
            }
            var e = n as XmlElement;
            if (e == null)
            {
                return;
            }
            var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p.LocalName != "componente")
            {
                return;
            }
            History.Do(new Memento(Document));
            if (p.NextSibling == null)
            {
                return;
            }
            RemoveTableFromHistory(e.GetAttribute("id"));
            IsRefreshDeferred = true;
            // Example: siblings A, B (p), C become A, C, B.
            p.ParentNode.InsertAfter(p, p.NextSibling);
            IsRefreshDeferred = false;
            var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                TreeHelper.GiveFocus(CurrentNode);
            }
        }
        #endregion
        #endregion
        #region Items
        /// <summary>
        /// Routes an "add before" command by the target's local name. Item elements are handled
        /// here directly. riferimento_oi and gruppo_logico are handled only outside OI mode, and
        /// any other name does nothing.
        /// </summary>
        private void AddBeforeItem(object node)
        {
            try
            {
                // Set inside the try so that the finally block clears it on every exit path,
                // including the early returns and a thrown exception.
                PauseTableConverter = true;
                var n = node as XmlNode;
                if (n == null || n.NodeType != XmlNodeType.Element)
                {
                    return;
                }
                if (n.LocalName == "elemento")
                {
                    AddBeforeElemento(node);
                    return;
                }
                if (n.LocalName == "paragrafo")
                {
                    AddBeforeParagrafo(node);
                    return;
                }
                if (n.LocalName == "blocco_testo")
                {
                    AddBeforeBloccoTesto(node);
                    return;
                }
                if (n.LocalName == "box_ancorato")
                {
                    AddBeforeBoxAncorato(node);
                    return;
                }
                if (n.LocalName == "spaziatore")
                {
                    AddBeforeSpaziatore(node);
                    return;
                }
                if (n.LocalName == "tabella")
                {
                    AddBeforeTabella(node);
                    return;
                }
                if (n.LocalName == "value")
                {
                    AddBeforeValue(node);
                    return;
                }
                if (n.LocalName == "item")
                {
                    if (n != null && n.NodeType == XmlNodeType.Element && n.LocalName == "item")
                    {
                        // The new item is inserted as a plain sibling right before the target
                        // item, with no componente wrapper, and becomes the selected node through
                        // e.PreviousSibling.
                        var e = n as XmlElement;
                        var v = Artifacts.XML.Resources.item;
                        IsRefreshDeferred = true;
                        e.CreateNavigator().InsertBefore(v);
                        IsRefreshDeferred = false;
                        CurrentNode = e.PreviousSibling as XmlElement;
                        
                        // The lookup starts from e, which stays in the tree, so it finds the OI
                        // that also holds the new item.
                        var oi = e.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(oi))
                        {
                            if (!ModifiedObjects.Contains(oi))
                            {
                                ModifiedObjects.Add(oi);
                            }
                        }
                        OnPropertyChanged("Document");
                        if (IsEdit)
                        {
                            TreeHelper.GiveFocus(CurrentNode);
                        }
                    }
                    return;
                }
                // When IsOI is true, riferimento_oi and gruppo_logico nodes reach the final return
                // without any change.
                if (!IsOI)  // Per ora i blocchi logici possono solo nel corpo del testo
                {
                    if (n.LocalName == "riferimento_oi")
                    {
                        AddBeforeOI(node);
                        return;
                    }
                    if (n.LocalName == "gruppo_logico")
                    {
                        AddBeforeGL(node);
                        return;
                    }
                }
                return;
            }
            catch (Exception exc)
            {
                // The exception is swallowed: its text is built and dropped, nothing is logged or
                // rethrown, and the finally block still runs.
                exc.ToString();
                return;
            }
            finally
            {
                // Always cleared on the way out, so the flag is never left set after this command.
                PauseTableConverter = false;
            }
        }

        /// <summary>
        /// Mirror of AddBeforeItem for "add after": the same name-based routing, with item elements
        /// placing the new item after the target.
        /// </summary>
        private void AddAfterItem(object node)
        {
            try
            {
                PauseTableConverter = true;
                var n = node as XmlNode;
                if (n == null || n.NodeType != XmlNodeType.Element)
                {
                    return;
                }
                if (n.LocalName == "elemento")
                {
                    AddAfterElemento(node);
                    return;
                }
                if (n.LocalName == "paragrafo")
                {
                    AddAfterParagrafo(node);
                    return;
                }
                if (n.LocalName == "blocco_testo")
                {
                    AddAfterBloccoTesto(node);
                    return;
                }
                if (n.LocalName == "box_ancorato")
                {
                    AddAfterBoxAncorato(node);
                    return;
                }
                if (n.LocalName == "spaziatore")
                {
                    AddAfterSpaziatore(node);
                    return;
                }
                if (n.LocalName == "tabella")
                {
                    AddAfterTabella(node);
                    return;
                }
                if (n.LocalName == "value")
                {
                    AddAfterValue(node);
                    return;
                }
                if (n.LocalName == "item")
                {
                    if (n != null && n.NodeType == XmlNodeType.Element && n.LocalName == "item")
                    {
                        var e = n as XmlElement;
                        var v = Artifacts.XML.Resources.item;
                        IsRefreshDeferred = true;
                        e.CreateNavigator().InsertAfter(v);
                        IsRefreshDeferred = false;
                        // InsertAfter makes the new item the target's next sibling, which becomes
                        // the selected node.
                        CurrentNode = e.NextSibling as XmlElement;
                        
                        var oi = e.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(oi))
                        {
                            if (!ModifiedObjects.Contains(oi))
                            {
                                ModifiedObjects.Add(oi);
                            }
                        }
                        OnPropertyChanged("Document");
                        if (IsEdit)
                        {
                            TreeHelper.GiveFocus(CurrentNode);
                        }
                    }
                    return;
                }
                if (!IsOI)  // Per ora i blocchi logici possono solo nel corpo del testo
                {
                    if (n.LocalName == "riferimento_oi")
                    {
                        AddAfterOI(node);
                        return;
                    }
                    if (n.LocalName == "gruppo_logico")
                    {
                        AddAfterGL(node);
                        return;
                    }
                }
                return;
            }
            catch (Exception exc)
            {
                // As in AddBeforeItem, any failure in a branch is silently dropped.
                exc.ToString();
                return;
            }
            finally
            {
                PauseTableConverter = false;
            }
        }

        /// <summary>
        /// Adds a paragraph after the paragraph that contains the target: an elemento goes through
        /// its nearest paragrafo ancestor-or-self, a paragrafo uses itself, and any other name is
        /// ignored.
        /// </summary>
        private void AddParagrafoAfterItem(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (n.LocalName == "elemento")
            {
                AddAfterParagrafo(n.SelectSingleNode("ancestor-or-self::ns:paragrafo", NSMan));
                return;
            }
            if (n.LocalName == "paragrafo")
            {
                AddAfterParagrafo(n);
                return;
            }
        }
        

        /// <summary>
        /// Routes a delete by local name to the matching Del method. An item element is removed
        /// here, keeping its map from being left without any item.
        /// </summary>
        private void DelItem(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (n.LocalName == "elemento")
            {
                DelElemento(node);
                return;
            }
            if (n.LocalName == "paragrafo")
            {
                DelParagrafo(node);
                return;
            }
            if (n.LocalName == "blocco_testo")
            {
                DelBloccoTesto(node);
                return;
            }
            if (n.LocalName == "box_ancorato")
            {
                DelBoxAncorato(node);
                return;
            }
            if (n.LocalName == "spaziatore")
            {
                DelSpaziatore(node);
                return;
            }
            if (n.LocalName == "tabella")
            {
                DelTabella(node);
                return;
            }
            if (n.LocalName == "riferimento_oi")
            {
                DelOI(node);
                return;
            }
            if (n.LocalName == "gruppo_logico")
            {
                DelGL(node);
                return;
            }
            if (n.LocalName == "value")
            {
                DelValue(node);
                return;
            }
            if (n != null && n.NodeType == XmlNodeType.Element && n.LocalName == "item")
            {
                // The count includes n1 itself and compares names case-insensitively. Example: two
                // item siblings give 2, so n1 is deleted directly; a single item gives 1, so
                // AddAfterParagrafo runs first.
                var n1 = n as XmlElement;
                // The parent is kept because the OI lookup at the end starts from it; after
                // DeleteSelf the item itself has no ancestors.
                var p = n1.ParentNode as XmlElement;
                //To avoid strict item deletion, creates an element if there s not another one in the same level.
                if (p.ChildNodes.Cast<XmlNode>().Where(xx => (xx as XmlElement) != null && ((XmlElement)xx).LocalName.ToLower() == "item").Count() > 1)
                {
                    n1.CreateNavigator().DeleteSelf();
                }
                else
                {
                    // AddAfterParagrafo is given the item itself and runs while n1 is still in the
                    // tree; only then is the last item removed.
                    AddAfterParagrafo(n1);
                    n1.CreateNavigator().DeleteSelf();
                }
                // The lookup runs from p, which is still attached, so the OI that held the deleted
                // item is recorded.
                var oi = p.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                if (!String.IsNullOrEmpty(oi))
                {
                    if (!ModifiedObjects.Contains(oi))
                    {
                        ModifiedObjects.Add(oi);
                    }
                }
                OnPropertyChanged("Document");
                return;
            }
        }

        /// <summary>
        /// Routes a move-up by local name. riferimento_oi and gruppo_logico are moved only outside
        /// OI mode; an item is moved only when its parent is a map; any other case does nothing.
        /// </summary>
        private void MoveUpItem(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (n.LocalName == "elemento")
            {
                MoveUpElemento(node);
                return;
            }
            if (n.LocalName == "paragrafo")
            {
                MoveUpParagrafo(node);
                return;
            }
            if (n.LocalName == "blocco_testo")
            {
                MoveUpBloccoTesto(node);
                return;
            }
            if (n.LocalName == "box_ancorato")
            {
                MoveUpBoxAncorato(node);
                return;
            }
            if (n.LocalName == "spaziatore")
            {
                MoveUpSpaziatore(node);
                return;
            }
            if (n.LocalName == "tabella")
            {
                MoveUpTabella(node);
                return;
            }
            if (n.LocalName == "value")
            {
                MoveUpValue(node);
                return;
            }
            if (n.LocalName == "riferimento_oi")
            {
                if (!IsOI)
                {
                    MoveUpOI(node);
                    return;
                }
            }
            else if (n.LocalName == "gruppo_logico")
            {
                if (!IsOI)
                {
                    MoveUpGL(node);
                    return;
                }
            }
            else if (n.LocalName == "item")
            {
                var e = n as XmlElement;
                var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                // Items outside a map are left alone, and so is an item with no element parent.
                if (p != null && p.LocalName == "map")
                {
                    // As with tables, the memento is pushed before the first-position check, so
                    // moving the first item records a snapshot without changing anything.
                    History.Do(new Memento(Document));
                    if (e.PreviousSibling == null)
                    {
                        return;
                    }
                    IsRefreshDeferred = true;
                    // Swaps the item with the sibling before it inside the map, using the same
                    // remove-and-reinsert behaviour of InsertBefore.
                    p.InsertBefore(e, e.PreviousSibling);
                    IsRefreshDeferred = false;
                    var oi = e.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(oi))
                    {
                        if (!ModifiedObjects.Contains(oi))
                        {
                            ModifiedObjects.Add(oi);
                        }
                    }
                    OnPropertyChanged("Document");
                    if (IsEdit)
                    {
                        TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveUpItem for moving down; the order of the name checks does not matter
        /// because each name matches only one branch.
        /// </summary>
        private void MoveDownItem(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (n.LocalName == "elemento")
            {
                MoveDownElemento(node);
                return;
            }
            if (n.LocalName == "paragrafo")
            {
                MoveDownParagrafo(node);
                return;
            }
            if (n.LocalName == "value")
            {
                MoveDownValue(node);
                return;
            }
            if (n.LocalName == "blocco_testo")
            {
                MoveDownBloccoTesto(node);
                return;
            }
            if (n.LocalName == "box_ancorato")
            {
                MoveDownBoxAncorato(node);
                return;
            }
            if (n.LocalName == "spaziatore")
            {
                MoveDownSpaziatore(node);
                return;
            }
            if (n.LocalName == "tabella")
            {
                MoveDownTabella(node);
                return;
            }
            if (n.LocalName == "riferimento_oi")
            {
                if (!IsOI)
                {
                    MoveDownOI(node);
                    return;
                }
            }
            else if (n.LocalName == "gruppo_logico")
            {
                if (!IsOI)
                {
                    MoveDownGL(node);
                    return;
                }
            }
            else if (n.LocalName == "item")
            {
                var e = n as XmlElement;
                var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                // Only items directly under a map are reordered.
                if (p != null && p.LocalName == "map")
                {
                    History.Do(new Memento(Document));
                    if (e.NextSibling == null)
                    {
                        return;
                    }
                    IsRefreshDeferred = true;
                    // Swaps the item with the sibling after it. Example: items X, Y (e), Z become
                    // X, Z, Y.
                    p.InsertAfter(e, e.NextSibling);
                    IsRefreshDeferred = false;
                    var oi = e.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(oi))
                    {
                        if (!ModifiedObjects.Contains(oi))
                        {
                            ModifiedObjects.Add(oi);
                        }
                    }
                    OnPropertyChanged("Document");
                    if (IsEdit)
                    {
                        TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Routes a paste by local name. Paragraph, text block, anchored box, OI and logical group
        /// are pasted only when their CanPaste flag is set; otherwise the call returns without
        /// change.
        /// </summary>
        private void PasteItem(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }

            if (n.LocalName == "paragrafo")
            {
                if (CanPasteParagrafo)
                    PasteParagrafo(node);
                return;
            }
            if (n.LocalName == "blocco_testo")
            {
                if (CanPasteBloccoTesto)
                    PasteBloccoTesto(node);
                return;
            }
            if (n.LocalName == "box_ancorato")
            {
                if(CanPasteBoxAncorato)
                    PasteBoxAncorato(node);
                return;
            }
            if (n.LocalName == "item")
            {
                // For an item target the item resource is inserted before the target, as in
                // AddBeforeItem, with PauseTableConverter held true around the insert and cleared
                // at the end of the branch.
                PauseTableConverter = true;
                if (n != null && n.NodeType == XmlNodeType.Element && n.LocalName == "item")
                {
                    var e = n as XmlElement;
                    var v = Artifacts.XML.Resources.item;
                    IsRefreshDeferred = true;
                    e.CreateNavigator().InsertBefore(v);
                    IsRefreshDeferred = false;
                    // The new item sits right before e, so it is reached through PreviousSibling
                    // and becomes the selected node.
                    CurrentNode = e.PreviousSibling as XmlElement;
                    
                    var oi = e.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(oi))
                    {
                        if (!ModifiedObjects.Contains(oi))
                        {
                            ModifiedObjects.Add(oi);
                        }
                    }
                    OnPropertyChanged("Document");
                    if (IsEdit)
                    {
                        TreeHelper.GiveFocus(CurrentNode);
                    }
                    PauseTableConverter = false;
                }
                return;
            }
            if (n.LocalName == "riferimento_oi")
            {
                //Paste OI
                if (CanPasteOI)
                    PasteOI(node, false);
                return;
            }
            if (n.LocalName == "gruppo_logico")
            {
                if (CanPasteGL)
                    PasteGL(node);
                return;
            }
        }
        #endregion
        #endregion

        #region Metodi pubblici
        #region Azioni

        /// <summary>
        /// Routes a copy by local name. paragrafo, blocco_testo, box_ancorato, item and value share
        /// CopyGeneric; riferimento_oi and gruppo_logico use their own copy methods; other names
        /// are ignored. Unlike the add and move routers, no IsOI check is made here.
        /// </summary>
        private void CopyItem(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (n.LocalName == "paragrafo")
            {
                CopyGeneric(node as XmlNode);
                return;
            }
            if (n.LocalName == "blocco_testo")
            {
                CopyGeneric(node as XmlNode);
                return;
            }
            if (n.LocalName == "box_ancorato")
            {
                CopyGeneric(node as XmlNode);
                return;
            }
            if (n.LocalName == "riferimento_oi")
            {
                CopyOI(node);
                return;
            }
            if (n.LocalName == "gruppo_logico")
            {
                CopyGL(node);
                return;
            }
            if (n.LocalName == "item")
            {
                CopyGeneric(node as XmlNode);
                return;
            }
            if (n.LocalName == "value")
            {
                CopyGeneric(node as XmlNode);
                return;
            }
            return;
        }
        #endregion
        
        /// <summary>
        /// In OI mode, schedules the sending of the document's riferimento_oi and returns at once;
        /// outside OI mode it does nothing.
        /// </summary>
        public void UpdateOI()
        {
            try
            {
                if (IsOI)
                {
                    // BeginInvoke queues the lambda on the current thread's dispatcher at
                    // Background priority, so it runs after pending higher-priority work. The
                    // surrounding catch covers only the scheduling, not the code inside the
                    // lambda.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        // The descendant search returns the first riferimento_oi in document
                        // order; if there is none, nothing is sent.
                        var n = Document.SelectSingleNode("//ns:riferimento_oi", NSMan);
                        if (n != null && n.NodeType == XmlNodeType.Element && n.LocalName == "riferimento_oi")
                        {
                            // The working copy shares the NameTable of Document, and no resolver
                            // is set, so external references in it are not fetched.
                            XmlDocument myDoc = new XmlDocument(Document.NameTable);
                            myDoc.XmlResolver = null;
                            // The OuterXml of the node is placed under a new OI root in the
                            // webservice namespace. The following edits therefore change only this
                            // copy, never Document.
                            myDoc.CreateNavigator().AppendChild("<OI xmlns=\"http://new.webservice.namespace\">" + n.OuterXml + "</OI>");
                            // Binds the ns prefix before the XPath queries on the copy use it.
                            NSMan.AddNamespace("ns", "http://new.webservice.namespace");
                            // When the copy has no mandante, one is built from the Mandante
                            // setting and inserted before the id child, so mandante ends up ahead
                            // of id in the OI.
                            if (myDoc.DocumentElement.SelectSingleNode("child::ns:riferimento_oi/ns:mandante", NSMan) == null)
                            {
                                var el = myDoc.CreateElement("ns", "mandante", "http://new.webservice.namespace");
                                el.InnerText = ((ISettings)Settings)["Mandante"];
                                var c = myDoc.DocumentElement.CreateNavigator().SelectSingleNode("child::ns:riferimento_oi/ns:id", NSMan);
                                c.InsertBefore(el.OuterXml);
                            }

                            // The controllo attribute is removed from the copy only, so it is not
                            // part of what is sent while the edited document keeps it.
                            var el1 = myDoc.DocumentElement.SelectSingleNode("child::ns:riferimento_oi", NSMan) as XmlElement;
                            if (el1.Attributes["controllo"] != null)
                            {
                                el1.RemoveAttribute("controllo");
                            }
                            
                            ZALVETIX.Schema.OI.OI oiToSend = new ZALVETIX.Schema.OI.OI();
                            // Deserializes the OI root's XML, with the webservice namespace as
                            // default, into the schema's OI type; the as cast gives null if the
                            // result is of another type.
                            oiToSend = ZALRANEX.Utils.DeserializeObject(myDoc.DocumentElement.OuterXml, typeof(ZALVETIX.Schema.OI.OI), "http://new.webservice.namespace") as ZALVETIX.Schema.OI.OI;

                            // With AdvancedUnitHistoryEnabled the OI goes through TryUpdateOI
                            // together with Codice; otherwise it goes to _oiDM.RestUpdateOIAsync,
                            // whose call is not awaited here.
                            if(AdvancedUnitHistoryEnabled)
                                TryUpdateOI(Codice, oiToSend);
                            else
                                _oiDM.RestUpdateOIAsync(oiToSend);
                        }
                    }), DispatcherPriority.Background);
                    
                }
            }
            catch (Exception exception) {
                // Logs source, target site and message of a failure while scheduling the update.
                EventLoggers.Instance.WriteError("ZALVETIX_Author", $"{exception.Source}: {exception.TargetSite}\t{exception.Message}");
            }
        }

        #region MoveDown
        /// <summary>
        /// Moves a value one place down inside its parent item; values whose parent is not an item
        /// are left alone.
        /// </summary>
        private void MoveDownValue(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (n.LocalName != "value")
                return;
            var e = n as XmlElement;
            var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
            if (p == null || p.LocalName != "item")
                return;
            // The snapshot comes before the last-position check, so moving the last value still
            // records a memento.
            History.Do(new Memento(Document));
            if (e.NextSibling == null)
            {
                return;
            }
            IsRefreshDeferred = true;
            // Remove-and-reinsert swap. Example: values V1, V2 (e), V3 become V1, V3, V2.
            p.InsertAfter(e, e.NextSibling);
            IsRefreshDeferred = false;
            var oi = e.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
            if (!String.IsNullOrEmpty(oi))
            {
                if (!ModifiedObjects.Contains(oi))
                {
                    ModifiedObjects.Add(oi);
                }
            }
            OnPropertyChanged("Document");
            if (IsEdit)
            {
                TreeHelper.GiveFocus(CurrentNode);
            }
        }
        #endregion
        #region MoveUp
        /// <summary>
        /// Mirror of MoveDownValue: swaps a value with the sibling before it inside its item, with
        /// the same guards and memento order.
        /// </summary>
        private void MoveUpValue(object node)
        {
            var n = node as XmlNode;
            if (n == null || n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (n.LocalName == "value")
            {
                var e = n as XmlElement;
                var p = e.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                if (p != null && p.LocalName == "item")
                {
                    History.Do(new Memento(Document));
                    if (e.PreviousSibling == null)
                    {
                        return;
                    }
                    IsRefreshDeferred = true;
                    // Example: values V1, V2 (e), V3 become V2, V1, V3.
                    p.InsertBefore(e, e.PreviousSibling);
                    IsRefreshDeferred = false;
                    var oi = e.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!String.IsNullOrEmpty(oi))
                    {
                        if (!ModifiedObjects.Contains(oi))
                        {
                            ModifiedObjects.Add(oi);
                        }
                    }
                    OnPropertyChanged("Document");
                    if (IsEdit)
                    {
                        TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
