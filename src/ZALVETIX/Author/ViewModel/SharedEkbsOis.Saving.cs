/*
 * Tracks edits to the loaded XML document and saves them. The three node-change handlers look at
 * inserted, changed and removed nodes. An edit inside a riferimento_oi element queues that
 * reference's id in ModifiedObjects, while other edits under EKB_piatto set IsStructureModified.
 * UpdateEKB reads these two pieces of state: a structural change sends the whole EKB, and
 * otherwise each queued OI is serialized from the document and saved, either as one batch through
 * the unit-history path or as separate background dispatcher operations. Save outcomes go into
 * SuccessfullySavedOIs and UnsuccessfullySavedOIs under lockHandle and decrement ActiveSavings,
 * and both lists are cleared ten seconds after the last addition; creation and duplication methods
 * build a new document and hand it on through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Xml;

using ZALRANEX;
using ZALRANEX.Logger;
using ZALRANEX.GUI.Utils;

using ZALVETIX.Author.DataModel;
using ZALVETIX.Author.ViewModel.ViewModelHelper;

using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.OI;

namespace ZALVETIX.Author.ViewModel
{
    public partial class SharedEkbsOis : XmlMementoBase
    {
        protected override void Document_NodeInserted(object sender, XmlNodeChangedEventArgs e)
        {
            base.Document_NodeInserted(sender, e);

            XmlNode node = e.Node;
            // Selecting "/" yields the root the node belongs to; the comparison below drops events
            // for nodes whose root is not this.Document.
            XmlNode owner = node.SelectSingleNode("/", NSMan);

            // Nothing is recorded while IsRefreshDeferred is true, so edits made in that state
            // never reach ModifiedObjects or IsStructureModified.
            if (!IsRefreshDeferred && owner == this.Document)
            {
                // A whole contenuto or gruppo_logico subtree can carry many OI references at once,
                // so each one is queued and the structure is marked modified regardless of
                // read-only status.
                if (node.LocalName.Equals("contenuto") || node.LocalName.Equals("gruppo_logico"))
                {
                    // descendant-or-self covers the inserted node itself as well as references
                    // nested at any depth inside it.
                    var referenceNodes = node.SelectNodes("descendant-or-self::ns:riferimento_oi", NSMan);
                    foreach (XmlNode refOi in referenceNodes)
                    {
                        // Read-only references are not queued for saving, but IsStructureModified
                        // below is still set for the insertion.
                        if (IsNodeReadOnly(refOi as XmlElement) == false)
                        {
                            // Each riferimento_oi is expected to have an ns:id child; its text is
                            // the key used in ModifiedObjects and in the save queries of
                            // UpdateEKB.
                            string refOiId = refOi.SelectSingleNode("child::ns:id", NSMan).InnerText;

                            // Empty ids are never queued, and the Contains check keeps each id in
                            // ModifiedObjects at most once.
                            if (!string.IsNullOrEmpty(refOiId) && !ModifiedObjects.Contains(refOiId))
                            {
                                ModifiedObjects.Add(refOiId);
                            }
                        }
                    }
                    IsStructureModified = true;
                }
                else if (node.LocalName.Equals("riferimento_oi"))
                {
                    // A single reference inserted directly is handled the same way as one found
                    // inside a larger subtree.
                    if (IsNodeReadOnly(node as XmlElement) == false)
                    {
                        var refOiId = node.SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!string.IsNullOrEmpty(refOiId) && !ModifiedObjects.Contains(refOiId))
                        {
                            ModifiedObjects.Add(refOiId);
                        }
                    }
                    IsStructureModified = true;
                }
                else
                {
                    // Any other node: if it sits inside a reference, only that OI is queued;
                    // otherwise, if it lies under EKB_piatto, the structure is marked. A node
                    // outside both changes nothing.
                    XmlNode parentRefOi = node.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan);
                    if (parentRefOi != null)
                    {
                        if (IsNodeReadOnly(parentRefOi as XmlElement) == false)
                        {
                            string refOiId = parentRefOi.SelectSingleNode("child::ns:id", NSMan).InnerText;

                            if (!string.IsNullOrEmpty(refOiId)
                                && !ModifiedObjects.Contains(refOiId))
                            {
                                ModifiedObjects.Add(refOiId);
                            }
                        }
                    }
                    else
                    {
                        // Reached only when no enclosing riferimento_oi exists, so edits inside a
                        // reference never set the structure flag from this branch.
                        var parentEKB = node.SelectSingleNode("ancestor-or-self::ns:EKB_piatto", NSMan);
                        if (parentEKB != null)
                        {
                            IsStructureModified = true;
                        }
                    }
                }
            }
        }

        protected override void Document_NodeChanged(object sender, XmlNodeChangedEventArgs e)
        {
            base.Document_NodeChanged(sender, e);

            XmlNode node = e.Node;
            // Text changes are reported on the text node itself, so the node is moved up to its
            // element (or, for attribute text, to the attribute's OwnerElement) before the
            // ancestor and id checks run.
            if (node.NodeType == XmlNodeType.Text)
            {
                if (node.ParentNode.NodeType == XmlNodeType.Attribute)
                {
                    node = ((XmlAttribute)node.ParentNode).OwnerElement;
                }
                else if (node.ParentNode.NodeType == XmlNodeType.Element)
                {
                    node = node.ParentNode;
                }
            }

            // Same root check as for insertion: only nodes in this.Document are tracked.
            XmlNode owner = node.SelectSingleNode("/", NSMan);

            if (!IsRefreshDeferred && owner == this.Document)
            {
                // An edit inside a reference queues only that OI; an edit elsewhere under
                // EKB_piatto marks the structure.
                XmlNode parentRefOi = node.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan);
                if (parentRefOi != null)
                {
                    if (IsNodeReadOnly(parentRefOi as XmlElement) == false)
                    {
                        string refOiId = parentRefOi.SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!string.IsNullOrEmpty(refOiId) && !ModifiedObjects.Contains(refOiId))
                        {
                            ModifiedObjects.Add(refOiId);
                        }
                    }
                }
                else
                {
                    var parentEKB = node.SelectSingleNode("ancestor-or-self::ns:EKB_piatto", NSMan);
                    if (parentEKB != null)
                    {
                        IsStructureModified = true;
                    }
                }

                // Editing a reference's id changes which OI the EKB points to, so it also counts
                // as a structure change. The event fires after the change, so the id queued above
                // is the new value; for example, changing "A" to "B" queues "B" and sets the flag.
                if (node.LocalName.Equals("id") && node.ParentNode.LocalName.Equals("riferimento_oi"))
                {
                    IsStructureModified = true;
                }
            }
        }

        protected override void Document_NodeRemoved(object sender, XmlNodeChangedEventArgs e)
        {
            base.Document_NodeRemoved(sender, e);

            XmlNode node = e.Node;
            XmlNode oldParent = e.OldParent;

            // Without a previous parent there is no place in the document to attribute the removal
            // to.
            if (oldParent == null)
                return;

            // The removed node is already detached, so the search starts from its old parent;
            // removed attribute text is mapped to the attribute's element.
            if (node.NodeType == XmlNodeType.Text && oldParent.NodeType == XmlNodeType.Attribute)
            {
                oldParent = ((XmlAttribute)oldParent).OwnerElement;
            }

            // Only removals from this.Document are tracked.
            XmlNode owner = oldParent.SelectSingleNode("/", NSMan);

            if (!IsRefreshDeferred && owner == this.Document)
            {
                // Removing a whole riferimento_oi from a contenuto finds no reference ancestor
                // from the old parent, unless that parent is itself inside a reference, so it
                // falls through to the EKB_piatto check and marks the structure instead of queuing
                // the id.
                XmlNode parentRefOi = oldParent.SelectSingleNode("ancestor-or-self::ns:riferimento_oi", NSMan);
                if (parentRefOi != null)
                {
                    if (IsNodeReadOnly(parentRefOi as XmlElement) == false)
                    {
                        string refOiId = parentRefOi.SelectSingleNode("child::ns:id", NSMan).InnerText;
                        if (!string.IsNullOrEmpty(refOiId) && !ModifiedObjects.Contains(refOiId))
                        {
                            ModifiedObjects.Add(refOiId);
                        }
                    }
                }
                else
                {
                    var parentEKB = oldParent.SelectSingleNode("ancestor-or-self::ns:EKB_piatto", NSMan);
                    if (parentEKB != null)
                    {
                        IsStructureModified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the XML for an empty EKB by filling the numbered placeholders of the ekb template
        /// resource. The two workflow state names stay empty unless every level from the workflow
        /// pallet down to newPallet's lifeCycleState or workingState is present.
        /// </summary>
        protected string getNewEKBXml()
        {
            DateTime now = DateTime.Now;
            // The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss in local time with no
            // offset.
            string nowString = string.Format("{0:s}", now);

            string stateName = "";
            string wStateName = "";

            // ContainsKey guards the indexer. The "as" cast below yields null if the pallet is of
            // another type, and that leaves both names empty.
            if (Settings.ConfigurationPallets.ContainsKey("ZALRANEX-PIM_Settings_Workflow") && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null)
            {
                var workflowSettings = Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] as ZALVETIX.Schema.ConfigurationPallet.WorkflowSettings;
                if (workflowSettings != null && workflowSettings.pallet != null && workflowSettings.pallet.defaultValues != null)
                {
                    var wfDefaultValues = workflowSettings.pallet.defaultValues;
                    if (wfDefaultValues.newPallet != null && wfDefaultValues.newPallet.lifeCycleState != null)
                    {
                        stateName = wfDefaultValues.newPallet.lifeCycleState.name;
                    }
                    if (wfDefaultValues.newPallet != null && wfDefaultValues.newPallet.workingState != null)
                    {
                        wStateName = wfDefaultValues.newPallet.workingState.name;
                    }
                }
            }

            // string.Format fills placeholders by position, so the argument order must match the
            // template: Settings["Mandante"], timestamp, two fresh GUIDs, the three default types,
            // working state, then lifecycle state.
            return string.Format(
                    ZALVETIX.Author.Plugin.Artifacts.XML.Resources.ekb,
                    Settings["Mandante"],
                    nowString,
                    Guid.NewGuid().ToString(),
                    Guid.NewGuid().ToString(),
                    Settings["Tipo_GL_Default"],
                    Settings["Tipo_OI_Default"],
                    Settings["Tipo_Pallet_Default"],
                    wStateName,
                    stateName);
        }

        /// <summary>
        /// Replaces the current document with a new one built from the template and resets all save
        /// tracking so the new EKB starts clean.
        /// </summary>
        public void AddNewEKB()
        {
            ResponseUpdateEKB = "";
            SuccessfullySavedOIs.Clear();
            UnsuccessfullySavedOIs.Clear();

            XmlDocument newDoc = new XmlDocument();
            // With a null XmlResolver, LoadXml resolves no external DTDs or entities.
            newDoc.XmlResolver = null;


            // Registers the "ns" prefix that every XPath query in this class uses; it is added
            // before the document is loaded and the handlers start running.
            NSMan.AddNamespace("ns", "http://new.webservice.namespace");

            newDoc.LoadXml(getNewEKBXml());

            Document = newDoc;
            _artifact = GetEKBFlateFromXmlDocument();

            // With OriginalEKBCode empty, UpdateEKB sees a non-empty Codice as differing and runs
            // the existence check before any save.
            this.OriginalEKBCode = "";
            ModifiedObjects.Clear();
            // The new EKB counts as a structural change, so the first save sends the whole EKB
            // rather than individual OIs.
            IsStructureModified = true;
            History.Clear();
            OnLoad();
            // Set after OnLoad, so this value overrides whatever OnLoad sets for CanRefresh.
            CanRefresh = false;
        }

        /// <summary>
        /// Clears _tablesHistory and asks _ekbDM for the details of EKBObj.codice. Nothing is
        /// returned here; the details arrive through the data model.
        /// </summary>
        public void RefreshEKB()
        {
            _tablesHistory.Clear();
            _ekbDM.RestGetEKBDetails(EKBObj.codice);
        }

        /// <summary>
        /// Saves pending edits through one of four routes: an existence check when the code has
        /// changed, a full EKB update when IsStructureModified is set, per-OI saves when only
        /// ModifiedObjects has entries, or nothing. Any exception is logged and clears IsBusy.
        /// </summary>
        public void UpdateEKB()
        {
            try
            {

                // The artifact is rebuilt from the document before the early returns, so it
                // reflects the current XML even when nothing is saved.
                _artifact = GetEKBFlateFromXmlDocument();

                if (EKBObj == null)
                {
                    IsBusy = false;
                    return;
                }

                ResponseUpdateEKB = string.Empty;

                SuccessfullySavedOIs.Clear();
                UnsuccessfullySavedOIs.Clear();

                // An EKB without a code cannot be saved; IsBusy is released and the pending state
                // is kept.
                if (string.IsNullOrEmpty(EKBObj.codice))
                {

                    IsBusy = false;
                    return;
                }

                // A changed code is checked first. The save continues in EKBExists_Received,
                // subscribed here. Background priority lets pending UI work run before the request
                // is sent.
                if (OriginalEKBCode != Codice)
                {
                    ZALVETIX.Author.DataModel.EKB.EKBExistsReceived += EKBExists_Received;
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                        new Action
                        (() =>
                        {
                            _ekbDM.GetEKBExists(Codice);
                        }
                        ), System.Windows.Threading.DispatcherPriority.Background);
                }
                else
                {
                    if (RefreshAfterSave || SaveAsSUThenRefresh)
                    {
                        //Consente di salvare le posizioni dei nodi nelle XMLAttribute
                        TreeHelper.SetPositions(ItemsControl);
                    }

                    // A structure change takes precedence: the whole EKB is sent, and the OI ids
                    // stay in ModifiedObjects on this route.
                    if (IsStructureModified)
                    {
                        IsUpdate = true;
                        // IsBusy is released before TryUpdateEKB because that method may open the
                        // history dialog.
                        if(AdvancedUnitHistoryEnabled)
                        {
                            IsBusy = false;
                            TryUpdateEKB();
                        }
                        else
                        {
                            _ekbDM.RestUpdateEKB(EKBObj);
                        }
                    }
                    else if (ModifiedObjects.Count > 0)
                    {
                        // Drops queued ids whose reference no longer exists in the document. The
                        // cursor loop ends when CurrentItem becomes null, which is immediate for
                        // an empty collection.
                        ModifiedObjects.MoveFirst();
                        while (ModifiedObjects.CurrentItem != null)
                        {
                            // The id is placed into the XPath literally and matched against the
                            // text of the reference's id child.
                            XmlNode _rifOINode = Document.SelectSingleNode(string.Format("//ns:riferimento_oi[ns:id='{0}']", ModifiedObjects.CurrentItem), NSMan);

                            if (_rifOINode == null)
                                ModifiedObjects.RemoveCurrent();

                            ModifiedObjects.MoveNext();
                        }

                        if (ModifiedObjects.Count > 0)
                        {
                            // successOnSaving starts true and any failure sets it false.
                            // ActiveSavings counts outstanding saves, and each id is decremented
                            // exactly once on its own path. For example, with 3 ids and one failed
                            // deserialization, it is 2 after the loop and TryUpdateOIs settles the
                            // other two.
                            successOnSaving = true;
                            ActiveSavings = ModifiedObjects.Count;

                            if (AdvancedUnitHistoryEnabled)
                            {
                                // The unit-history route collects every OI into one list and hands
                                // the list to TryUpdateOIs together.
                                var toSaveOIS = new System.Collections.Generic.List<ZALVETIX.Schema.OI.OI>();
                                foreach (var savedOI in ModifiedObjects)
                                {
                                    XmlNode _rifOINode = Document.SelectSingleNode(string.Format("//ns:riferimento_oi[ns:id='{0}']", savedOI), NSMan);

                                    if (_rifOINode != null)
                                    {
                                        try
                                        {
                                            ZALVETIX.Schema.OI.OI toSaveOI = new ZALVETIX.Schema.OI.OI();
                                            // The reference XML is wrapped in an ns:OI root that
                                            // declares the namespace inline, so it can be
                                            // deserialized on its own into an OI object.
                                            var obj = ZALRANEX.Utils.DeserializeObject("<ns:OI xmlns:ns='http://new.webservice.namespace'>" + _rifOINode.OuterXml + "</ns:OI>", typeof(ZALVETIX.Schema.OI.OI));
                                            if (obj != null)
                                            {
                                                toSaveOI = obj as ZALVETIX.Schema.OI.OI;
                                                // mandante is set from Settings["Mandante"] on this
                                                // batch route; the per-OI route below sends the
                                                // deserialized value unchanged.
                                                toSaveOI.riferimento_oi.mandante = Settings["Mandante"];
                                                toSaveOIS.Add(toSaveOI);
                                            }
                                            else
                                            {
                                                // The lock is used because the same lists and
                                                // counters are also updated from the dispatched save
                                                // callbacks.
                                                lock (lockHandle)
                                                {
                                                    if (!UnsuccessfullySavedOIs.Contains(savedOI))
                                                        UnsuccessfullySavedOIs.Add(savedOI);
                                                    successOnSaving = false;
                                                    ActiveSavings--;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            lock (lockHandle)
                                            {
                                                if (!UnsuccessfullySavedOIs.Contains(savedOI))
                                                    UnsuccessfullySavedOIs.Add(savedOI);
                                                successOnSaving = false;
                                                ActiveSavings--;
                                            }
                                            EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                                        }
                                    }
                                    else
                                    {
                                        lock (lockHandle)
                                        {
                                            if (!UnsuccessfullySavedOIs.Contains(savedOI))
                                                UnsuccessfullySavedOIs.Add(savedOI);
                                            successOnSaving = false;
                                            ActiveSavings--;
                                        }
                                    }
                                }
                                // IsBusy is cleared before TryUpdateOIs, which may open the
                                // history dialog.
                                IsBusy = false;
                                TryUpdateOIs(Codice, toSaveOIS);
                            }
                            else
                            {
                                // Without unit history, each id gets its own Background dispatcher
                                // operation. The id is passed as the callback argument, so each
                                // callback works on its own value.
                                foreach (var savedOI in ModifiedObjects)
                                {
                                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                                        new Action<string>
                                        ((savingOiId) =>
                                        {
                                            // The document is queried again inside the callback
                                            // because it runs later and the reference may have
                                            // been removed in the meantime.
                                            XmlNode _rifOINode = Document.SelectSingleNode(string.Format("//ns:riferimento_oi[ns:id='{0}']", savingOiId), NSMan);

                                            if (_rifOINode != null)
                                            {
                                                try
                                                {
                                                    ZALVETIX.Schema.OI.OI toSaveOI = new ZALVETIX.Schema.OI.OI();
                                                    var obj = ZALRANEX.Utils.DeserializeObject("<ns:OI xmlns:ns='http://new.webservice.namespace'>" + _rifOINode.OuterXml + "</ns:OI>", typeof(ZALVETIX.Schema.OI.OI));
                                                    if (obj != null)
                                                    {
                                                        string result = null;
                                                        bool saveThrew = false;
                                                        try
                                                        {
                                                            toSaveOI = obj as ZALVETIX.Schema.OI.OI;

                                                            // RestUpdateOI returns a response text. A null
                                                            // return is counted as a failure below.
                                                            result = _oiDM.RestUpdateOI(toSaveOI);
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            // saveThrew keeps the null-result branch below from
                                                            // counting the same failure a second time.
                                                            result = null;
                                                            saveThrew = true;
                                                            lock (lockHandle)
                                                            {
                                                                if (!UnsuccessfullySavedOIs.Contains(savingOiId))
                                                                    UnsuccessfullySavedOIs.Add(savingOiId);
                                                                successOnSaving = false;
                                                                ActiveSavings--;
                                                            }
                                                            EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", exception.Source, exception.TargetSite, exception.Message));
                                                        }

                                                        if (result != null)
                                                        {
                                                            lock (lockHandle)
                                                            {
                                                                // The outcome is decided from the text: the response
                                                                // is lowercased and compared with six fixed phrases,
                                                                // and any match marks the OI as not saved.
                                                                if (result.ToLower().Contains("non è stato aggiornato") ||
                                                                    result.ToLower().Contains("non è stato inserito") ||
                                                                    result.ToLower().Contains("non può essere aggiornato") ||
                                                                    result.ToLower().Contains("non ã¨ stato aggiornato") ||
                                                                    result.ToLower().Contains("non ã¨ stato inserito") ||
                                                                    result.ToLower().Contains("non puã² essere aggiornato"))
                                                                {
                                                                    if (!UnsuccessfullySavedOIs.Contains(savingOiId))
                                                                        UnsuccessfullySavedOIs.Add(savingOiId);
                                                                    successOnSaving = false;
                                                                }
                                                                else
                                                                {
                                                                    if (!SuccessfullySavedOIs.Contains(savingOiId))
                                                                        SuccessfullySavedOIs.Add(savingOiId);

                                                                    // Only a successful OI leaves ModifiedObjects;
                                                                    // failed ids stay queued for the next save.
                                                                    if (!string.IsNullOrEmpty(savingOiId) && ModifiedObjects.Contains(savingOiId))
                                                                        ModifiedObjects.Remove(savingOiId);
                                                                }
                                                                // Decremented once for both outcomes of a non-null
                                                                // response.
                                                                ActiveSavings--;
                                                            }
                                                        }
                                                        else if (!saveThrew)
                                                        {
                                                            lock (lockHandle)
                                                            {
                                                                if (!UnsuccessfullySavedOIs.Contains(savingOiId))
                                                                    UnsuccessfullySavedOIs.Add(savingOiId);
                                                                successOnSaving = false;
                                                                ActiveSavings--;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Deserialization returned null, so there is nothing
                                                        // to send.
                                                        lock (lockHandle)
                                                        {
                                                            if (!UnsuccessfullySavedOIs.Contains(savingOiId))
                                                                UnsuccessfullySavedOIs.Add(savingOiId);
                                                            successOnSaving = false;
                                                            ActiveSavings--;
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Any other exception in this callback fails the id
                                                    // and is logged.
                                                    lock (lockHandle)
                                                    {
                                                        if (!UnsuccessfullySavedOIs.Contains(savingOiId))
                                                            UnsuccessfullySavedOIs.Add(savingOiId);
                                                        successOnSaving = false;
                                                        ActiveSavings--;
                                                    }
                                                    EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                                                }
                                            }
                                            else
                                            {
                                                // The reference disappeared between scheduling and
                                                // running, so the id is counted as failed.
                                                lock (lockHandle)
                                                {
                                                    if (!UnsuccessfullySavedOIs.Contains(savingOiId))
                                                        UnsuccessfullySavedOIs.Add(savingOiId);
                                                    successOnSaving = false;
                                                    ActiveSavings--;
                                                }
                                            }
                                        }
                                        ), System.Windows.Threading.DispatcherPriority.Background, savedOI);
                                }
                            }
                        }
                        else
                        {
                            // Every queued id was pruned, so there is nothing to save.
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // No structural change and no queued OI: the call only releases IsBusy.
                        IsBusy = false;
                    }
                }
            }
            catch(Exception ex)
            {
                IsBusy = false;
                EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        /// <summary>
        /// Records a success: the id is added to SuccessfullySavedOIs, leaves ModifiedObjects, and
        /// ActiveSavings is decremented under the lock. Unlike SetOINotSaved, it leaves
        /// successOnSaving unchanged.
        /// </summary>
        protected void SetOISaved(string savingOiId)
        {
            if (!SuccessfullySavedOIs.Contains(savingOiId))
                SuccessfullySavedOIs.Add(savingOiId);

            if (!string.IsNullOrEmpty(savingOiId) && ModifiedObjects.Contains(savingOiId))
                ModifiedObjects.Remove(savingOiId);

            lock (lockHandle)
            {
                ActiveSavings--;
            }
        }

        /// <summary>
        /// Applies SetOISaved to each id in list order; an empty list changes nothing.
        /// </summary>
        protected void SetOIsSaved(List<string> savigOisId)
        {
            savigOisId.ForEach(
                (oiId) =>
                {
                    SetOISaved(oiId);
                });
        }

        /// <summary>
        /// Same as the id overload, with the id taken from each OI's riferimento_oi.
        /// </summary>
        protected void SetOIsSaved(List<ZALVETIX.Schema.OI.OI> toSaveOIs)
        {
            toSaveOIs.ForEach(
                (oi) =>
                {
                    SetOISaved(oi.riferimento_oi.id);
                });
        }

        /// <summary>
        /// Records a failure under the lock. The id stays in ModifiedObjects, so a later UpdateEKB
        /// tries it again.
        /// </summary>
        protected void SetOINotSaved(string savingOiId)
        {
            lock (lockHandle)
            {
                if (!UnsuccessfullySavedOIs.Contains(savingOiId))
                    UnsuccessfullySavedOIs.Add(savingOiId);
                successOnSaving = false;
                ActiveSavings--;
            }
        }

        /// <summary>
        /// Applies SetOINotSaved to each id in order.
        /// </summary>
        protected void SetOIsNotSaved(List<string> savigOisId)
        {
            savigOisId.ForEach(
                (oiId) =>
                {
                    SetOINotSaved(oiId);
                });
        }

        /// <summary>
        /// Fails each OI by its riferimento_oi id.
        /// </summary>
        protected void SetOIsNotSaved(List<ZALVETIX.Schema.OI.OI> toSaveOIs)
        {
            toSaveOIs.ForEach(
                (oi) =>
                {
                    SetOINotSaved(oi.riferimento_oi.id);
                });
        }

        #region Advanced Unit History Private Methods
        /// <summary>
        /// Calls _ekbDM.TryUpdate. When the returned map has an item whose first value list is
        /// non-empty, it gathers every OI in the document and opens the EKB history dialog;
        /// otherwise it updates the EKB directly.
        /// </summary>
        private void TryUpdateEKB()
        {
            System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.OI.mapItem> methods = _ekbDM.TryUpdate(EKBObj);
            if (methods.Count > 0 && methods.First().value.Count > 0)
            {
                // The log data carries the code, the isEKB source type, the first map item's
                // values and EKBObj.
                DataForAdvancedUnitLog loggedData = new DataForAdvancedUnitLog(Codice, DataForAdvancedUnitLog.SourceTypeEnum.isEKB, methods.First().value, EKBObj);

                // All references in the document are collected, not only the queued ones, each
                // wrapped in an ns:OI root like the save paths above.
                var nodesOI = Document.SelectNodes("descendant::ns:riferimento_oi", NSMan);
                foreach (XmlNode riferimento in nodesOI)
                {
                    loggedData.OIs.Add((ZALVETIX.Schema.OI.OI)ZALRANEX.Utils.DeserializeObject(string.Format("<ns:OI xmlns:ns='http://new.webservice.namespace'>{0}</ns:OI>", riferimento.OuterXml), typeof(ZALVETIX.Schema.OI.OI)));
                }

                _openHistoryDialog("ZALVETIX.Author.ViewModel.UnitHistory.PopupToSaveEKBs", loggedData);
            }
            else
            {
                _ekbDM.RestUpdateEKB(EKBObj);
            }
        }

        /// <summary>
        /// Checks each OI with _oiDM.TryUpdate and collects the ids for which it returns true. If
        /// any are collected, the dialog receives the log data; if none are, every OI in the list
        /// is marked saved through SetOIsSaved.
        /// </summary>
        private void TryUpdateOIs(string referenceId, System.Collections.Generic.List<ZALVETIX.Schema.OI.OI> toSaveOIs)
        {
            try
			{
				DataForAdvancedUnitLog logData = new DataForAdvancedUnitLog(referenceId, DataForAdvancedUnitLog.SourceTypeEnum.isEKB, toSaveOIs);
				toSaveOIs.ForEach((oi)=>
				{
					if (_oiDM.TryUpdate(oi.riferimento_oi))
					{
						logData.OIsIds.Add(oi.riferimento_oi.id);
					}
				});
				if (logData.OIsIds.Count > 0)
				{
					this._openHistoryDialog("ZALVETIX.Author.ViewModel.UnitHistory.PopupToSaveOIs", logData);
				}
				else
				{
					this.SetOIsSaved(toSaveOIs);
				}
			}
			catch (Exception ex)
			{
				// An exception at any point marks every OI in the list as not saved, including
				// ones already checked.
				SetOIsNotSaved(toSaveOIs);
				EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
			}
        }

        /// <summary>
        /// Single-OI version whose source type depends on IsOI. An exception from TryUpdate is
        /// written to the console and leaves OIsIds empty, so the OI is then sent with
        /// RestUpdateOIAsync.
        /// </summary>
        private void TryUpdateOI(string referenceId, ZALVETIX.Schema.OI.OI oi)
        {
			try
			{
				List<ZALVETIX.Schema.OI.OI> list = new List<ZALVETIX.Schema.OI.OI>();
				list.Add(oi);
				// The OI is wrapped in a one-item list because the log data constructor takes a
				// list; the last argument is null.
				DataForAdvancedUnitLog dataForAdvancedUnitLog = new DataForAdvancedUnitLog(referenceId, IsOI ? DataForAdvancedUnitLog.SourceTypeEnum.isOI : DataForAdvancedUnitLog.SourceTypeEnum.isEKB, list, null);
				try
				{
					if (_oiDM.TryUpdate(((RiferimentoOITipo)oi.riferimento_oi)))
					{
						dataForAdvancedUnitLog.OIsIds.Add(((RiferimentoOITipo)oi.riferimento_oi).id);
					}
				}
				catch (Exception ex) { Console.WriteLine(ex.Message); }
				if (dataForAdvancedUnitLog.OIsIds.Count > 0)
				{
					_openHistoryDialog("ZALVETIX.Author.ViewModel.UnitHistory.PopupToSaveOI", dataForAdvancedUnitLog);
				}
				else
				{
					this._oiDM.RestUpdateOIAsync(oi);
				}
			}
			catch (Exception ex)
			{
				// Failures outside the inner try mark this OI as not saved and are logged.
				this.SetOINotSaved(((RiferimentoOITipo)oi.riferimento_oi).id);
				EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
			}
        }
        #endregion

        /// <summary>
        /// For each non-empty id added, removes it from UnsuccessfullySavedOIs and restarts the
        /// shared savingTimer. After 10 one-second ticks, both lists are cleared. For example,
        /// additions at 0s and 4s clear the lists about 14s in. Only Add actions start a timer,
        /// since the Clear in the tick raises a Reset.
        /// </summary>
        private void SuccessfullySavedOIs_CollectionChanged(object item, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (string id in args.NewItems)
                    {
                        if (!string.IsNullOrEmpty(id))
                        {
                            if (UnsuccessfullySavedOIs.Contains(id))
                                UnsuccessfullySavedOIs.Remove(id);

                            // ctime is captured by this timer's handler, so each new timer counts
                            // down from 10 on its own.
                            int ctime = 10;

                            if (savingTimer != null)
                            {
                                // Stopping the old timer before replacing it means only the most
                                // recent countdown can clear the lists.
                                savingTimer.Stop();
                            }

                            savingTimer = new System.Windows.Threading.DispatcherTimer();
                            savingTimer.Interval = TimeSpan.FromMilliseconds(1000);
                            savingTimer.Tick +=
                                (s, e) =>
                                {
                                    ctime--;
                                    if (ctime == 0)
                                    {
                                        SuccessfullySavedOIs.Clear();
                                        UnsuccessfullySavedOIs.Clear();

                                        savingTimer.Stop();
                                        // Setting the field to null lets the next addition create
                                        // a fresh timer.
                                        savingTimer = null;
                                    }
                                };
                            savingTimer.Start();
                        }
                    }
                    break;
            }

            // Raised for every action, including removals and resets, so bindings refresh.
            OnPropertyChanged("SuccessfullySavedOIs");
        }

        /// <summary>
        /// Mirror of the success handler. It shares savingTimer, so an addition to either list
        /// restarts the single countdown.
        /// </summary>
        private void UnsuccessfullySavedOIs_CollectionChanged(object item, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (string id in args.NewItems)
                    {
                        if (!string.IsNullOrEmpty(id))
                        {
                            if (SuccessfullySavedOIs.Contains(id))
                                SuccessfullySavedOIs.Remove(id);

                            int ctime = 10;

                            if (savingTimer != null)
                            {
                                savingTimer.Stop();
                            }

                            savingTimer = new System.Windows.Threading.DispatcherTimer();
                            savingTimer.Interval = TimeSpan.FromMilliseconds(1000);
                            savingTimer.Tick +=
                                (s, e) =>
                                {
                                    ctime--;
                                    if (ctime == 0)
                                    {
                                        UnsuccessfullySavedOIs.Clear();
                                        SuccessfullySavedOIs.Clear();

                                        savingTimer.Stop();
                                        savingTimer = null;
                                    }
                                };
                            savingTimer.Start();
                        }
                    }
                    break;
            }

            OnPropertyChanged("UnsuccessfullySavedOIs");
        }

        /// <summary>
        /// Clears natura_OI on every OI reference reachable from the EKB's logical groups. _ekb is
        /// the same object that was passed in, so the input is changed in place and then returned.
        /// </summary>
        private EKB_piatto GetEKBStructure(EKB_piatto ekb)
        {
            EKB_piatto _ekb = ekb;
            foreach (gruppo_logico _gruppo_logico in _ekb.campo_GL)
            {
                RemoveOIContent(_gruppo_logico);
            }

            return _ekb;
        }

        /// <summary>
        /// Recurses through versions and contents. A content holding a nested group recurses, and
        /// one holding a reference clears natura_OI; a content with both only recurses.
        /// </summary>
        private void RemoveOIContent(gruppo_logico gl)
        {
            foreach (versione _versione in gl.versione)
            {
                foreach(contenuto _contenuto in _versione.contenuto)
                {
                    if (_contenuto.gruppo_logico != null)
                    {
                        RemoveOIContent(_contenuto.gruppo_logico);
                    }
                    else if (_contenuto.riferimento_oi != null)
                    {
                        _contenuto.riferimento_oi.natura_OI = null;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the nested document to flat form and asks the main window through the mediator
        /// to show a new EKB. The payload holds "DUPLICATE", true, the original code, the flat
        /// document and the optional new code. Nothing happens when EKBObj is null.
        /// </summary>
        public void DuplicateEKB(string renamedEkbCode = null)
        {
            try
            {

                _artifact = GetEKBFlateFromXmlDocument();

                if (EKBObj == null)
                {
                    return;
                }

                XmlDocument newDoc = EKBNestedToFlat(this.Document);

                this.Mediator.NotifyColleagues<object>("ZALVETIX.Author.MainWindow.ShowNewEKB", new object[5] { "DUPLICATE", true, OriginalEKBCode, newDoc, renamedEkbCode });
            }
            catch (Exception ex)
            {
                EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        /// <summary>
        /// Read-only view of _renamedEkbCode, which only ControlledDuplicateEKB sets; the
        /// pallet-code callback reads it.
        /// </summary>
        private string RenamedEkbCode
        {
            get
            {
                return _renamedEkbCode;
            }
        }

        /// <summary>
        /// Stores the renamed code and requests the next pallet code, based on the renamed code or
        /// else OriginalEKBCode. _getNextPalletCodeAction completes the duplication and
        /// unsubscribes itself. Errors are logged and clear IsBusy.
        /// </summary>
        public void ControlledDuplicateEKB(string renamedEkbCode = null)
        {
            try
            {
                _artifact = GetEKBFlateFromXmlDocument();

                _renamedEkbCode = renamedEkbCode;

                if (EKBObj == null)
                {
                    return;
                }
                IsBusy = true;
                // The result is discarded here; the callback converts the document again before
                // using it.
                EKBNestedToFlat(this.Document);
                // The handler is attached before the request, so it is in place even if the event
                // is raised during the call.
                _ekbDM.GetNextPalletCodeFinished += _getNextPalletCodeAction;
                int nextCodeLength;
                // If the setting does not parse as an integer, a code length of 4 digits is
                // requested.
                if (!int.TryParse(Settings["DigitsNumeberOfServerGeneratedPalletCode"], out nextCodeLength))
                {
                    nextCodeLength = 4;
                }
                _ekbDM.GetNextPalletCode(string.IsNullOrEmpty(renamedEkbCode) ? OriginalEKBCode : renamedEkbCode, nextCodeLength);
            }
            catch (Exception ex)
            {
                EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unsubscribes first, so each ControlledDuplicateEKB call is handled once. An empty code
        /// falls back to DuplicateEKB with the remembered renamed code, if there is one.
        /// </summary>
        private void _getNextPalletCodeAction(string codice)
        {
            _ekbDM.GetNextPalletCodeFinished -= _getNextPalletCodeAction;
            IsBusy = false;

            if (string.IsNullOrEmpty(codice))
            {
                if (string.IsNullOrEmpty(RenamedEkbCode))
                {
                    DuplicateEKB();
                    return;
                }
                else
                {
                    DuplicateEKB(RenamedEkbCode);
                    return;
                }
            }

            bool alwaysDuplicateUnits = false;
            // TryParse leaves the flag false when the setting is missing or not a boolean. The
            // user is then asked with a yes/no prompt, and the answer becomes the flag; a true
            // setting skips the prompt.
            bool.TryParse(Settings["AlwaysDuplicateUnitsDuringPalletDuplication"], out alwaysDuplicateUnits);
            if (!alwaysDuplicateUnits)
            {
                alwaysDuplicateUnits = ZALRANEX.GUI.Utils.Messages.ZALRANEXMessageBoxYesNo(
                T["XML_MSG_OI_CNG_IDS"].CurrentValue,
                T["XML_MSG_OI_CNG_IDS_TITLE"].CurrentValue);
            }

            XmlDocument newDoc = EKBNestedToFlat(this.Document);

            this.Mediator.NotifyColleagues<object>("ZALVETIX.Author.MainWindow.ShowView", new object[2] { "EKB", codice });
            // After switching to the EKB view for the new code, the result is published with
            // success, the code, the "DUPLICATE" mode, the unit-duplication choice and the flat
            // document.
            this.Mediator.NotifyColleagues<object>("ZALVETIX.Author.ViewModel.NewEKBResult", new object[5] { true, codice, "DUPLICATE", alwaysDuplicateUnits, newDoc });
        }
    }
}
