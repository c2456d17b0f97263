/*
 * Handles the result of a check for whether an EKB code already exists, then saves the edited
 * document, optionally giving its groups and OIs new ids first. It also keeps a per-id history of
 * table XML. EKBExists_Received detaches itself from DataModel.EKB.EKBExistsReceived, so the
 * handler must be attached again before each check. Each save path ends in TryUpdateEKB when
 * AdvancedUnitHistoryEnabled is true, otherwise in _ekbDM.RestUpdateEKB; paths that do not save
 * clear IsBusy. The history list _tablesHistory is shared by the Add, Remove and IsTableChanged
 * methods, which match entries by key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using ZALRANEX;
using ZALRANEX.Plugin;
using MVVm.Core;
using ZALVETIX.Author.ViewModel;
using System.Linq;
using ZALVETIX.Author.DataModel;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using System.Windows.Controls;
using System.Xml.Xsl;

namespace ZALVETIX.Author.ViewModel
{
    /// <summary>
    /// <para>Classe unica per EKB e OI condivisi tra pi詺EKB



    /// </para>
    /// </summary>
    public partial class SharedEkbsOis : XmlMementoBase
    {
        public enum OIModeType
        {
            IsReadonly,

            IsEdit,

            IsCanvas

        }


        /// <summary>
        /// Static, so this dictionary is shared by every SharedEkbsOis instance.
        /// </summary>
        static Dictionary<string, List<string>> _oiCanvasDict = new Dictionary<string, List<string>>();


        /// <summary>
        /// Handles the existence result. Null means the check failed. False means the code is new.
        /// True means the code exists, and the user is asked whether to overwrite it.
        /// </summary>
        void EKBExists_Received(bool? exists)
        {
            // Detaching first makes the handler run once per check, even if the code below throws.
            DataModel.EKB.EKBExistsReceived -= EKBExists_Received;

            bool alwaysduplicateonduplicate = false;
            // TryParse leaves the flag false when the setting is not a valid boolean, so the user
            // is asked in that case.
            bool.TryParse(Settings["AlwaysDuplicateUnitsDuringPalletDuplication"], out alwaysduplicateonduplicate);

            if (exists != null)
            {
                try
                {
                    if (exists == false)
                    {
                        MessageBoxResult result = MessageBoxResult.Yes;
                        // The id question arises only when OriginalEKBCode is set; with the
                        // setting true it is answered Yes without showing a dialog.
                        if (!(string.IsNullOrEmpty(OriginalEKBCode)))
                        {
                            result = alwaysduplicateonduplicate ?
                                MessageBoxResult.Yes :
                                MessageBox.Show(T["NEWEKB_MSG_CHANGEIDS"].CurrentValue, T["NEWEKB_MSG_TITLE"].CurrentValue, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                            // Yes: every gruppo_logico gets a fresh GUID id and mode "w", and all
                            // OI ids are changed. ArtifactOBJ is then rebuilt from the updated
                            // Document, so the saved payload carries the new ids.
                            if (result == MessageBoxResult.Yes)
                            {
                                IsUpdate = true;
                                foreach (XmlNode xn in Document.SelectNodes("//ns:gruppo_logico", NSMan))
                                {
                                    ((XmlElement)xn).SetAttribute("id", Guid.NewGuid().ToString());
                                    ((XmlElement)xn).SetAttribute("mode", "w");
                                }
                                ChangeAllOIIDs(true, false);
                                ArtifactOBJ = GetEKBFlateFromXmlDocument();
                                IsStructureModified = true;
                                // Saves through TryUpdateEKB when advanced unit history is on,
                                // otherwise through RestUpdateEKB with EKBObj; the same choice
                                // ends every save branch below.
                                if (this.AdvancedUnitHistoryEnabled == true)
                                {
                                    TryUpdateEKB();
                                }
                                else
                                {
                                    _ekbDM.RestUpdateEKB(EKBObj, false);
                                }
                            }
                            else if (result == MessageBoxResult.No)
                            {
                                // No keeps the current ids and saves the document as it is.
                                IsUpdate = true;
                                IsStructureModified = true;
                                if (this.AdvancedUnitHistoryEnabled == true)
                                {
                                    TryUpdateEKB();
                                }
                                else
                                {
                                    _ekbDM.RestUpdateEKB(EKBObj, false);
                                }
                            }
                            else
                            {
                                // Any other result clears the busy state without saving.
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            // Without an OriginalEKBCode the ids are kept. Each non-empty
                            // riferimento_oi id is added once to ModifiedObjects, so every
                            // referenced OI is marked as modified before the save.
                            IsUpdate = true;
                            foreach (XmlNode ekbSharedOI in Document.SelectNodes("//ns:riferimento_oi/ns:id", NSMan))
                            {
                                if (!(string.IsNullOrEmpty(ekbSharedOI.InnerText)) && !(ModifiedObjects.Contains(ekbSharedOI.InnerText)))
                                {
                                    ModifiedObjects.Add(ekbSharedOI.InnerText);
                                }
                            }
                            IsStructureModified = true;
                            if (this.AdvancedUnitHistoryEnabled == true)
                            {
                                TryUpdateEKB();
                            }
                            else
                            {
                                _ekbDM.RestUpdateEKB(EKBObj, false);
                            }

                        }
                    }
                    else
                    {
                        // The code already exists. The default answer is No, and only Yes goes on
                        // to the same save paths as the new-code case; No or Cancel just clear
                        // IsBusy.
                        MessageBoxResult result = MessageBox.Show(T["NEWEKB_MSG_OVERWRITE"].CurrentValue, T["NEWEKB_MSG_TITLE"].CurrentValue, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
                        if (result == MessageBoxResult.Yes)
                        {
                            // Same id handling as in the new-code branch above.
                            if (!(string.IsNullOrEmpty(OriginalEKBCode)))
                            {
                                result = alwaysduplicateonduplicate ?
                                    MessageBoxResult.Yes :
                                    MessageBox.Show(T["NEWEKB_MSG_CHANGEIDS"].CurrentValue, T["NEWEKB_MSG_TITLE"].CurrentValue, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                                if (result == MessageBoxResult.Yes)
                                {
                                    IsUpdate = true;
                                    foreach (XmlNode xn in Document.SelectNodes("//ns:gruppo_logico", NSMan))
                                    {
                                        ((XmlElement)xn).SetAttribute("id", Guid.NewGuid().ToString());
                                        ((XmlElement)xn).SetAttribute("mode", "w");
                                    }
                                    ChangeAllOIIDs(true, false);
                                    ArtifactOBJ = GetEKBFlateFromXmlDocument();
                                    IsStructureModified = true;
                                    if (this.AdvancedUnitHistoryEnabled == true)
                                    {
                                        TryUpdateEKB();
                                    }
                                    else
                                    {
                                        _ekbDM.RestUpdateEKB(EKBObj, false);
                                    }
                                }
                                else if (result == MessageBoxResult.No)
                                {
                                    IsUpdate = true;
                                    IsStructureModified = true;
                                    if (this.AdvancedUnitHistoryEnabled == true)
                                    {
                                        TryUpdateEKB();
                                    }
                                    else
                                    {
                                        _ekbDM.RestUpdateEKB(EKBObj, false);
                                    }
                                }
                                else
                                {
                                    IsBusy = false;
                                }
                            }
                            else
                            {
                                IsUpdate = true;
                                foreach (XmlNode ekbSharedOI in Document.SelectNodes("//ns:riferimento_oi/ns:id", NSMan))
                                {
                                    if (!(string.IsNullOrEmpty(ekbSharedOI.InnerText)) && !(ModifiedObjects.Contains(ekbSharedOI.InnerText)))
                                    {
                                        ModifiedObjects.Add(ekbSharedOI.InnerText);
                                    }
                                }
                                IsStructureModified = true;
                                if (this.AdvancedUnitHistoryEnabled == true)
                                {
                                    TryUpdateEKB();
                                }
                                else
                                {
                                    _ekbDM.RestUpdateEKB(EKBObj, false);
                                }

                            }
                        }
                        else
                        {
                            IsBusy = false;
                        }
                    }
                }
                catch (Exception exErr)
                {
                    // Any exception from the dialogs, the id rewrite or the save is written to the
                    // console and to the event log under the ZALVETIX_Author source.
                    Console.WriteLine(exErr.Message);
                    ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", exErr.Source, exErr.TargetSite, exErr.Message));
                }
            }
            else
            {
                // A null result means the existence check itself failed, so the user sees an error
                // and the busy state ends.
                MessageBox.Show(T["NEWEKB_MSG_ERROR"].CurrentValue, T["NEWEKB_MSG_TITLE"].CurrentValue, MessageBoxButton.OK, MessageBoxImage.Error);
                IsBusy = false;
            }
        }


        /// <summary>
        /// Removes the first entry with this id, if there is one, then appends the new XML, so the
        /// updated entry moves to the end of the list.
        /// </summary>
        public void AddOrUpdateTableToHistory(string id, string xml)
        {
            if (_tablesHistory.Exists(t => t.Key == id))
            {
                _tablesHistory.Remove(_tablesHistory.Find(t => t.Key == id));
            }
            _tablesHistory.Add(new KeyValuePair<string, string>(id, xml));
        }

        /// <summary>
        /// Removes the first entry with this id; an unknown id leaves the list unchanged.
        /// </summary>
        public void RemoveTableFromHistory(string id)
        {
            if (_tablesHistory.Exists(t => t.Key == id))
            {
                _tablesHistory.Remove(_tablesHistory.Find(t => t.Key == id));
            }
        }

        /// <summary>
        /// Acts only on gruppo_logico and riferimento_oi nodes, where it drops the history entry of
        /// every descendant tabella by its id attribute. Other node kinds are ignored.
        /// </summary>
        public void RemoveAllDescendantTablesFromHistory(XmlNode xnode)
        {
            if (xnode.LocalName == "gruppo_logico" || xnode.LocalName == "riferimento_oi")
            {
                Console.WriteLine(xnode.SelectNodes("descendant::ns:tabella", NSMan).Count);
                foreach (XmlNode tableNode in xnode.SelectNodes("descendant::ns:tabella", NSMan))
                {
                    RemoveTableFromHistory((tableNode as XmlElement).GetAttribute("id"));
                }
            }
        }

        /// <summary>
        /// Returns true when no entry exists for the id, or when the stored XML differs from the
        /// given XML by plain string comparison. For example, a stored "&lt;a/&gt;" against a given
        /// "&lt;a /&gt;" counts as changed.
        /// </summary>
        public bool IsTableChangedOrNotPresent(string id, string xml)
        {
            bool retval = false;

            if (_tablesHistory.Exists(t => t.Key == id))
            {
                Console.WriteLine(_tablesHistory.Find(t => t.Key == id).Value);
                Console.WriteLine(xml);
                if (_tablesHistory.Find(t => t.Key == id).Value != xml)
                {
                    retval = true;
                }
            }
            else
            {
                retval = true;
            }

            return retval;
        }

        /// <summary>
        /// Walks up ParentNode recursively and returns the id attribute of the first gruppo_logico,
        /// counting the node itself. The node must have such an ancestor-or-self with an id, or the
        /// walk reaches a null parent.
        /// </summary>
        public string GetParentGruppoLogicoId(XmlNode xe)
        {
            if (xe.LocalName.Equals("gruppo_logico")) { return xe.Attributes["id"].Value; }
            else { return GetParentGruppoLogicoId(xe.ParentNode); }
        }
    }
}
