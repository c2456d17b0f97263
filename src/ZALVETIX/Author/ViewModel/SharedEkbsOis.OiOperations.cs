/*
 * Edits and synchronises riferimento_oi units inside the view model's XML document. It handles
 * pasting, duplicating, deleting, converting a unit into a gruppo_logico, renewing identifiers,
 * changing tag and language, reloading through and saving to the data manager, sending to the unit
 * refiner, and image references. Most commands take the node the user acted on and check that it
 * is a riferimento_oi element; several also require it to sit in a contenuto under a versione.
 * They then hand History a Memento of the document, change the DOM, add the unit id to
 * ModifiedObjects and raise a Document change. PasteOI and SaveOI queue their work on the
 * dispatcher, so they run after the caller returns. SaveOI moves ids between ModifiedObjects and
 * the two save-result lists.
 */
using ZALVETIX.Author.Converter.General;
using ZALVETIX.Author.DataModel;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALVETIX.Author.ViewModel;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using MimeSharp;
using System.Windows.Threading;
using System.Windows.Controls;
using ZALRANEX;
using ZALRANEX.Logger;
using ZALVETIX.Schema.OI;
using System.IO;

namespace ZALVETIX.Author.ViewModel
{
    public partial class SharedEkbsOis : XmlMementoBase
    {
		#region History

		/// <summary>
		/// Queues the paste on the current thread's dispatcher at Normal priority, so nothing is
		/// changed until the caller has returned. The copied markup is always the first entry of
		/// Manager.OIClipboard. In EKB mode the copy becomes a new block after the contenuto
		/// holding the clicked unit; in unit mode it replaces ArtifactOBJ. forceYes answers the
		/// identifier question with Yes without showing the dialog.
		/// </summary>
		private void PasteOI(object node, bool forceYes = false)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                // Held for the whole queued action and cleared as its last step, also when the
                // node check below fails.
                this.PauseTableConverter = true;

                XmlNode xnode = node as XmlNode;
                // Any other node skips every edit; only the pause flag is reset at the end.
                if (xnode != null && xnode.NodeType == XmlNodeType.Element && xnode.LocalName.Equals("riferimento_oi"))
                {
                    XmlElement xEl = xnode as XmlElement;
                    if (xEl != null)
                    {
                        // Validation is turned off while the document is being changed and run
                        // once at the end of the paste.
                        this.CanValidate = false;

                        if (this.IsEKB)
                        {
                            // The paste is only done for a unit whose parent is contenuto and
                            // grandparent is versione; the new markup goes in as a sibling of that
                            // contenuto, inside versione.
                            XmlElement parentEl = xEl.SelectSingleNode("parent::node()", GetNamespaceManager()) as XmlElement;
                            if (parentEl.LocalName.Equals("contenuto"))
                            {
                                XmlElement grandParentEl = parentEl.SelectSingleNode("parent::node()", GetNamespaceManager()) as XmlElement;
                                if (grandParentEl.LocalName.Equals("versione"))
                                {
                                    // The snapshot is taken before the insert, so it holds the
                                    // document without the pasted block.
                                    this.History.Do(new Memento(this.Document));
                                    // Set only around the insert and cleared right after the
                                    // forced collection below, whether or not parsing failed.
                                    this.IsRefreshDeferred = true;
                                    XmlNode addedOiNode = null;
                                    try
                                    {
                                        XmlDocumentFragment oiDocFragment = parentEl.OwnerDocument.CreateDocumentFragment();
                                        // Assigning InnerXml parses the clipboard text in the
                                        // context of this document. Malformed text throws, the
                                        // message goes to the console and addedOiNode stays null,
                                        // which later skips both the search branch and the
                                        // identifier question.
                                        oiDocFragment.InnerXml = Manager.OIClipboard.First.Value;
                                        // InsertAfter moves the fragment's children in after
                                        // parentEl, so parentEl.NextSibling is the first pasted
                                        // node; with several top-level nodes in the clipboard only
                                        // that first one is tracked in addedOiNode.
                                        grandParentEl.InsertAfter(oiDocFragment, parentEl);
                                        addedOiNode = parentEl.NextSibling;
                                        oiDocFragment = null;
                                    }
                                    catch(Exception ex) { System.Console.WriteLine(ex.Message); }
                                    // Forces a full collection and waits for pending finalizers
                                    // before the deferred refresh flag is released.
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                    this.IsRefreshDeferred = false;
                                    // After a successful insert the next sibling is the pasted
                                    // block and CurrentNode becomes its first riferimento_oi;
                                    // after a failed insert it is whatever followed the contenuto
                                    // before, if anything.
                                    if (parentEl.NextSibling != null)
                                    {
                                        this.CurrentNode = parentEl.NextSibling.SelectSingleNode("descendant::ns:riferimento_oi", GetNamespaceManager()) as XmlElement;
                                    }
                                    // Focus only moves in edit mode.
                                    if (IsEdit)
                                    {
                                        this.TreeHelper.GiveFocus(this.CurrentNode);
                                    }

                                    // The search covers only the pasted copy, so a copy marked
                                    // 'da_ricerca' takes this branch before the identifier
                                    // question is asked.
                                    XmlElement currentUnitEl = addedOiNode != null ? addedOiNode.SelectSingleNode("descendant-or-self::ns:riferimento_oi[@controllo = 'da_ricerca']", GetNamespaceManager()) as XmlElement : null;
                                    // A da_ricerca copy that lacks id or versione text passes this
                                    // test but fails the next one, so it gets neither a reload
                                    // through _oiDM nor the identifier question.
                                    if(currentUnitEl != null)
                                    {
                                        //don't ask to modify id and recover actual document from server
                                        if(currentUnitEl.HasAttribute("controllo") && !String.IsNullOrEmpty(currentUnitEl.GetAttribute("controllo")) && currentUnitEl.GetAttribute("controllo").Equals("da_ricerca") && currentUnitEl.SelectSingleNode("child::ns:id/text()", GetNamespaceManager()) != null && currentUnitEl.SelectSingleNode("child::ns:versione/text()", GetNamespaceManager()) != null)
                                        {
                                            // Get the actual version of the Dependency. Typically the first version as default
                                            String oiID = currentUnitEl.SelectSingleNode("child::ns:id/text()", GetNamespaceManager()).Value;
                                            // Both values are text nodes of direct children of the
                                            // pasted unit.
                                            String oiVersion = currentUnitEl.SelectSingleNode("child::ns:versione/text()", GetNamespaceManager()).Value;

                                            // CurrentOI is set and Document raised before the
                                            // request, as in RefreshOI; then the id, the version
                                            // and this view model go to _oiDM.GetOIDetails.
                                            this.CurrentOI = currentUnitEl;
                                            this.OnPropertyChanged("Document");

                                            _oiDM.GetOIDetails(oiID, oiVersion, this);
                                        }
                                    }
                                    else if(addedOiNode != null)
                                    {
                                        // A pasted copy not marked da_ricerca still carries its
                                        // source's ids, so the user chooses between giving it a
                                        // new identity and keeping the old one.
                                        MessageBoxResult res;
                                        if (forceYes)
                                            res = MessageBoxResult.Yes;
                                        else
                                            res = MessageBox.Show(T["XML_MSG_OI_CNG_ID"].CurrentValue, T["XML_MSG_OI_CNG_ID_TITLE"].CurrentValue, MessageBoxButton.YesNo);

                                        // Yes: the copy's riferimenti_ekb is reduced to the
                                        // current Codice, then the unit id and table ids are
                                        // regenerated and the new id is recorded in
                                        // ModifiedObjects. For example, codice entries A and B
                                        // with Codice C become just C.
                                        if (res == MessageBoxResult.Yes)
                                        {
                                            UpdateRiferimenti_ekb(addedOiNode, Codice, true);
                                            // keepOiIdUnchanged is false, so the unit id is
                                            // replaced as well as the table ids.
                                            RenewAllIdsInOI(addedOiNode, false);

                                            XmlNode oiNode = addedOiNode.SelectSingleNode("descendant-or-self::ns:riferimento_oi", NSMan);
                                            if (oiNode != null)
                                            {
                                                String oiID = oiNode.SelectSingleNode("child::ns:id", GetNamespaceManager()).InnerText;
                                                // The id is read after renewal, so the new GUID is
                                                // what gets recorded.
                                                if (!String.IsNullOrEmpty(oiID) && !ModifiedObjects.Contains(oiID))
                                                {
                                                    this.ModifiedObjects.Add(oiID);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No: ids stay as they are and Codice is appended to
                                            // the existing entries, so A and B with Codice C
                                            // become A, B, C.
                                            UpdateRiferimenti_ekb(addedOiNode, Codice, false);
                                        }
                                    }

                                    // These run whenever the location checks passed, even if the
                                    // insert itself failed; FakeBool is flipped on every such
                                    // paste.
                                    this.IsStructureModified = true;
                                    this.OnPropertyChanged("Document");
                                    this.FakeBool = !this.FakeBool;
                                }
                            }
                        }
                        else if (this.IsOI)
                        {
                            // In unit mode, the snapshot is taken of the whole GetDocument() document.
                            this.History.Do(new Memento(GetDocument()));

                            // The parser shares the name table of the GetNamespaceManager() manager and has no
                            // resolver, so external references in the pasted markup are not
                            // fetched.
                            XmlDocument oiDom = new XmlDocument(GetNamespaceManager().NameTable) { XmlResolver = null };
                            // Here the clipboard text has to be a single well-formed document,
                            // since LoadXml rejects several root elements.
                            oiDom.LoadXml(Manager.OIClipboard.First.Value);
                            // The //ns:riferimento_oi search takes the first unit anywhere in the
                            // loaded document, so any wrapping elements around it are dropped.
                            String oiInnerXml = oiDom.DocumentElement.SelectSingleNode("//ns:riferimento_oi", GetNamespaceManager()).OuterXml;

                            // CurrentNode is cleared before the artifact object is swapped.
                            this.CurrentNode = null;

                            // The markup is passed with the namespace bound to the ns prefix. A
                            // null result leaves ArtifactOBJ and the tree positions untouched.
                            Object obj = Utils.DeserializeObject(oiInnerXml, typeof(ZALVETIX.Schema.OI.riferimento_oi), GetNamespaceManager().LookupNamespace("ns"));
                            if (obj != null)
                            {
                                // Called before ArtifactOBJ is replaced; ResetTreePositions runs
                                // with the same ItemsControl and TreeHelper after the swap.
                                this.TreeHelper.SetPositions(this.ItemsControl);
                                ZALVETIX.Schema.OI.riferimento_oi riferimento_oi = obj as ZALVETIX.Schema.OI.riferimento_oi;                                    
                                // A da_ricerca unit is first replaced by what
                                // _oiDM.GetOIDetailsDaRicerca returns, and the identifier question
                                // then applies to that object.
                                if (riferimento_oi.controllo.Equals("da_ricerca"))
                                {
                                    // Get the actual version of the Dependency. Typically the first version as default
                                    riferimento_oi = this._oiDM.GetOIDetailsDaRicerca(riferimento_oi);

                                    MessageBoxResult res;
                                    if (forceYes)
                                        res = MessageBoxResult.Yes;
                                    else
                                        res = MessageBox.Show(T["XML_MSG_OI_CNG_ID"].CurrentValue, T["XML_MSG_OI_CNG_ID_TITLE"].CurrentValue, MessageBoxButton.YesNo);
                                    // In this branch IsStructureModified is set only on Yes;
                                    // answering No still swaps in the fetched object.
                                    if (res == MessageBoxResult.Yes)
                                    {
                                        // The schema-object overload renews the unit id, its mode
                                        // and its table ids on the object before it becomes
                                        // ArtifactOBJ.
                                        RenewAllIdsInOI(riferimento_oi);
                                        this.IsStructureModified = true;
                                    }

                                    this.ArtifactOBJ = riferimento_oi;
                                }
                                else
                                {
                                    MessageBoxResult res;
                                    if (forceYes)
                                        res = MessageBoxResult.Yes;
                                    else
                                        res = MessageBox.Show(T["XML_MSG_OI_CNG_ID"].CurrentValue, T["XML_MSG_OI_CNG_ID_TITLE"].CurrentValue, MessageBoxButton.YesNo);
                                    // In this branch the structure flag is set whatever the
                                    // answer.
                                    if (res == MessageBoxResult.Yes)
                                    {
                                        RenewAllIdsInOI(riferimento_oi);
                                    }
                                    this.IsStructureModified = true;
                                    this.ArtifactOBJ = riferimento_oi;
                                }

                                // Runs for both branches once ArtifactOBJ holds the new object.
                                TreeViewHelper.ResetTreePositions(this.ItemsControl, GetDocument(), TreeHelper);
                            }
                        }

                        // After a paste in either mode, an immediate Update follows when
                        // SaveAsSUThenRefresh is on, CanUpdate allows it and the document root is
                        // not read-only.
                        if (this.SaveAsSUThenRefresh && CanUpdate() && !IsNodeReadOnly(Document.DocumentElement))
                        {
                            Update();
                        }

                        this.CanValidate = true;
                        // Runs after CanValidate is restored, also when the EKB location checks
                        // failed and nothing was pasted.
                        this.Validate();
                    }
                }

                this.PauseTableConverter = false;
            }), DispatcherPriority.Normal, new object[] { });
        }

        /// <summary>
        /// Calls CopyOI right before PasteOI with forceYes set, so the copy gets fresh ids without
        /// a dialog. In EKB mode a copy marked da_ricerca is the exception: it is reloaded instead
        /// and never reaches that question. The paste itself is queued, so it runs after both calls
        /// have returned.
        /// </summary>
        private void DuplicateOI(object node)
        {
            this.CopyOI(node);
            this.PasteOI(node, true);
        }

        /// <summary>
        /// Works on the deserialised schema object rather than the DOM: the unit gets a new GUID id
        /// and mode "w", and tables get new GUID ids. Tables are renewed in the components of
        /// natura_OI.flusso, or, only when flusso is null, in the flusso_testo components of each
        /// box_ancorato under natura_OI.spaziale; the two layouts are never both visited.
        /// </summary>
        protected static void RenewAllIdsInOI(ZALVETIX.Schema.OI.riferimento_oi oi)
        {
            ((ZALVETIX.Schema.OI.RiferimentoOITipo)(oi)).id = System.Guid.NewGuid().ToString();
            oi.mode = "w";
            if (((ZALVETIX.Schema.OI.RiferimentoOITipo)(oi)).natura_OI.flusso != null)
            {
                foreach (ZALVETIX.Schema.OI.flussoComponente component in ((ZALVETIX.Schema.OI.RiferimentoOITipo)(oi)).natura_OI.flusso.componente)
                {
                    // Components without a tabella are left alone.
                    if (component.tabella != null)
                    {
                        component.tabella.id = System.Guid.NewGuid().ToString();
                    }                           
                }
            }
            else if (((ZALVETIX.Schema.OI.RiferimentoOITipo)(oi)).natura_OI.spaziale != null && ((ZALVETIX.Schema.OI.RiferimentoOITipo)(oi)).natura_OI.spaziale.box_ancorato != null)
            {
                foreach (ZALVETIX.Schema.OI.box_ancorato box in ((ZALVETIX.Schema.OI.RiferimentoOITipo)(oi)).natura_OI.spaziale.box_ancorato)
                {
                    // Boxes without contenuto or flusso_testo are skipped.
                    if (box.contenuto != null && box.contenuto.flusso_testo != null)
                    {
                        foreach (ZALVETIX.Schema.OI.flussoComponente component in box.contenuto.flusso_testo.componente)
                        {
                            if (component.tabella != null)
                            {
                                component.tabella.id = System.Guid.NewGuid().ToString();
                            }                                    
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Finds the first riferimenti_ekb at or below oiNode, creating one as the last child of
        /// oiNode itself when none exists, then appends one codice holding ekbCode. With
        /// removeAllNodes the existing codice entries are removed first, so ekbCode replaces them;
        /// without it ekbCode is added after the current entries.
        /// </summary>
        protected void UpdateRiferimenti_ekb(XmlNode oiNode, String ekbCode, bool removeAllNodes)
        {
            //Get the <riferimenti_ekb> node
            XmlNamespaceManager nsMgr = Utils.GetNamespaceManagerFromXmlNode(oiNode);
            // The ns prefix is bound to the same namespace URI the created elements use, so the
            // lookups match by namespace whatever prefix the source markup declared.
            nsMgr.AddNamespace("ns", "http://new.webservice.namespace");
            XmlNode nodeRif = oiNode.SelectSingleNode("descendant-or-self::ns:riferimenti_ekb", nsMgr);
            // The codice list is gathered before any change, from every riferimenti_ekb at or
            // below oiNode.
            XmlNodeList nodeRifCodList = oiNode.SelectNodes("descendant-or-self::ns:riferimenti_ekb/ns:codice", nsMgr);

            if (nodeRif == null)
            {
                // Created with the ns prefix and namespace so that a later lookup with nsMgr finds
                // it.
                nodeRif = oiNode.OwnerDocument.CreateElement("ns", "riferimenti_ekb", "http://new.webservice.namespace");
                oiNode.AppendChild(nodeRif);
            }

            if (removeAllNodes)
            {
                try
                {
                    foreach (XmlNode codiceNode in nodeRifCodList)
                    {
                        nodeRif.RemoveChild(codiceNode);
                    }
                }
                catch (Exception ee) { Console.WriteLine(ee.Message); }
            }

            // Added after the removal step, so with removeAllNodes it takes the place of the old
            // entries.
            XmlNode nodeRifCod = nodeRif.OwnerDocument.CreateElement("ns", "codice", "http://new.webservice.namespace");
                nodeRifCod.InnerText = ekbCode;
                nodeRif.AppendChild(nodeRifCod);
        }

        /// <summary>
        /// DOM counterpart of the schema-object overload. The first riferimento_oi at or below
        /// oiNode and its id child must both exist, otherwise nothing changes. The unit gets mode
        /// "w", a new GUID id unless keepOiIdUnchanged is set, and every tabella below oiNode with
        /// an id attribute gets a new GUID.
        /// </summary>
        protected void RenewAllIdsInOI(XmlNode oiNode, bool keepOiIdUnchanged = false)
        {
            XmlNode oiMainNode = oiNode.SelectSingleNode("descendant-or-self::ns:riferimento_oi", this.NSMan);
            if (oiMainNode == null)
            {
                return;
            }

            XmlNode oiIdNode = oiNode.SelectSingleNode("descendant-or-self::ns:riferimento_oi/ns:id", this.NSMan);
            if (oiIdNode == null)
            {
                return;
            }

            ((XmlElement)oiMainNode).SetAttribute("mode", "w");

            // _oldOiIdValue holds the new value only while InnerText is being assigned and is
            // empty again afterwards.
            if (!keepOiIdUnchanged)
            {
                String newOiIdValue = System.Guid.NewGuid().ToString();
                this._oldOiIdValue = newOiIdValue;
                oiIdNode.InnerText = newOiIdValue;
                this._oldOiIdValue = string.Empty;
            }

            // Refresh all the table IDs
            foreach (XmlNode nodeTable in oiNode.SelectNodes("descendant::ns:tabella", this.NSMan))
            {
                XmlAttribute attrTableId = (XmlAttribute)nodeTable.SelectSingleNode("@id", this.NSMan);
                if (attrTableId != null)
                {
                    // Tables without an id attribute are left as they are; no attribute is added.
                    attrTableId.Value = System.Guid.NewGuid().ToString();
                }
            }

        }

        /// <summary>
        /// Removes the whole contenuto around the clicked unit from its versione, after the same
        /// location checks as the paste. If the versione is left with no content, a fresh default
        /// unit is built from Resources.contenuto_riferimento_oi, so the versione keeps one unit.
        /// </summary>
        private void DelOI(object node)
        {
            XmlNode xnode = node as XmlNode;
            if (xnode != null && xnode.NodeType == XmlNodeType.Element && xnode.LocalName.Equals("riferimento_oi"))
            {
                XmlElement xEl = xnode as XmlElement;
                if (xEl != null)
                {
                    XmlElement parentEl = xEl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                    if (parentEl.LocalName.Equals("contenuto"))
                    {
                        XmlElement grandParentEl = parentEl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                        if(grandParentEl.LocalName.Equals("versione"))
                        {
                            // The snapshot precedes the removal, so it still contains the deleted
                            // block.
                            this.History.Do(new Memento(this.Document));
                            grandParentEl.RemoveChild(parentEl);
                            // Trim makes whitespace-only text count as empty; any remaining
                            // element, comment or other text keeps the versione as it is.
                            if (string.IsNullOrEmpty(grandParentEl.InnerXml.Trim()))
                            {
                                string newOiId = System.Guid.NewGuid().ToString();
                                DateTime time = DateTime.Now;
                                // The "s" format gives the sortable yyyy-MM-ddTHH:mm:ss pattern of
                                // local time, without an offset.
                                string newTime = String.Format("{0:s}", time);

                                string newAddedXml = Resources.contenuto_riferimento_oi;
                                // Template slots are, in order: new unit id, timestamp,
                                // EKBObj.codice and the Tipo_OI_Default setting.
                                newAddedXml = String.Format(newAddedXml, newOiId, newTime, EKBObj.codice, Settings["Tipo_OI_Default"]);

                                // Drops the leftover whitespace so the new markup is the only
                                // content.
                                grandParentEl.InnerXml = "";
                                this.IsRefreshDeferred = true;
                                // The navigator parses the string and appends the result as
                                // children of versione; the refresh is deferred only around this
                                // step.
                                grandParentEl.CreateNavigator().AppendChild(newAddedXml);
                                this.IsRefreshDeferred = false;

                                XmlNode addedNode = grandParentEl.SelectSingleNode("descendant::ns:riferimento_oi", NSMan);
                                if (addedNode != null)
                                {
                                    // The default unit's id is recorded and stays in
                                    // ModifiedObjects until a successful SaveOI of that id removes
                                    // it.
                                    String oiID = addedNode.SelectSingleNode("child::ns:id", NSMan).InnerText;
                                    if (!String.IsNullOrEmpty(oiID) && !ModifiedObjects.Contains(oiID))
                                    {
                                        this.ModifiedObjects.Add(oiID);
                                    }
                                }
                            }                            
                            this.IsStructureModified = true;
                            this.OnPropertyChanged("Document");
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Replaces the contenuto around the clicked unit with a new contenuto built from
        /// Resources.contenuto_gruppo_logico, after the same location checks. The old unit's
        /// content is not carried over: the template is filled only with a new group id, a new unit
        /// id, EKBObj.codice and the Tipo_GL_Default and Tipo_OI_Default settings.
        /// </summary>
        private void ChangeOItoGL(object node)
        {
            XmlNode xnode = node as XmlNode;
            if (xnode != null && xnode.NodeType == XmlNodeType.Element && xnode.LocalName.Equals("riferimento_oi"))
            {
                XmlElement xEl = xnode as XmlElement;
                if (xEl != null)
                {
                    XmlElement parentEl = xEl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                    if (parentEl.LocalName.Equals("contenuto"))
                    {
                        XmlElement grandParentEl = parentEl.SelectSingleNode("parent::node()", NSMan) as XmlElement;
                        if (grandParentEl.LocalName.Equals("versione"))
                        {
                            this.History.Do(new Memento(this.Document));

                            string newGLid = System.Guid.NewGuid().ToString();
                            string newOiId = System.Guid.NewGuid().ToString();

                            string newAddedXml = Resources.contenuto_gruppo_logico;
                            newAddedXml = String.Format(newAddedXml, newGLid, newOiId, EKBObj.codice, Settings["Tipo_GL_Default"], Settings["Tipo_OI_Default"]);
                            // The wrapper declares the ns prefix for the parse and provides the
                            // contenuto element that takes the old one's place.
                            newAddedXml = "<ns:contenuto xmlns:ns='http://new.webservice.namespace'>" + newAddedXml + "</ns:contenuto>";

                            IsRefreshDeferred = true;
                            XmlNode newNode = Utils.NodeFromString(newAddedXml, parentEl.OwnerDocument);
                            // The old contenuto is swapped out in one step while the refresh is
                            // deferred.
                            grandParentEl.ReplaceChild(newNode, parentEl);
                            IsRefreshDeferred = false;
                            
                            if (newNode != null)
                            {
                                // The new group becomes CurrentNode and gets focus in edit mode,
                                // and the new unit's id is recorded.
                                this.CurrentNode = newNode.SelectSingleNode("descendant::ns:gruppo_logico", NSMan) as XmlElement;

                                XmlNode addedNode = newNode.SelectSingleNode("descendant::ns:riferimento_oi", NSMan);
                                if (addedNode != null)
                                {
                                    String oiID = addedNode.SelectSingleNode("child::ns:id", NSMan).InnerText;
                                    if (!String.IsNullOrEmpty(oiID) && !ModifiedObjects.Contains(oiID))
                                    {
                                        this.ModifiedObjects.Add(oiID);
                                    }
                                }
                            }
                            this.IsStructureModified = true;
                            this.OnPropertyChanged("Document");

                            if (IsEdit)
                            {
                                this.TreeHelper.GiveFocus(this.CurrentNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renews the ids of many units with a single snapshot. The confirmation dialog is skipped
        /// when forceChange is set. Units in a read-only context are never changed.
        /// </summary>
        protected void ChangeAllOIIDs(bool forceChange = false, bool keepSharedUnits = false)
        {
            MessageBoxResult result = MessageBoxResult.Yes;
            if (!forceChange)
                result = MessageBox.Show(T["XML_MSG_OI_CNG_ALL_IDS"].CurrentValue, T["XML_MSG_OI_CNG_IDS_TITLE"].CurrentValue, MessageBoxButton.YesNo);
            if (result.Equals(MessageBoxResult.Yes))
            {
                XmlNodeList oiList;
                if(keepSharedUnits)
                    oiList = Document.SelectNodes("//ns:riferimento_oi[count(ns:riferimenti_ekb/ns:codice)=1]", NSMan);
                else
                    oiList = Document.SelectNodes("//ns:riferimento_oi", NSMan);

                // The three counts are only written to the console; they do not affect the loop.
                Console.WriteLine(oiList.Count);
                Console.WriteLine(Document.SelectNodes("//ns:riferimento_oi[count(ns:riferimenti_ekb/ns:codice)=1]", NSMan).Count);
                Console.WriteLine(Document.SelectNodes("//ns:riferimento_oi", NSMan).Count);

                // One snapshot covers the whole batch and is taken even when the list is empty.
                this.History.Do(new Memento(this.Document));
                foreach (XmlNode node in oiList)
                {
                    try
                    {
                        // A failure on one unit is logged and the loop goes on with the next.
                        if(!IsNodeInReadOnlyContext(node as XmlElement))
                        {
                            // Passed the unit itself, so only its own tables are renewed; the new
                            // id is then read back and recorded.
                            RenewAllIdsInOI(node);
                            string oiId = node.SelectSingleNode("child::ns:id", NSMan).InnerText;
                            if (!this.ModifiedObjects.Contains(oiId))
                            {
                                this.ModifiedObjects.Add(oiId);
                            }
                            this.IsStructureModified = true;
                        }
                    }
                    catch (Exception ex)
                    { EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message)); }
                }
                this.OnPropertyChanged("Document");
            }
        }

        /// <summary>
        /// Single-unit version of the batch renewal, refused for units in a read-only context. The
        /// snapshot is taken inside the try, so a failure after it still leaves that snapshot in
        /// History.
        /// </summary>
        private void ChangeOIID(object node)
        {
            XmlNode xnode = node as XmlNode;
            if (xnode != null && xnode.NodeType == XmlNodeType.Element && xnode.LocalName.Equals("riferimento_oi"))
            {
                XmlElement xEl = xnode as XmlElement;
                if (xEl != null && !IsNodeInReadOnlyContext(xEl))
                {
                    try
                    {
                        this.History.Do(new Memento(this.Document));                        
                        RenewAllIdsInOI(xEl);
                        string oiId = xEl.SelectSingleNode("child::ns:id", NSMan).InnerText;
                        // The id is read after renewal, so ModifiedObjects gets the new GUID.
                        if (!String.IsNullOrEmpty(oiId) && !ModifiedObjects.Contains(oiId))
                        {
                            this.ModifiedObjects.Add(oiId);
                        }
                        this.IsStructureModified = true;
                        this.OnPropertyChanged("Document");
                    }
                    catch (Exception ex)
                    {
                        EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Writes NewOITag into the first categoria below every riferimento_oi at or below the
        /// node, which may be a single unit or an element containing many, with one snapshot for
        /// all. Read-only units are skipped. The value is assigned as InnerXml and parsed as
        /// markup: text that is not well-formed throws, the catch logs it, and units handled before
        /// keep the new tag.
        /// </summary>
        private void ChangeOITag(object node)
        {
            XmlNode xnode = node as XmlNode;
            String tagValue = this.NewOITag;
            if (xnode != null && xnode.NodeType == XmlNodeType.Element)
            {
				try
				{
					
                    this.History.Do(new Memento(this.Document));
                    XmlNamespaceManager nsMgr = Utils.GetNamespaceManagerFromXmlNode(xnode);
                    // The selection uses a namespace manager built from the node itself, while the
                    // id lookups below use NSMan.
                    foreach (XmlNode oiNode in xnode.SelectNodes("descendant-or-self::ns:riferimento_oi", nsMgr))
                    {
                        XmlElement oiEl = oiNode as XmlElement;
                        if (!IsNodeReadOnly(oiEl))
                        {
                            XmlNode tagNode = oiEl.SelectSingleNode("descendant::ns:categoria", nsMgr);
                            if (tagNode != null)
                            {
                                tagNode.InnerXml = tagValue;
                            }

                            // The id is recorded even when the unit has no categoria to change.
                            string oiId = oiEl.SelectSingleNode("child::ns:id", NSMan).InnerText;
                            if (!String.IsNullOrEmpty(oiId) && !ModifiedObjects.Contains(oiId))
                            {
                                this.ModifiedObjects.Add(oiId);
                            }
                        }
                    }
                    this.OnPropertyChanged("Document");
                }
				catch (Exception ex) { EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message)); }
			}
		}

		/// <summary>
		/// Sets xml:lang to NewLang on every writable riferimento_oi at or below the node and on
		/// its direct natura_OI child, with one snapshot for all, and records each unit id.
		/// </summary>
		private void ChangeLang(object node)
		{
            XmlNode xnode = node as XmlNode;
            String value = this.NewLang;
            if (xnode != null && xnode.NodeType == XmlNodeType.Element)
            {
                try
                {
                    this.History.Do(new Memento(this.Document));
                    var nsMgr = Utils.GetNamespaceManagerFromXmlNode(xnode);
                    foreach (var oiNode in xnode.SelectNodes("descendant-or-self::ns:riferimento_oi", nsMgr))
                    {
                        XmlElement xEl = oiNode as XmlElement;
                        if (!IsNodeReadOnly(xEl))
                        {
                            xEl.SetAttribute("xml:lang", value);
                            string oiId = xEl.SelectSingleNode("child::ns:id", NSMan).InnerText;
                            if (!String.IsNullOrEmpty(oiId) && !ModifiedObjects.Contains(oiId))
                            {
                                this.ModifiedObjects.Add(oiId);
                            }

                            // Only a direct natura_OI child is updated; deeper elements keep their
                            // own xml:lang.
                            XmlNode natNode = xEl.SelectSingleNode("child::ns:natura_OI", NSMan);
                            if (natNode != null)
                            {
                                ((XmlElement)natNode).SetAttribute("xml:lang", value);
                            }
                        }
                    }
                    this.OnPropertyChanged("Document");
                }
                catch (Exception ex) { EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message)); }
			}
		}

		#endregion

		#region Dependencies(OIs)

		/// <summary>
		/// Asks _oiDM for the details of CurrentNode. Runs only when CurrentNode is a
		/// riferimento_oi with text in both its id and versione children; otherwise nothing
		/// happens.
		/// </summary>
		private void RefreshOI()
		{
            if (this.CurrentNode != null && this.CurrentNode.LocalName.Equals("riferimento_oi") 
                && this.CurrentNode.SelectSingleNode("child::ns:id/text()", NSMan) != null
                && this.CurrentNode.SelectSingleNode("child::ns:versione/text()", NSMan) != null)
            {
                // _tablesHistory is cleared before the request is made.
                this._tablesHistory.Clear();
                this.CurrentOI = this.CurrentNode;

                // Get the actual version of the Dependency. Typically the first version as default
                String oiID = CurrentOI.SelectSingleNode("child::ns:id/text()", NSMan).Value;
                String oiVersion = CurrentOI.SelectSingleNode("child::ns:versione/text()", NSMan).Value;

                // IsReloadingOI is set here and is not reset in this method.
                this.IsReloadingOI = true;

                OnPropertyChanged("Document");

                this._oiDM.GetOIDetails(oiID, oiVersion, this);
            }                        
		}

		/// <summary>
		/// Sends CurrentNode to the data manager at Background priority. The node is captured
		/// before queueing, so a selection change in between does not change what is saved. A
		/// missing or empty id returns early with IsBusy cleared.
		/// </summary>
		private void SaveOI()
		{
            XmlNode xnode = this.CurrentNode;
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                this.IsBusy = true;
                String oiID;
                if (xnode != null && xnode.NodeType == XmlNodeType.Element && xnode.LocalName.Equals("riferimento_oi"))
                {
                    try
                    {
                        oiID = "";
                        XmlNode xOiId = xnode.SelectSingleNode("descendant-or-self::ns:riferimento_oi/ns:id", GetNamespaceManager());
                        if(xOiId != null)
                        {
                            oiID = xOiId.InnerText;    
                        }
                        if (String.IsNullOrEmpty(oiID))
                        {
                            this.IsBusy = false;
                            return;
                        }

                        ZALVETIX.Schema.OI.OI oi = new ZALVETIX.Schema.OI.OI();

                        // The unit is wrapped in an ns:OI root with the namespace declared so it
                        // deserialises as an OI; a null result puts the id in
                        // UnsuccessfullySavedOIs.
                        object nodeDeserialized = Utils.DeserializeObject(
                        "<ns:OI xmlns:ns='http://new.webservice.namespace'>" + xnode.OuterXml + "</ns:OI>",
                        typeof(ZALVETIX.Schema.OI.OI));

                        if (nodeDeserialized != null)
                        {
                            //Try to send the OI update to the service and get a response string
                            string res = null;

                            // With AdvancedUnitHistoryEnabled the object goes to TryUpdateOI with
                            // Codice, and neither the result lists nor ModifiedObjects are touched
                            // here.
                            if (this.AdvancedUnitHistoryEnabled)
                            {
                                try
                                {
                                    oi = nodeDeserialized as ZALVETIX.Schema.OI.OI;
                                }
                                catch(Exception ex) { EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message)); }

                                //Notify the server of an existing dependency allowing it to save its previous state in the history db table
                                TryUpdateOI(Codice, oi);
                            }
                            else
                            {
                                try
                                {
                                    oi = nodeDeserialized as ZALVETIX.Schema.OI.OI;
                                    // Otherwise RestUpdateOI returns a response string; an
                                    // exception or a null response marks the id as unsuccessfully
                                    // saved.
                                    res = _oiDM.RestUpdateOI(oi);
                                }
                                catch (Exception ex)
                                {
                                    res = null;
                                    // lockHandle guards the two result lists in these branches.
                                    lock (this.lockHandle)
                                    {
                                        if (!this.UnsuccessfullySavedOIs.Contains(oiID))
                                            this.UnsuccessfullySavedOIs.Add(oiID);
                                    }
                                    EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                                }
                                if (res != null)
                                {
                                    lock (this.lockHandle)
                                    {
                                        // The lowercased response is tested against six fixed
                                        // phrases. Any match marks the save as failed; anything
                                        // else counts as success, which adds the id to
                                        // SuccessfullySavedOIs and removes it from
                                        // ModifiedObjects.
                                        if (res.ToLower().Contains("non è stato aggiornato") || res.ToLower().Contains("non è stato inserito") || res.ToLower().Contains("non può essere aggiornato") || res.ToLower().Contains("non ã¨ stato aggiornato") || res.ToLower().Contains("non ã¨ stato inserito") || res.ToLower().Contains("non puã² essere aggiornato"))
                                        {
                                            if (!this.UnsuccessfullySavedOIs.Contains(oiID))
                                                this.UnsuccessfullySavedOIs.Add(oiID);
                                        }
                                        else
                                        {
                                            if (!this.SuccessfullySavedOIs.Contains(oiID))
                                                this.SuccessfullySavedOIs.Add(oiID);

                                            if (!String.IsNullOrEmpty(oiID) && ModifiedObjects.Contains(oiID))
                                            {
                                                this.ModifiedObjects.Remove(oiID);
                                            }
                                        }
                                    }   
                                }
                                else
                                {
                                    lock (this.lockHandle)
                                    {
                                        // Update not successful
                                        if (!this.UnsuccessfullySavedOIs.Contains(oiID))
                                            this.UnsuccessfullySavedOIs.Add(oiID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!this.UnsuccessfullySavedOIs.Contains(oiID))
                                this.UnsuccessfullySavedOIs.Add(oiID);
                        }
                    }
                    catch (Exception ex)
                    {
                        // oiID is not definitely assigned inside the catch, so the id is read
                        // again from the node.
                        XmlNode xOiId = xnode.SelectSingleNode("descendant-or-self::ns:riferimento_oi/ns:id", GetNamespaceManager());
                        if(xOiId != null && !String.IsNullOrEmpty(xOiId.InnerText) && !this.UnsuccessfullySavedOIs.Contains(xOiId.InnerText))
                        {
                            this.UnsuccessfullySavedOIs.Add(xOiId.InnerText);
                        }
                        EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                    }
                }
                // Cleared on every path except the early return, which clears it itself.
                this.IsBusy = false;
            }), DispatcherPriority.Background, new object[] { });
        }

        #region Unit refiner
        /// <summary>
        /// Passes null, so in unit mode the id comes from the whole Document and in EKB mode Codice
        /// is sent.
        /// </summary>
        private void sendToUnitRefiner()
        {
            this.sendToUnitRefiner(null);
        }

        /// <summary>
        /// Sets IsBusy and subscribes the completion handler before starting the request; the
        /// handler unsubscribes itself. For unit mode or a clicked riferimento_oi, the unit id goes
        /// as the second argument with null first; in EKB mode Codice goes first with null second.
        /// </summary>
        private void sendToUnitRefiner(object node)
        {
            // Indicate busy status
            this.IsBusy = true;

            // Hook up event
            this._glossaryDM.GenerateRuWbAsyncCompleted += this.GlossaryDM_GenerateRuWbAsyncCompleted;

            try
            {
                XmlNode xnode = node as XmlNode;

                // IsOI wins even when a node is given: the id is then looked up from that node,
                // whatever kind it is.
                if (this.IsOI || (xnode != null && xnode.NodeType == XmlNodeType.Element && xnode.LocalName.Equals("riferimento_oi")))
                {
                    // If the lookup throws, the catch clears the busy flag, but the handler
                    // stays subscribed.
                    XmlNode unitNode = xnode ?? this.Document;
                    this._glossaryDM.GenerateRuWbAsync(null, unitNode.SelectSingleNode("descendant-or-self::ns:riferimento_oi/ns:id/text()", NSMan).Value);
                }
                else if (this.IsEKB)
                {
                    this._glossaryDM.GenerateRuWbAsync(Codice, null);
                }
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        /// <summary>
        /// Detaches itself first, so each send yields one message box even though every call to
        /// sendToUnitRefiner subscribes again. The success text includes the returned job id.
        /// IsBusy is cleared before the modal box is shown.
        /// </summary>
        private void GlossaryDM_GenerateRuWbAsyncCompleted(Boolean success, String jobId)
        {
            this._glossaryDM.GenerateRuWbAsyncCompleted -= this.GlossaryDM_GenerateRuWbAsyncCompleted;

            String message;
            MessageBoxImage image;


            if (success)
            {
                message = string.Format("Successfully sent to Unit Refiner.\nJobID: {0}", jobId);
                image = MessageBoxImage.Asterisk;
            }
            else
            {
                message = string.Format("Error sending to Unit Refiner.", DateTime.Now);
                image = MessageBoxImage.Hand;
            }

            this.IsBusy = false;
            MessageBox.Show(message, "", MessageBoxButton.OK, image);
        }
        #endregion

        /// <summary>
        /// Use an Open File Dialog to find the replacement image file
        /// </summary>
        /// <param name="node"></param>
        private void BrowseImg(XmlNode node)
        {
            if (node != null && node.LocalName.Equals("href"))
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

                if (File.Exists(this.Percorso))
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(this.Percorso);
                }

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.Percorso = openFileDialog.FileName;
                    XmlAttribute xAttr = node as XmlAttribute;

                    if (xAttr.LocalName.Equals("href"))
                    {
                        this.History.Do(new Memento(this.Document));

                        Uri file = new Uri(this.Percorso);
                        string absoluteUri = file.AbsoluteUri;
                        this.History.Do(new Memento(this.Document));
                        xAttr.Value = absoluteUri;

                        // The id comes from the nearest riferimento_oi ancestor of the href node.
                        string oiId = node.SelectSingleNode("ancestor::ns:riferimento_oi", NSMan).SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!String.IsNullOrEmpty(oiId) && !this.ModifiedObjects.Contains(oiId))
                        {
                            this.ModifiedObjects.Add(oiId);
                        }

                        this.OnPropertyChanged("Document");
                    }
                }
            }

        }


        /// <summary>
        /// Drops the cached bitmap for the href value through
        /// ImageHrefToBitmapImageDeferredConverter before flipping RefreshImageFlag, so a reload
        /// that follows the flip does not get the old copy from that cache.
        /// </summary>
        private void RefreshImage(XmlNode node)
        {
            XmlAttribute xAttr = node as XmlAttribute;

            if (xAttr.LocalName.Equals("href"))
            {
                ImageHrefToBitmapImageDeferredConverter.RemoveImageFromCache(xAttr.Value);
                RefreshImageFlag = !RefreshImageFlag;
            }
        }

        /// <summary>
        /// Update an OI in Selector instance, when its properties changes in the Editor based on the OI id
        /// </summary>
        /// <param name="node">The OI node to update</param>
        private void UpdateOIInSelector(object node)
        {
            // The id text is sent under the Selector UpdateOIs message as the only element of the
            // argument array; a unit without id text throws, and the exception goes to l.error.
            XmlNode xnode = node as XmlNode;
            if (xnode != null && xnode.NodeType == XmlNodeType.Element && xnode.LocalName.Equals("riferimento_oi"))
            {
                XmlElement xEl = xnode as XmlElement;
                if (xEl != null)
                {
                    try
                    {
                        var id = xEl.SelectSingleNode("child::ns:id/text()", NSMan).Value;
                        this.Mediator.NotifyColleagues<Object>("ZALVETIX.Author.Communication.Selector.UpdateOIs", new Object[] { id });
                    }
                    catch (Exception e)
                    {
                        this.l.error(e, string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
                    }
                }
            }
        }
        #endregion
    }
}
