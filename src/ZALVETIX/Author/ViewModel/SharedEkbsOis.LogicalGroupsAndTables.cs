/*
 * Edits the view model's XML Document through command handlers for "value" elements and
 * "gruppo_logico" groups, and moves table data between the document and Excel workbooks. Most
 * group edits follow one pattern: check the element name of the passed node, push a Memento of
 * Document onto History, make the DOM change with IsRefreshDeferred raised, point CurrentNode at
 * the affected element, record the touched object's id in ModifiedObjects, and raise a "Document"
 * change notification. Group deletion hands off to the recursive DeleteGLAncestors, which removes
 * containers left empty and refills an emptied campo_GL with a fresh group. CopyGL and PasteGL
 * share the GLClipboard list on the Manager type: copies go in at the front, and paste reads the
 * front. The table methods queue their work on the current dispatcher; import also runs a
 * BackgroundWorker and then replaces either the whole artifact or the matching riferimento_oi
 * nodes, with PauseTableConverter and CanValidate held for the duration.
 */
namespace ZALVETIX.Author.ViewModel
{
    /*
     * Questa classe è il contenitore dei metodi condivisi dai 2 VM:
     * EkbViewModel & OIViewModel
     */
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Xml;
    using System.Xml.XPath;

    using ZALRANEX.Plugin;
    using ZALRANEX.GUI.Utils;
    using ZALVETIX.Schema.EKB;
    using ZALVETIX.Schema.OI;
    using ZALVETIX.Author.Plugin.ViewModel;
    using ZALVETIX.Author.DataModel;
    using ZALVETIX.Author.ViewModel.ViewModelHelper;
    using ZALVETIX.Imports.Exports.Tabella;

    using OfficeOpenXml;
    using MvvmDialogs;

    public partial class SharedEkbsOis : XmlMementoBase
    {
        #region Methods and Commands to overwrite/Implement

        // argomento
        private void DelValue(object node)
        {
            // Any argument that is not an XmlElement with local name value is ignored with no
            // effect. Unlike the group edits, value edits push no Memento onto History.
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("value"))
                {
                    XmlElement newChild = n as XmlElement;

                    // The parent is captured before deletion because a removed node has no
                    // ParentNode, and the riferimento_oi lookup further down starts from this
                    // parent.
                    XmlElement parent = newChild.ParentNode as XmlElement;

                    // The query is lazy and case-insensitive on the sibling name, while the check
                    // above is case-sensitive. It is counted once, below, before anything is
                    // removed.
                    IEnumerable<XmlNode> list = parent.ChildNodes.Cast<XmlNode>().Where(xx => (xx as XmlElement) != null && (xx as XmlElement).LocalName.ToLower() == "value");

                    // An exception during the removal is swallowed, so the id bookkeeping and the
                    // notification below still run.
                    try
                    {
                        // With several value siblings the element is simply removed. For example,
                        // with three values the count is 3 and two remain. When it is the only
                        // one, AddAfterParagrafo runs on it before it is removed.
                        if (list.Count() > 1)
                        {
                            newChild.CreateNavigator().DeleteSelf();
                        }
                        else
                        {
                            AddAfterParagrafo(newChild);
                            newChild.CreateNavigator().DeleteSelf();
                        }
                    }
                    catch (Exception)
                    { }

                    // The id of the nearest riferimento_oi ancestor marks that object as modified.
                    // The Contains check keeps ModifiedObjects free of duplicates, and an empty id
                    // is never added.
                    string modID = parent.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!string.IsNullOrEmpty(modID) && !ModifiedObjects.Contains(modID))
                    {
                        ModifiedObjects.Add(modID);
                    }
                    // Raised even when the removal threw, so bound views are told about the
                    // document in either case.
                    OnPropertyChanged("Document");
                }
            }
        }

        private void AddBeforeValue(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("value"))
                {
                    XmlElement newChild = n as XmlElement;

                    // The value template comes from resources as a string.
                    // XPathNavigator.InsertBefore parses it as an XML fragment.
                    string newChildStr = Plugin.Artifacts.XML.Resources.value;

                    // The deferral flag is raised only for the DOM insert and is cleared before
                    // CurrentNode and the notification are updated.
                    IsRefreshDeferred = true;
                    newChild.CreateNavigator().InsertBefore(newChildStr);
                    IsRefreshDeferred = false;

                    // InsertBefore puts the fragment directly before the original value, so its
                    // PreviousSibling is the new node. The as-cast gives null if that node is not
                    // an element.
                    CurrentNode = newChild.PreviousSibling as XmlElement;

                    // The lookup starts from the original value, which stays in the same
                    // riferimento_oi as the new one.
                    string modID = newChild.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!string.IsNullOrEmpty(modID) && !ModifiedObjects.Contains(modID))
                    {
                        ModifiedObjects.Add(modID);
                    }

                    OnPropertyChanged("Document");

                    // Focus moves to the new value only in edit mode.
                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);
                }
            }
        }

        /// <summary>
        /// Mirrors AddBeforeValue, except that the template goes directly after the value and its
        /// NextSibling becomes CurrentNode.
        /// </summary>
        private void AddAfterValue(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("value"))
                {
                    XmlElement newChild = n as XmlElement;

                    string newChildStr = Plugin.Artifacts.XML.Resources.value;

                    IsRefreshDeferred = true;
                    // Raising and clearing the flag around the insert keeps the deferral limited
                    // to the DOM change.
                    newChild.CreateNavigator().InsertAfter(newChildStr);
                    IsRefreshDeferred = false;
                    
                    CurrentNode = newChild.NextSibling as XmlElement;

                    string modID = newChild.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                    if (!string.IsNullOrEmpty(modID) && !ModifiedObjects.Contains(modID))
                    {
                        ModifiedObjects.Add(modID);
                    }
                    OnPropertyChanged("Document");

                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);

                }
            }
        }

        /// <summary>
        /// The new group's placement depends on the parent. Under campo_GL it becomes a sibling
        /// group. Under contenuto a whole new contenuto wrapper is added after the current one.
        /// </summary>
        private void AddAfterGL(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("gruppo_logico"))
                {
                    XmlElement gl = n as XmlElement;
                    if (gl != null)
                    {
                        // The parent axis returns the group's parent node, cast to an element so
                        // its local name can be compared.
                        XmlElement parent = gl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                        if (parent.LocalName.Equals("campo_GL"))
                        {
                            // The snapshot is taken before the insert, so undoing it restores the
                            // document without the new group.
                            History.Do(new Memento(Document));
                            // Two fresh GUIDs fill template slots {0} and {1}, followed by
                            // EKBObj.codice and the two default type settings in slots {2} to {4}.
                            // Only the second GUID goes into ModifiedObjects.
                            String newGUID = Guid.NewGuid().ToString();
                            String modGUID = Guid.NewGuid().ToString();

                            string NewGLStr = Plugin.Artifacts.XML.Resources.campo_GL_gruppo_logico;
                            NewGLStr = string.Format(NewGLStr, newGUID, modGUID, EKBObj.codice, Settings["Tipo_GL_Default"], Settings["Tipo_OI_Default"]);

                            IsRefreshDeferred = true;
                            gl.CreateNavigator().InsertAfter(NewGLStr);
                            IsRefreshDeferred = false;

                            // InsertAfter puts the new group right after gl, so gl.NextSibling is
                            // that group.
                            CurrentNode = gl.NextSibling as XmlElement;

                            if (!string.IsNullOrEmpty(modGUID) && !ModifiedObjects.Contains(modGUID))
                            {
                                ModifiedObjects.Add(modGUID);
                            }

                            IsStructureModified = true;
                            OnPropertyChanged("Document");
                        }
                        else if (parent.LocalName.Equals("contenuto"))
                        {
                            History.Do(new Memento(Document));

                            String newGUID = Guid.NewGuid().ToString();
                            String modGUID = Guid.NewGuid().ToString();

                            string NewGLStr = Plugin.Artifacts.XML.Resources.contenuto_gruppo_logico;
                            NewGLStr = string.Format(NewGLStr, newGUID, modGUID, EKBObj.codice, Settings["Tipo_GL_Default"], Settings["Tipo_OI_Default"]);

                            // The wrapper binds the ns prefix for parsing, and the new group
                            // arrives as the child of its own contenuto, which becomes a sibling
                            // of the current one.
                            NewGLStr = "<ns:contenuto xmlns:ns='http://new.webservice.namespace'>" + NewGLStr + "</ns:contenuto>";

                            IsRefreshDeferred = true;
                            parent.CreateNavigator().InsertAfter(NewGLStr);
                            IsRefreshDeferred = false;

                            // After InsertAfter on the parent, the parent's next sibling is the
                            // new wrapper. CurrentNode becomes the first gruppo_logico inside it,
                            // and stays unchanged if there is no sibling.
                            XmlNode newParent = parent.NextSibling;

                            if (newParent != null)
                                CurrentNode = newParent.SelectSingleNode("descendant::ns:gruppo_logico", NSMan) as XmlElement;

                            if (!string.IsNullOrEmpty(modGUID) && !ModifiedObjects.Contains(modGUID))
                            {
                                ModifiedObjects.Add(modGUID);
                            }

                            IsStructureModified = true;
                            OnPropertyChanged("Document");
                        }

                        // This runs whatever the parent's name, so for a parent that matched
                        // neither branch it only refocuses the existing CurrentNode.
                        if (IsEdit)
                            TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddAfterGL, with InsertBefore in both branches and PreviousSibling used to reach
        /// the new group or wrapper.
        /// </summary>
        private void AddBeforeGL(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("gruppo_logico"))
                {
                    XmlElement gl = n as XmlElement;
                    if (gl != null)
                    {
                        XmlElement parent = gl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                        if (parent.LocalName.Equals("campo_GL"))
                        {
                            History.Do(new Memento(Document));
                            String newGUID = Guid.NewGuid().ToString();
                            String modGUID = Guid.NewGuid().ToString();

                            string NewGLStr = Plugin.Artifacts.XML.Resources.campo_GL_gruppo_logico;
                            NewGLStr = string.Format(NewGLStr, newGUID, modGUID, EKBObj.codice, Settings["Tipo_GL_Default"], Settings["Tipo_OI_Default"]);

                            IsRefreshDeferred = true;
                            gl.CreateNavigator().InsertBefore(NewGLStr);
                            IsRefreshDeferred = false;

                            // The group inserted before gl is its previous sibling.
                            CurrentNode = gl.PreviousSibling as XmlElement;

                            if (!string.IsNullOrEmpty(modGUID) && !ModifiedObjects.Contains(modGUID))
                            {
                                ModifiedObjects.Add(modGUID);
                            }

                            IsStructureModified = true;
                            OnPropertyChanged("Document");
                        }
                        else if (parent.LocalName.Equals("contenuto"))
                        {
                            History.Do(new Memento(Document));

                            String newGUID = Guid.NewGuid().ToString();
                            String modGUID = Guid.NewGuid().ToString();

                            string NewGLStr = Plugin.Artifacts.XML.Resources.contenuto_gruppo_logico;
                            NewGLStr = string.Format(NewGLStr, newGUID, modGUID, EKBObj.codice, Settings["Tipo_GL_Default"], Settings["Tipo_OI_Default"]);

                            NewGLStr = "<ns:contenuto xmlns:ns='http://new.webservice.namespace'>" + NewGLStr + "</ns:contenuto>";

                            IsRefreshDeferred = true;
                            parent.CreateNavigator().InsertBefore(NewGLStr);
                            IsRefreshDeferred = false;

                            // The inserted wrapper now sits before the parent, so PreviousSibling
                            // reaches it.
                            XmlNode newParent = parent.PreviousSibling;

                            if (newParent != null)
                                CurrentNode = newParent.SelectSingleNode("descendant::ns:gruppo_logico", NSMan) as XmlElement;

                            if (!string.IsNullOrEmpty(modGUID) && !ModifiedObjects.Contains(modGUID))
                            {
                                ModifiedObjects.Add(modGUID);
                            }

                            IsStructureModified = true;
                            OnPropertyChanged("Document");
                        }

                        if (IsEdit)
                            TreeHelper.GiveFocus(CurrentNode);
                    }
                }
            }
        }

        /// <summary>
        /// The undo snapshot is taken before the recursive delete, so one undo brings back the
        /// group and any containers removed with it.
        /// </summary>
        private void DelGL(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("gruppo_logico"))
                {
                    XmlElement gl = n as XmlElement;
                    if (gl != null)
                    {
                        History.Do(new Memento(Document));
                        // The return value, which tells whether a replacement group was created,
                        // is not used here.
                        DeleteGLAncestors(gl);

                        // The artifact object is rebuilt from the edited XML so that it matches
                        // the DOM after the deletion.
                        _artifact = GetEKBFromXmlDocument();

                        IsStructureModified = true;
                        OnPropertyChanged("Document");
                    }
                }
            }
        }

        /// <summary>
        /// When the node is already first in its container nothing happens, and no Memento is
        /// recorded.
        /// </summary>
        private void MoveUpGL(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("gruppo_logico"))
                {
                    XmlElement gl = n as XmlElement;
                    if (gl != null)
                    {
                        // Under campo_GL the group itself swaps places with its previous sibling.
                        // Under contenuto the whole contenuto wrapper moves within the
                        // grandparent.
                        XmlElement parent = gl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                        if (parent.LocalName.Equals("campo_GL"))
                        {
                            if (gl.PreviousSibling != null)
                            {
                                History.Do(new Memento(Document));

                                IsRefreshDeferred = true;
                                // InsertBefore on a node already in the tree moves it. For
                                // example, children A, B, C with gl = B give B, A, C.
                                parent.InsertBefore(gl, gl.PreviousSibling);
                                IsRefreshDeferred = false;

                                IsStructureModified = true;
                                OnPropertyChanged("Document");

                                // CurrentNode is not changed by the move, so focus goes back to
                                // whatever was current before.
                                if (IsEdit) TreeHelper.GiveFocus(CurrentNode);

                                // Runs only after a move took place, and always with the moved
                                // group as the argument.
                                RemoveAllDescendantTablesFromHistory(n);
                            }
                        }
                        else if (parent.LocalName.Equals("contenuto"))
                        {
                            if (parent.PreviousSibling != null)
                            {
                                History.Do(new Memento(Document));

                                XmlElement grandParent = parent.ParentNode as XmlElement;

                                IsRefreshDeferred = true;
                                // The wrapper moves ahead of its previous sibling, and the group
                                // moves with it.
                                grandParent.InsertBefore(parent, parent.PreviousSibling);
                                IsRefreshDeferred = false;

                                IsStructureModified = true;
                                OnPropertyChanged("Document");

                                if (IsEdit) TreeHelper.GiveFocus(CurrentNode);

                                RemoveAllDescendantTablesFromHistory(n);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors MoveUpGL, using NextSibling and InsertAfter. Nothing happens when the node is
        /// already last.
        /// </summary>
        private void MoveDownGL(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("gruppo_logico"))
                {
                    XmlElement gl = n as XmlElement;
                    if (gl != null)
                    {
                        XmlElement parent = gl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                        if (parent.LocalName.Equals("campo_GL"))
                        {
                            if (gl.NextSibling != null)
                            {
                                History.Do(new Memento(Document));

                                IsRefreshDeferred = true;
                                // InsertAfter moves the group past its next sibling. For example,
                                // A, B, C with gl = B give A, C, B.
                                parent.InsertAfter(gl, gl.NextSibling);
                                IsRefreshDeferred = false;

                                IsStructureModified = true;
                                OnPropertyChanged("Document");

                                if (IsEdit) TreeHelper.GiveFocus(CurrentNode);

                                RemoveAllDescendantTablesFromHistory(n);
                            }
                        }
                        else if (parent.LocalName.Equals("contenuto"))
                        {
                            if (parent.NextSibling != null)
                            {
                                History.Do(new Memento(Document));

                                XmlElement grandParent = parent.ParentNode as XmlElement;

                                IsRefreshDeferred = true;
                                // The wrapper moves after its next sibling in the grandparent, and
                                // the group's content moves with it.
                                grandParent.InsertAfter(parent, parent.NextSibling);
                                IsRefreshDeferred = false;

                                IsStructureModified = true;
                                OnPropertyChanged("Document");

                                if (IsEdit) TreeHelper.GiveFocus(CurrentNode);

                                RemoveAllDescendantTablesFromHistory(n);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The group is copied as its OuterXml string, so later edits to the group do not change
        /// the clipboard entry.
        /// </summary>
        private void CopyGL(object node)
        {
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("gruppo_logico"))
                {
                    XmlElement gl = n as XmlElement;

                    if (gl != null)
                    {
                        // A Memento is pushed even though copying does not change Document.
                        History.Do(new Memento(Document));
                        // AddFirst puts the newest copy at the front of the shared list, which is
                        // where PasteGL reads from.
                        ZALVETIX.Author.Plugin.Artifacts.XML.Manager.GLClipboard.AddFirst(gl.OuterXml);
                    }
                }
            }
        }

        /// <summary>
        /// Pastes the most recent clipboard entry after the target, which may be a gruppo_logico or
        /// a riferimento_oi.
        /// </summary>
        private void PasteGL(object node)
        {
            // The converter pause is set before any check and is cleared near the end of the paste
            // branch.
            PauseTableConverter = true;
            XmlNode n = node as XmlNode;
            if (n != null && n.NodeType == XmlNodeType.Element)
            {
                if (n.LocalName.Equals("gruppo_logico") || n.LocalName.Equals("riferimento_oi"))
                {
                    History.Do(new Memento(Document));

                    // GLClipboard must hold at least one entry, because First.Value is read
                    // without a check.
                    string oxml = ZALVETIX.Author.Plugin.Artifacts.XML.Manager.GLClipboard.First.Value;
                    XmlElement gl = n as XmlElement;
                    XmlNode parent;
                    XmlNode gparent;

                    // The parent name is tested case-insensitively as a substring. Outside a
                    // campo_GL the fragment is wrapped in a contenuto with a default namespace and
                    // placed after the target's parent. Inside one it is placed directly after the
                    // target.
                    if (!gl.ParentNode.LocalName.ToLower().Contains("campo_gl"))
                    {
                        oxml = String.Format("<contenuto xmlns='http://new.webservice.namespace'>{0}</contenuto>", oxml);
                        gparent = gl.ParentNode.ParentNode;
                        parent = gl.ParentNode;
                    }
                    else
                    {
                        gparent = gl.ParentNode;
                        parent = gl;
                    }


                    IsRefreshDeferred = true;
                    // The deferral flag covers only building the node from the string. The insert
                    // that follows happens after the flag is cleared.
                    XmlNode clonedGL = ZALRANEX.Utils.NodeFromString(oxml, gl.OwnerDocument);
                    
                    IsRefreshDeferred = false;
                    gparent.InsertAfter(clonedGL, parent);

                    XmlNamespaceManager nsMan = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(gl);

                    // CurrentNode becomes the first gruppo_logico in the pasted fragment, or the
                    // fragment itself if it is one.
                    if (clonedGL != null)
                        CurrentNode = clonedGL.SelectSingleNode("descendant-or-self::ns:gruppo_logico", nsMan) as XmlElement;

                    //aggiorna i GUIDs
                    foreach (XmlNode ggl in clonedGL.SelectNodes("descendant-or-self::ns:gruppo_logico", nsMan))
                    {
                        XmlAttribute att = ggl.SelectSingleNode("@id", nsMan) as XmlAttribute;
                        if (att != null)
                            att.Value = System.Guid.NewGuid().ToString();
                    }

                    // Both message texts come from the translation table T. On yes, the pasted
                    // groups get mode="w" and each pasted riferimento_oi gets its ids renewed.
                    if (ZALRANEX.GUI.Utils.Messages.ZALRANEXMessageBoxYesNo(T["XML_MSG_OI_CNG_IDS"].CurrentValue, T["XML_MSG_OI_CNG_IDS_TITLE"].CurrentValue))
                    {
                        foreach (XmlNode ggl in clonedGL.SelectNodes("descendant-or-self::ns:gruppo_logico", nsMan))
                        {
                            (ggl as XmlElement).SetAttribute("mode", "w");
                        }

                        foreach (XmlNode oi in clonedGL.SelectNodes("descendant-or-self::ns:riferimento_oi", nsMan))
                        {
                            // Renewal runs before the id is read, so the id recorded next is the
                            // one present after RenewAllIdsInOI.
                            RenewAllIdsInOI (oi, false);

                            string modID = oi.SelectSingleNode("child::ns:id", NSMan).InnerText;
                            if (!string.IsNullOrEmpty(modID) && !ModifiedObjects.Contains(modID))
                            {
                                ModifiedObjects.Add(modID);
                            }
                        }
		            }
                    
                    IsStructureModified = true;
                    OnPropertyChanged("Document");

                    if (IsEdit)
                        TreeHelper.GiveFocus(CurrentNode);

                    PauseTableConverter = false;

                    // After the paste, an update runs only when SaveAsSUThenRefresh is set,
                    // CanUpdate allows it and the root element is not read-only.
                    if (SaveAsSUThenRefresh && CanUpdate() && !IsNodeReadOnly(Document.DocumentElement))
                            Update();
                }
            }
        }

        // Cancella ancestor se vuoti
        private bool DeleteGLAncestors(XmlNode gl)
        {
            // The result is true only if a replacement group was created at some level of the
            // recursion.
            bool retVal = false;
            XmlNode parent = gl.ParentNode;
            // The node is detached first, so the emptiness checks below see the parent without it.
            parent.RemoveChild(gl);
            IsStructureModified = true;

            // A campo_GL is never removed. Once its last group is gone it is refilled with a
            // freshly generated group.
            if (parent.LocalName.Equals("campo_GL"))
            {
                // HasChildNodes counts text and comment nodes as well, so a parent that still
                // holds whitespace nodes is not treated as empty.
                if (!parent.HasChildNodes)
                {
                    try
                    {
                        String newGUID = Guid.NewGuid().ToString();
                        String modGUID = Guid.NewGuid().ToString();

                        string NewGLStr = Plugin.Artifacts.XML.Resources.campo_GL_gruppo_logico;
                        NewGLStr = string.Format(NewGLStr, newGUID, modGUID, EKBObj.codice, Settings["Tipo_GL_Default"], Settings["Tipo_OI_Default"]);

                        // InnerXml parses the template and replaces the emptied content. If it
                        // throws, the catch leaves the campo_GL empty and the result false.
                        parent.InnerXml = NewGLStr;
                        retVal = true;

                        if (!string.IsNullOrEmpty(modGUID) && !ModifiedObjects.Contains(modGUID))
                        {
                            ModifiedObjects.Add(modGUID);
                        }

                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                }
            }
            else
            {
                // An empty parent of any other name is removed in turn, climbing until a parent
                // still has children or a campo_GL is reached. For example, a group that is the
                // only child of a contenuto removes that contenuto too.
                if (!parent.HasChildNodes)
                {
                    retVal = DeleteGLAncestors(parent);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Acts only when CurrentNode is inside or is a riferimento_oi. That node is stored in
        /// CurrentOI before the request is made.
        /// </summary>
        private void InserireOICanvas(string canvas)
        {
            if (this.CurrentNode != null && this.CurrentNode.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan) != null)
            {
                XmlNode n = this.CurrentNode.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan);
                if (n.LocalName.Equals("riferimento_oi"))
                {
                    CurrentOI = n;
                    // IsBusy is set here and not cleared in this method. The canvas popup is
                    // closed before the details request is handed to _oiDM along with this view
                    // model.
                    this.IsBusy = true;
                    this.CanvasPopupOpen = false;
                    _oiDM.GetOIDetails(canvas, "1", this);
                }
            }
        }

        // tabella alleato

        public void ExportTabella(XmlNode node)
        {
            if (node != null)
            {
                // Dispatcher.CurrentDispatcher is the calling thread's dispatcher. The export is
                // queued at Normal priority rather than run inline.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action
                (
                    () =>
                    {
                        // The path starts with //, so it tests whether any tabella in the node's
                        // whole document has an id, not only one below node.
                        if (node.SelectSingleNode("//ns:tabella/@id", GetNamespaceManager()) != null)
                        {
                            // The node's own markup is deserialized into a tabella. A null result
                            // ends the export silently.
                            tabella tab = tabella.Deserialize(node.OuterXml);

                            if (tab != null)
                            {
                                // The working directory is saved because file dialogs can change
                                // it, and it is restored after the dialog whether or not a file
                                // was chosen.
                                string
                                    curDir = Environment.CurrentDirectory;

                                var saveFileDialog = new Microsoft.Win32.SaveFileDialog()
                                {
                                    Filter = "Excel 2007/2010 (*.xlsx)|*.xlsx|All Files (*.*)|*.*",
                                    FileName = CurrentTabellaID + ".xlsx",
                                };
                                // ShowDialog returns a nullable bool, and only an explicit true
                                // continues.
                                bool? success = saveFileDialog.ShowDialog();
                                if (success == true)
                                {
                                    ExcelPackage pack = null;

                                    // The builder is chosen by artifact kind. If neither IsEKB nor
                                    // IsOI is set, no package is built and nothing is written.
                                    if (IsEKB)
                                    {
                                        pack = TabellaToExcel.EKBToExcel(tab, GetDocument());
                                    }
                                    else if (IsOI)
                                    {
                                        pack = TabellaToExcel.OIToExcel(tab, GetDocument());
                                    }

                                    if (pack != null)
                                    {
                                        TabellaToExcel.SaveExcelToFile(saveFileDialog.FileName, pack);
                                    }
                                }

                                Environment.CurrentDirectory
                                    = curDir;
                            }
                        }
                    }
                ), priority: DispatcherPriority.Normal);
            }
        }
        /// <summary>
        /// Uses the same guards as ExportTabella, but builds the workbook in memory and sends it
        /// through the mediator instead of writing a file.
        /// </summary>
        public void ExportTabellaLocal(XmlNode node)
        {
            if (node != null)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action
                (
                    () =>
                    {
                        if (node.SelectSingleNode("//ns:tabella/@id", GetNamespaceManager()) != null)
                        {
                            tabella tab = tabella.Deserialize(node.OuterXml);

                            if (tab != null)
                            {
                                // The Tabella view is requested first, and the package message is
                                // sent after it.
                                this.Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "Tabella", string.Empty });
                                if (IsEKB)
                                    this.Mediator.NotifyColleagues<ExcelPackage>("ZALRANEX.SendExcelPackage", TabellaToExcel.EKBToExcel(tab, GetDocument()));
                                else if (IsOI)
                                    this.Mediator.NotifyColleagues<ExcelPackage>("ZALRANEX.SendExcelPackage", TabellaToExcel.OIToExcel(tab, GetDocument()));
                            }
                        }
                    }
                ), priority: DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// The workbook is read on a BackgroundWorker, and the result is applied to the live
        /// document in RunWorkerCompleted.
        /// </summary>
        public void ImportTabella(XmlNode node)
        {
            if (node != null)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action
                (
                    () =>
                    {
                        // The directory is captured before the checks and restored at the end of
                        // the queued action, but only when the tabella id check passes.
                        string
                            curDir = System.Environment.CurrentDirectory;

                        if (node.SelectSingleNode("//ns:tabella/@id", GetNamespaceManager()) != null)
                        {
                            tabella tab = tabella.Deserialize(node.OuterXml);

                            if (tab != null)
                            {
                                // FilterIndex is 1-based, so 2 preselects All Files.
                                var ofd = new Microsoft.Win32.OpenFileDialog()
                                {
                                    Filter = "Excel 2007/2010 (*.xls*)|*.xls*|All Files (*.*)|*.*",
                                    FilterIndex = 2
                                };
                                bool? success = ofd.ShowDialog();
                                if (success == true)
                                {
                                    {
                                        // Before the worker starts, the UI is marked busy, tree
                                        // positions are recorded, validation is turned off and
                                        // table conversion is paused. The completion handler
                                        // undoes these.
                                        IsBusy = true;

                                        TreeHelper.SetPositions(this.ItemsControl);

                                        CanValidate = false;
                                        PauseTableConverter = true;

                                        BackgroundWorker
                                            worker = new BackgroundWorker();

                                        worker.DoWork
                                            += (sender, e) =>
                                                {
                                                    // simulare un ritardo
                                                    System.Threading.Thread.Sleep(1000);
                                                    // The import body runs inside this Invoke call, and
                                                    // its document is handed to the completion handler
                                                    // through e.Result.
                                                    Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action
                                                    (
                                                        () =>
                                                        {
                                                            try
                                                            {
                                                                XmlDocument
                                                                    importedDoc = null,
                                                                    sourceDoc = null;

                                                                // For an EKB, the source is a new document holding a
                                                                // copy of the enclosing riferimento_oi and sharing
                                                                // the namespace manager's NameTable. For an OI it is
                                                                // a deep clone of the whole document. In both cases
                                                                // the live document is not edited by the importer.
                                                                if (IsEKB)
                                                                {
                                                                    XmlNode oiNode = node.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", GetNamespaceManager());

                                                                    sourceDoc = new XmlDocument(GetNamespaceManager().NameTable);

                                                                    sourceDoc.AppendChild(ZALRANEX.Utils.NodeFromString(oiNode.OuterXml, sourceDoc));
                                                                }
                                                                else if (IsOI)
                                                                {
                                                                    sourceDoc = GetDocument().CloneNode(true) as XmlDocument;
                                                                }

                                                                // The resulting XmlDocument becomes e.Result. When
                                                                // it is null, the completion handler reports
                                                                // failure.
                                                                importedDoc = ZALVETIX.Imports.Exports.Tabella.ExcelToTabella.ImportOISTabella(ofd.FileName, sourceDoc, node, true);

                                                                e.Result = importedDoc;
                                                            }
                                                            catch (Exception)
                                                            {
                                                                // On an exception only the pause is lifted. e.Result
                                                                // stays unset, so the completion handler takes its
                                                                // failure branch.
                                                                PauseTableConverter = false;
                                                            }
                                                        }
                                                    ));

                                                };

                                        worker.RunWorkerCompleted
                                            += (sender, e) =>
                                            {
                                                try
                                                {
                                                    // The result is applied only when the worker was not
                                                    // cancelled, raised no error and produced an
                                                    // XmlDocument.
                                                    if (!e.Cancelled && e.Error == null && e.Result != null && e.Result is XmlDocument)
                                                    {
                                                        // Keeps conversion paused while the imported result
                                                        // is applied. The finally block below clears the
                                                        // pause in every case.
                                                        if (!PauseTableConverter)
                                                            PauseTableConverter = true;

                                                        XmlDocument xmlDoc = e.Result as XmlDocument;
                                                        object importedArtifact = null;
                                                        // The root element name decides what is replaced.
                                                        // EKB_piatto replaces the whole artifact.
                                                        // riferimento_oi either patches the matching
                                                        // references in an EKB or replaces the whole OI
                                                        // artifact.
                                                        if (xmlDoc.DocumentElement.LocalName.Equals("EKB_piatto"))
                                                        {
                                                            CanValidate = true;
                                                            // The result is deserialized against the namespace
                                                            // bound to the ns prefix, and only an EKB_piatto
                                                            // instance is assigned to ArtifactOBJ.
                                                            importedArtifact = ZALRANEX.Utils.DeserializeObject(xmlDoc.InnerXml, typeof(EKB_piatto), GetNamespaceManager().LookupNamespace("ns"));

                                                            if (importedArtifact != null)
                                                                if (importedArtifact is EKB_piatto)
                                                                {
                                                                    this.ArtifactOBJ = importedArtifact as EKB_piatto;

                                                                    //requires binding to an XmlNode
                                                                    TreeViewHelper.ResetTreePositions(this.ItemsControl, GetDocument(), this.TreeHelper);
                                                                }

                                                            IsStructureModified = true;
                                                        }
                                                        else if (xmlDoc.DocumentElement.LocalName.Equals("riferimento_oi"))
                                                        {
                                                            if (IsEKB)
                                                            {
                                                                // The imported reference's id selects the nodes to
                                                                // update, and its inner XML becomes their new
                                                                // content.
                                                                string importedOIid = xmlDoc.SelectSingleNode("ns:riferimento_oi/ns:id", GetNamespaceManager()).InnerText;
                                                                string importedOIXML = xmlDoc.DocumentElement.InnerXml;

                                                                IsRefreshDeferred = true;

                                                                // Every riferimento_oi in the live document with
                                                                // this id is overwritten. For example, an id that
                                                                // appears twice updates both places.
                                                                foreach (XmlNode nodeToRefresh in GetDocument().SelectNodes(string.Format("//ns:riferimento_oi[ns:id='{0}']", importedOIid), GetNamespaceManager()))
                                                                {
                                                                    nodeToRefresh.InnerXml = importedOIXML;
                                                                }

                                                                IsRefreshDeferred = false;

                                                                // Validation is turned back on and run immediately
                                                                // after the patch.
                                                                CanValidate = true;
                                                                Validate();

                                                                string modID = importedOIid;
                                                                if (!string.IsNullOrEmpty(modID) && !ModifiedObjects.Contains(modID))
                                                                {
                                                                    ModifiedObjects.Add(modID);
                                                                }
                                                                OnPropertyChanged("Document");
                                                            }
                                                            else
                                                            {
                                                                CanValidate = true;
                                                                // In OI mode the whole imported riferimento_oi
                                                                // becomes the new ArtifactOBJ, and tree positions
                                                                // are rebuilt from the document.
                                                                importedArtifact = ZALRANEX.Utils.DeserializeObject(xmlDoc.InnerXml, typeof(riferimento_oi), GetNamespaceManager().LookupNamespace("ns"));

                                                                if (importedArtifact != null)
                                                                {
                                                                    if (importedArtifact is riferimento_oi)
                                                                    {
                                                                        this.ArtifactOBJ = importedArtifact as riferimento_oi;

                                                                        //requires binding to an XmlNode
                                                                        TreeViewHelper.ResetTreePositions(this.ItemsControl, GetDocument(), this.TreeHelper);
                                                                    }
                                                                }

                                                                IsStructureModified = true;
                                                            }
                                                        }

                                                        // IsBusy is cleared here on success; an exception
                                                        // inside this try clears it in the catch below.
                                                        IsBusy = false;
                                                    }
                                                    else
                                                    {
                                                        // Reached when the worker was cancelled, raised an
                                                        // error or produced no document. The UI flags are
                                                        // restored and a failure message is shown.
                                                        CanValidate = true;
                                                        IsBusy = false;

                                                        ZALRANEX.GUI.Utils.Messages.ZALRANEXMessageBoxOKCancel("Table Import was unsuccessul.", "Unsuccessful Import");
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    // An exception while applying the result is handled
                                                    // in the same way as an unsuccessful import.
                                                    CanValidate = true;
                                                    IsBusy = false;

                                                    ZALRANEX.GUI.Utils.Messages.ZALRANEXMessageBoxOKCancel("Table Import was unsuccessul.", "Unsuccessful Import");
                                                }
                                                finally
                                                {
                                                    PauseTableConverter = false;
                                                }
                                            };

                                        // RunWorkerAsync returns at once. The queued action then
                                        // goes on to restore the directory without waiting for the
                                        // import to finish.
                                        worker.RunWorkerAsync();
                                    }
                                }
                            }

                            System.Environment.CurrentDirectory = curDir;
                        }
                    }
                ), priority: DispatcherPriority.Normal);
            }
        }
        #endregion
    }
}
