/*
 * Handles the EKB/OI editor's file, backup and OI-reference operations on its XML Document. Saved
 * EKB and backup files wrap Document's inner XML in an EKBS root, prune empty map elements and
 * write the result. Opening a file reads the first EKB_piatto, deserializes it into ArtifactOBJ
 * and records every riferimento_oi id in ModifiedObjects. Dialog methods are queued on the current
 * thread's Dispatcher and restore Environment.CurrentDirectory afterwards, while backups run on a
 * lazily built BackgroundWorker. Tree edits act on CurrentNode or the passed node, set
 * IsStructureModified and, for most edits, raise a Document change notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;
using ZALRANEX;
using ZALRANEX.Logger;
using ZALVETIX.Author.DataModel;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using static ZALVETIX.Author.Plugin.Artifacts.XML.Manager;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALVETIX.Author.ViewModel.ViewModelHelper;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.OI;
using MVVm.Core;
using Microsoft.Win32;

namespace ZALVETIX.Author.ViewModel
{
	public partial class SharedEkbsOis : XmlMementoBase
	{
		/// <summary>
		/// Duplica l'EKB controllando il PalletCodeRootMode
		/// </summary>
		public void ControlledDuplicateEKBOperation()
		{
			// Falls back to 4 digits when the setting is missing or not an integer; with 4, the
			// new code's suffix built below is "0001".
			int nDigits;
			if (!int.TryParse(base.Settings["DigitsNumeberOfServerGeneratedPalletCode"], out nDigits))
			{
				nDigits = 4;
			}
			// With no configured roots there is no prefix to pick, so the duplicate is made
			// without a new code.
			if (string.IsNullOrEmpty(base.Settings["PalletCodeRoots"]))
			{
				ControlledDuplicateEKB(null);
				return;
			}
			// Only codes ending in nDigits digits go through the prefix dialog; any other code
			// goes straight to DuplicateEKB with no new code.
			if (OriginalEKBCode.EndsWithDigits(nDigits))
			{
				// Roots are split on commas and spaces with empty entries dropped, so "A, B"
				// yields the two choices A and B.
				ObservableCollection<string> palletCodeRoots = new ObservableCollection<string>(base.Settings["PalletCodeRoots"].Split(new char[2] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
				string requestedPrefix;
				// Only an explicit true result duplicates; a false or null result (cancel) leaves
				// everything unchanged.
				bool? visto = _openDuplicatePalletWithCodeFromServerDialog(palletCodeRoots, out requestedPrefix);
				if (visto == true)
				{
					// new string('0', nDigits - 1) + "1" gives "0001" for nDigits 4; that suffix
					// and the chosen root are applied to OriginalEKBCode through
					// ReplaceStringSuffix and ReplaceStringPrefix.
					string newCode = OriginalEKBCode.ReplaceStringPrefix(requestedPrefix).ReplaceStringSuffix(new string('0', nDigits - 1) + "1");
					System.Console.WriteLine(newCode);
					ControlledDuplicateEKB(newCode);
				}
			}
			else
			{
				DuplicateEKB(null);
			}
		}

		public void NewEKB()
		{
			AddNewEKB();
			OIMode = OIModeType.IsEdit;
		}

		public void Backup()
		{
			// BackgroundWorker.RunWorkerAsync throws InvalidOperationException if a previous
			// backup is still running on the same worker.
			Backup_Worker.RunWorkerAsync(this);
		}

		/// <summary>
		/// Created on first access and cached in _bw_backup, so the DoWork handler is attached only
		/// once.
		/// </summary>
		private BackgroundWorker Backup_Worker
		{
			get
			{
				if (_bw_backup == null)
				{
					_bw_backup = new BackgroundWorker();
					_bw_backup.DoWork += delegate(object sender, DoWorkEventArgs e)
					{
						SharedEkbsOis ekbs;
						// The argument is the instance passed by Backup; any other argument is
						// ignored.
						if ((ekbs = e.Argument as SharedEkbsOis) != null)
						{
							// An EKB takes precedence over an OI; if neither flag is set, no file
							// is written.
							if (ekbs.IsEKB)
							{
								ekbs.BackupEKB();
							}
							else if (ekbs.IsOI)
							{
								ekbs.BackupOI();
							}
						}
					};
				}
				return _bw_backup;
			}
		}

		/// <summary>
		/// Salva un file xml con un ekb in una directory predefinita
		/// </summary>
		public void BackupEKB()
		{
			try
			{
				string targetDir = base.Settings.SpecialFoldersProperty.ZalranexAuthorBackupDir.FullName;
				// The target file is named EKB_<codice>.xml in the backup folder, so each backup
				// of the same code overwrites the previous one.
				targetDir = Path.Combine(targetDir, "EKB_" + EKBObj.codice + ".xml");
				XmlDocument doc = new XmlDocument(NSMan.NameTable);
				doc.XmlResolver = null;
				// Wrapping in an EKBS root in the default namespace gives the same shape that
				// SaveFileEKB writes and that the open methods search for EKB_piatto in.
				doc.LoadXml("<EKBS xmlns='http://new.webservice.namespace'>" + Document.InnerXml + "</EKBS>");
				// Pruning works on this copy only; Document itself keeps its empty maps.
				CleanUpMaps(doc);
				doc.Save(targetDir);
			}
			catch (Exception ex)
			{
				// Any failure, whether path, XML or disk, is logged and not rethrown, so the
				// worker completes without an error.
				l.error(ex, ex.Message);
			}
		}

		/// <summary>
		/// Salva un file xml con un oi in una directory predefinita
		/// </summary>
		public void BackupOI()
		{
			try
			{
				string targetDir = base.Settings.SpecialFoldersProperty.ZalranexAuthorBackupDir.FullName;
				// The OI backup is named OI_<id>.xml; if OIObj is not a RiferimentoOITipo, the
				// cast throws and the catch below logs it.
				targetDir = Path.Combine(targetDir, "OI_" + ((RiferimentoOITipo)OIObj).id + ".xml");
				XmlDocument doc = new XmlDocument(NSMan.NameTable);
				doc.XmlResolver = null;
				doc.LoadXml("<EKBS xmlns='http://new.webservice.namespace'>" + Document.InnerXml + "</EKBS>");
				CleanUpMaps(doc);
				doc.Save(targetDir);
			}
			catch (Exception ex)
			{
				l.error(ex, ex.Message);
			}
		}

		/// <summary>
		/// salva un file xml con un ekb
		/// </summary>
		public void SaveFileEKB()
		{
			// Queued on the calling thread's dispatcher, so this method returns before the dialog
			// appears.
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
			{
				// The directory is saved here and restored at the end because the file dialog may
				// change the process's current directory.
				string currentDir = Environment.CurrentDirectory;
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.FileName = EKBObj.codice + ".xml";
				dlg.Filter = "xml (*.xml)|*.xml|All Files (*.*)|*.*";
				dlg.InitialDirectory = _initialDirectory;
				bool? flag = dlg.ShowDialog();
				// Only an accepted dialog proceeds; cancel skips the save but still restores the
				// directory.
				if (flag.GetValueOrDefault() == true && flag.HasValue)
				{
					// The chosen folder becomes the start folder for the next save or open dialog.
					_initialDirectory = Path.GetDirectoryName(dlg.FileName);
					XmlDocument doc = new XmlDocument(NSMan.NameTable);
					doc.XmlResolver = null;
					doc.LoadXml("<EKBS xmlns='http://new.webservice.namespace'>" + Document.InnerXml + "</EKBS>");
					CleanUpMaps(doc);
					doc.Save(dlg.FileName);
				}
				Environment.CurrentDirectory = currentDir;
			}), DispatcherPriority.Normal, new object[0]);
		}

		/// <summary>
		/// Removes each child of a map that has no child nodes, then the map itself if nothing is
		/// left. A map with one empty layer and one filled layer keeps only the filled one; a map
		/// whose layers are all empty disappears.
		/// </summary>
		private void CleanUpMaps(XmlDocument doc)
		{
			if (doc == null)
			{
				return;
			}
			// The prefix ns is bound to the namespace because XPath has no default namespace, and
			// an unprefixed map would match nothing.
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace("ns", "http://new.webservice.namespace");
			XmlNodeList maps = doc.DocumentElement.SelectNodes("descendant::ns:map", nsmgr);
			if (maps != null)
			{
				try
				{
					for (int i = maps.Count - 1; i >= 0; i--)
					{
						XmlNode map = maps[i];
						// Iterating backwards means removing child j does not shift the children
						// still to be visited.
						for (int j = map.ChildNodes.Count - 1; j >= 0; j--)
						{
							XmlNode layerMap = map.ChildNodes[j];
							if (layerMap.ChildNodes.Count == 0)
							{
								layerMap.ParentNode.RemoveChild(layerMap);
							}
						}
						if (map.ChildNodes.Count == 0)
						{
							map.ParentNode.RemoveChild(map);
						}
					}
				}
				catch (Exception ex)
				{
					// An exception ends pruning early; the caller still saves the partly pruned
					// document.
					System.Console.WriteLine(ex.StackTrace);
				}
			}
		}

		public void OpenFileEKB()
		{
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
			{
				string currentDir = Environment.CurrentDirectory;
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "xml (*.xml)|*.xml|All Files (*.*)|*.*";
				dlg.InitialDirectory = _initialDirectory;
				bool? flag = dlg.ShowDialog();
				if (flag.GetValueOrDefault() == true && flag.HasValue)
				{
					try
					{
						_initialDirectory = Path.GetDirectoryName(dlg.FileName);
						XmlDocument doc = new XmlDocument(NSMan.NameTable);
						doc.XmlResolver = null;
						doc.Load(dlg.FileName);
						// Only the first EKB_piatto found anywhere in the file is used; if there
						// is none, ea[0] throws and the catch logs it.
						XmlNodeList ea = doc.SelectNodes("//ns:EKB_piatto", NSMan);
						XmlDocument eadoc = new XmlDocument(NSMan.NameTable);
						eadoc.XmlResolver = null;
						// The element is re-parsed on its own so the deserializer receives it as a
						// root document.
						eadoc.LoadXml(ea[0].OuterXml);
						object obj = ZALRANEX.Utils.DeserializeObject(eadoc.OuterXml, typeof(EKB_piatto), "http://new.webservice.namespace");
						if (obj != null)
						{
							ArtifactOBJ = obj as EKB_piatto;
							OriginalEKBCode = "";
							ModifiedObjects.Clear();
							// After clearing, each non-empty riferimento_oi id in Document is
							// added once, so every OI in the loaded EKB counts as modified. A
							// riferimento_oi with no id child throws here, after ArtifactOBJ has
							// already been set.
							foreach (XmlNode item in Document.SelectNodes("descendant-or-self::ns:riferimento_oi", NSMan))
							{
								string id = item.SelectSingleNode("child::ns:id", NSMan).InnerText;
								if (!string.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id))
								{
									ModifiedObjects.Add(id);
								}
							}
							// IsStructureModified and OnLoad run only when deserialization
							// returned an object.
							IsStructureModified = true;
							OnLoad();
						}
					}
					catch (Exception ex)
					{
						// Logs the source, method and message to the event log; the open operation
						// simply ends.
						EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
					}
				}
				else
				{
					// Cancelling this dialog also clears OriginalEKBCode. OpenFileEKBBackup leaves
					// it as it is.
					OriginalEKBCode = "";
				}
				Environment.CurrentDirectory = currentDir;
			}), DispatcherPriority.Normal, new object[0]);
		}

		public void OpenFileEKBBackup()
		{
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
			{
				string currentDir = Environment.CurrentDirectory;
				OpenFileDialog dlg = new OpenFileDialog();
				// The pattern EKB*.xml matches the EKB_<codice>.xml names written by BackupEKB.
				dlg.Filter = "EKB xml (*.xml)|EKB*.xml|All Files (*.*)|*.*";
				// The dialog always starts in the backup folder, and _initialDirectory is not
				// updated here.
				dlg.InitialDirectory = base.Settings.SpecialFoldersProperty.ZalranexAuthorBackupDir.FullName;
				bool? flag = dlg.ShowDialog();
				if (flag.GetValueOrDefault() == true && flag.HasValue)
				{
					try
					{
						XmlDocument doc = new XmlDocument(NSMan.NameTable);
						doc.XmlResolver = null;
						doc.Load(dlg.FileName);
						XmlNodeList ea = doc.SelectNodes("//ns:EKB_piatto", NSMan);
						XmlDocument eadoc = new XmlDocument(NSMan.NameTable);
						eadoc.XmlResolver = null;
						eadoc.LoadXml(ea[0].OuterXml);
						object obj = ZALRANEX.Utils.DeserializeObject(eadoc.OuterXml, typeof(EKB_piatto), "http://new.webservice.namespace");
						if (obj != null)
						{
							ArtifactOBJ = obj as EKB_piatto;
							OriginalEKBCode = "";
							ModifiedObjects.Clear();
							foreach (XmlNode item in Document.SelectNodes("descendant-or-self::ns:riferimento_oi", NSMan))
							{
								string id = item.SelectSingleNode("child::ns:id", NSMan).InnerText;
								if (!string.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id))
								{
									ModifiedObjects.Add(id);
								}
							}
							IsStructureModified = true;
						}
						// Unlike OpenFileEKB, OnLoad runs even when deserialization returns null.
						OnLoad();
					}
					catch (Exception ex)
					{
						EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
					}
				}
				Environment.CurrentDirectory = currentDir;
			}), DispatcherPriority.Normal, new object[0]);
		}

		public void InfoEKB()
		{
			// Toggles whether the EKB info panel state is set.
			InfoEkb = !InfoEkb;
		}

		public void VersioneEKB()
		{
			VersioneEkb = !VersioneEkb;
		}

		/// <summary>
		/// The mediator message carries a List&lt;string&gt; of [code, unit id, state]. Data of any
		/// other type is ignored, a list with fewer than three items throws on indexing, and the
		/// update applies only when values[0] equals Codice.
		/// </summary>
		[MediatorMessageSink("ZALVETIX.Author.ViewModel.SharedEkbsOis.UpdateHistoryStatus")]
		protected void UpdateStatoLavorazioneOI(object data)
		{
			if (!(data is List<string>))
			{
				return;
			}
			List<string> values = (List<string>)data;
			if (!(Codice != values[0]))
			{
				string unitId = values[1];
				string statoLavorazione = values[2];
				UpdateStatoLavorazioneOI(unitId, statoLavorazione);
			}
		}

		private void UpdateStatoLavorazioneOI(string unitId, string stato_lavorazione)
		{
			// Uses the first riferimento_oi whose id child equals unitId and its first descendant
			// stato_lavorazione. If either is missing, nothing changes. Neither
			// IsStructureModified nor a change notification is raised.
			XmlNode unit = Document.SelectSingleNode(string.Format("//ns:riferimento_oi[ns:id='{0}']", unitId), NSMan);
			XmlNode node = unit?.SelectSingleNode("descendant::ns:stato_lavorazione", NSMan);
			if (node != null)
			{
				// InnerXml parses the state as markup, not as plain text.
				node.InnerXml = stato_lavorazione;
			}
		}

		private void AddVersioneGL()
		{
			// Acts only when the selected node is a versione element.
			if (CurrentNode == null || CurrentNode.NodeType != XmlNodeType.Element || !CurrentNode.LocalName.Equals("versione"))
			{
				return;
			}
			try
			{
				// A missing @id makes SelectSingleNode return null and a non-numeric id makes
				// Convert throw; both end in the catch below. An id of 0 or less adds nothing.
				string attributeVal = CurrentNode.SelectSingleNode("@id", NSMan).Value;
				if (Convert.ToInt32(attributeVal) > 0)
				{
					// The new versione's id is one past the selected one: id "3" gives 4.
					int id = Convert.ToInt32(attributeVal) + 1;
					string guid = Guid.NewGuid().ToString();
					DateTime now = DateTime.Now;
					// The "s" format gives local time as yyyy-MM-ddTHH:mm:ss with no time zone.
					string data = $"{now:s}";
					string contenuto = Resources.versione_contenuto_riferimento_oi;
					contenuto = string.Format(contenuto, id, guid, data, EKBObj.codice, Settings["Tipo_OI_Default"]);
					IsRefreshDeferred = true;
					// The formatted resource is parsed as XML and inserted as the next sibling of
					// CurrentNode, which is why NextSibling below is the new versione.
					CurrentNode.CreateNavigator().InsertAfter(contenuto);
					IsRefreshDeferred = false;
					XmlNode next = CurrentNode.NextSibling;
					if (next != null)
					{
						// Every OI reference inside the new versione is recorded in
						// ModifiedObjects.
						XmlNodeList OIs = next.SelectNodes("descendant::ns:riferimento_oi", NSMan);
						foreach (XmlNode oi in OIs)
						{
							string id2 = oi.SelectSingleNode("child::ns:id", NSMan).InnerText;
							if (!string.IsNullOrEmpty(id2) && !ModifiedObjects.Contains(id2))
							{
								ModifiedObjects.Add(id2);
							}
						}
					}
					IsStructureModified = true;
					OnPropertyChanged("Document");
				}
			}
			catch (Exception ex)
			{
				EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
			}
		}

		private void RemoveVersioneGL()
		{
			if (CurrentNode == null || CurrentNode.NodeType != XmlNodeType.Element || !CurrentNode.LocalName.Equals("versione"))
			{
				return;
			}
			try
			{
				// ChildNodes counts nodes of every kind; removal happens only when the parent has
				// another child, so a lone versione is never removed.
				if (CurrentNode.ParentNode.ChildNodes.Count > 1)
				{
					// CurrentNode still refers to the detached node after removal.
					CurrentNode.ParentNode.RemoveChild(CurrentNode);
					IsStructureModified = true;
					OnPropertyChanged("Document");
				}
			}
			catch (Exception ex)
			{
				EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
			}
		}

		private void ChangeGLToOI(object node)
		{
			// Applies only to a gruppo_logico whose parent is not campo_GL and whose grandparent
			// is versione. That parent is replaced whole by new OI-reference content.
			if (!(node is XmlNode xmlNode) || xmlNode.NodeType != XmlNodeType.Element || !xmlNode.LocalName.Equals("gruppo_logico"))
			{
				return;
			}
			XmlElement currentNode = xmlNode as XmlElement;
			if (currentNode == null)
			{
				return;
			}
			XmlElement parentNode = currentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement;
			if (!parentNode.LocalName.Equals("campo_GL"))
			{
				XmlNode xmlParentNode = parentNode.ParentNode;
				if (xmlParentNode == null || !xmlParentNode.LocalName.Equals("versione"))
				{
					return;
				}
				// A memento of Document is recorded before the change so the replacement can be
				// undone.
				History.Do(new Memento(Document));
				string guid = Guid.NewGuid().ToString();
				DateTime now = DateTime.Now;
				string data = $"{now:s}";
				string contenuto = string.Format(global::ZALVETIX.Author.Plugin.Artifacts.XML.Resources.contenuto_riferimento_oi, guid, data, EKBObj.codice, Settings["Tipo_OI_Default"]);
				IsRefreshDeferred = true;
				// The node is built in the parent's owner document, which ReplaceChild requires.
				XmlNode newNode = ZALRANEX.Utils.NodeFromString(contenuto, parentNode.OwnerDocument);
				xmlParentNode.ReplaceChild(newNode, parentNode);
				IsRefreshDeferred = false;
				if (newNode != null)
				{
					// The selection moves to the riferimento_oi inside the new content.
					CurrentNode = newNode.SelectSingleNode("descendant::ns:riferimento_oi", NSMan) as XmlElement;
				}
				if (CurrentNode != null)
				{
					string id = CurrentNode.SelectSingleNode("child::ns:id", NSMan).InnerText;
					if (!string.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id))
					{
						ModifiedObjects.Add(id);
					}
				}
				IsStructureModified = true;
				OnPropertyChanged("Document");
				if (IsEdit)
				{
					TreeHelper.GiveFocus(CurrentNode);
				}
			}
		}

		/// <summary>
		/// Creates a new empty OI and loads it
		/// </summary>
		protected void AddNewOI()
		{
			ResponseUpdateOI = "";
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			// The prefix is registered on the shared NSMan before it is used in the XPath query
			// and namespace lookup below.
			NSMan.AddNamespace("ns", "http://new.webservice.namespace");
			string guid = Guid.NewGuid().ToString();
			DateTime now = DateTime.Now;
			string data = $"{now:s}";
			// The EKB code argument is empty because a standalone OI belongs to no EKB.
			string contenuto = string.Format(global::ZALVETIX.Author.Plugin.Artifacts.XML.Resources.contenuto_riferimento_oi, guid, data, "", Settings["Tipo_OI_Default"]);
			try
			{
				doc.LoadXml(contenuto);
				object obj = ZALRANEX.Utils.DeserializeObject(doc.DocumentElement.SelectSingleNode("//ns:riferimento_oi", NSMan).OuterXml, typeof(riferimento_oi), NSMan.LookupNamespace("ns"));
				if (obj != null)
				{
					// Tree positions are captured before the artifact is replaced and reset
					// against the new Document afterwards.
					TreeHelper.SetPositions(ItemsControl);
					ArtifactOBJ = obj as riferimento_oi;
					ModifiedObjects.Clear();
					IsStructureModified = true;
					TreeViewHelper.ResetTreePositions(ItemsControl, Document, TreeHelper);
				}
			}
			catch (Exception)
			{
			}
			OnLoad();
		}

		/// <summary>
		/// salva un file xml
		/// </summary>
		public void SaveFileOI()
		{
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
			{
				string currentDir = Environment.CurrentDirectory;
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.FileName = ((RiferimentoOITipo)OIObj).id + ".xml";
				dlg.Filter = "xml (*.xml)|*.xml|All Files (*.*)|*.*";
				dlg.InitialDirectory = _initialDirectory;
				bool? flag = dlg.ShowDialog();
				if (flag.GetValueOrDefault() == true && flag.HasValue)
				{
					_initialDirectory = Path.GetDirectoryName(dlg.FileName);
					XmlDocument doc = new XmlDocument(NSMan.NameTable);
					doc.XmlResolver = null;
					// Unlike SaveFileEKB, this writes Document's inner XML unchanged, with no EKBS
					// wrapper and no map pruning.
					doc.LoadXml(Document.InnerXml);
					doc.Save(dlg.FileName);
				}
				Environment.CurrentDirectory = currentDir;
			}), DispatcherPriority.Normal, new object[0]);
		}

		public void NewOI()
		{
			AddNewOI();
			OIMode = OIModeType.IsEdit;
		}

		public void InfoOI()
		{
			InfoOi = !InfoOi;
			if (!InfoOi)
			{
				return;
			}
			// The leading // makes the query search the whole document, not just FirstChild.
			XmlNodeList xNodes = Document.FirstChild.SelectNodes("//ns:riferimento_oi/ns:id", NSMan);
			if (xNodes.Count <= 0)
			{
				return;
			}
			// One request is sent per distinct id; ids a, b, a give two requests and a counter of
			// 2, and the handler unsubscribes once the counter reaches 0.
			_oiDM.RiferimentiEkbReceived += _oiDM_RiferimentiEkbReceived;
			List<string> ids = xNodes.Cast<XmlNode>().Select((XmlNode n) => n.InnerText).Distinct().ToList();
			_getRiferimentiEkbCount = ids.Count;
			foreach (string id in ids)
			{
				_oiDM.GetRiferimentiEkb(id);
			}
		}

		/// <summary>
		/// Each reply decrements the counter and replaces any existing entry with the same key. The
		/// mediator notification is sent only after the final reply is stored.
		/// </summary>
		private void _oiDM_RiferimentiEkbReceived(KeyValuePair<string, ObservableCollection<string>> obj)
		{
			_getRiferimentiEkbCount--;
			if (_getRiferimentiEkbCount == 0)
			{
				_oiDM.RiferimentiEkbReceived -= _oiDM_RiferimentiEkbReceived;
			}
			ObservableCollection<KeyValuePair<string, ObservableCollection<string>>> coll = RiferimentiEkb;
			KeyValuePair<string, ObservableCollection<string>> existing = coll.FirstOrDefault((KeyValuePair<string, ObservableCollection<string>> el) => el.Key == obj.Key);
			// FirstOrDefault returns the default pair (null key and value) when no match exists,
			// so an entry is removed only when one was actually found.
			if (!existing.Equals(default(KeyValuePair<string, ObservableCollection<string>>)))
			{
				coll.Remove(existing);
			}
			coll.Add(obj);
			// Reassigning the same collection passes it through the RiferimentiEkb setter again.
			RiferimentiEkb = coll;
			if (_getRiferimentiEkbCount == 0)
			{
				Mediator.NotifyColleagues("ZALVETIX.Author.ViewModel.SharedEkbsOis.RiferimentiEkbReceived", coll);
			}
		}

		/// <summary>
		/// Requires a riferimento_oi inside a contenuto under a versione. A new contenuto from the
		/// template is inserted right after that contenuto, and the selection moves into it.
		/// </summary>
		private void AddAfterOI(object node)
		{
			if (!(node is XmlNode xmlNode) || xmlNode.NodeType != XmlNodeType.Element || !xmlNode.LocalName.Equals("riferimento_oi"))
			{
				return;
			}
			XmlElement currentNode = xmlNode as XmlElement;
			if (currentNode == null)
			{
				return;
			}
			XmlElement parentNode = currentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement;
			if (!(parentNode.LocalName.Equals("contenuto") && (parentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement).LocalName.Equals("versione")))
			{
				return;
			}
			// The memento is taken before insertion so it can be undone.
			History.Do(new Memento(Document));
			string guid = Guid.NewGuid().ToString();
			DateTime now = DateTime.Now;
			string data = $"{now:s}";
			string contenuto = Resources.contenuto_riferimento_oi;
			contenuto = string.Format(contenuto, guid, data, EKBObj.codice, Settings["Tipo_OI_Default"]);
			IsRefreshDeferred = true;
			parentNode.CreateNavigator().InsertAfter(contenuto);
			IsRefreshDeferred = false;
			// IsStructureModified is set only if the new sibling is found; the Document
			// notification is raised either way.
			XmlElement newNode = parentNode.NextSibling as XmlElement;
			if (newNode != null)
			{
				CurrentNode = newNode.SelectSingleNode("descendant::ns:riferimento_oi", NSMan) as XmlElement;
				if (CurrentNode != null)
				{
					string id = CurrentNode.SelectSingleNode("child::ns:id", NSMan).InnerText;
					if (!string.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id))
					{
						ModifiedObjects.Add(id);
					}
				}
				IsStructureModified = true;
			}
			OnPropertyChanged("Document");
			if (IsEdit)
			{
				TreeHelper.GiveFocus(CurrentNode);
			}
		}

		/// <summary>
		/// Mirrors AddAfterOI but inserts the new contenuto before the current one and reads it
		/// back through PreviousSibling.
		/// </summary>
		private void AddBeforeOI(object node)
		{
			if (!(node is XmlNode xmlNode) || xmlNode.NodeType != XmlNodeType.Element || !xmlNode.LocalName.Equals("riferimento_oi"))
			{
				return;
			}
			XmlElement currentNode = xmlNode as XmlElement;
			if (currentNode == null)
			{
				return;
			}
			XmlElement parentNode = currentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement;
			if (!(parentNode.LocalName.Equals("contenuto") && (parentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement).LocalName.Equals("versione")))
			{
				return;
			}
			History.Do(new Memento(Document));
			string guid = Guid.NewGuid().ToString();
			DateTime now = DateTime.Now;
			string data = $"{now:s}";
			string contenuto = Resources.contenuto_riferimento_oi;
			contenuto = string.Format(contenuto, guid, data, EKBObj.codice, Settings["Tipo_OI_Default"]);
			IsRefreshDeferred = true;
			parentNode.CreateNavigator().InsertBefore(contenuto);
			IsRefreshDeferred = false;
			XmlElement newNode = parentNode.PreviousSibling as XmlElement;
			if (newNode != null)
			{
				CurrentNode = newNode.SelectSingleNode("descendant::ns:riferimento_oi", NSMan) as XmlElement;
				if (CurrentNode != null)
				{
					string id = CurrentNode.SelectSingleNode("child::ns:id", NSMan).InnerText;
					if (!string.IsNullOrEmpty(id) && !ModifiedObjects.Contains(id))
					{
						ModifiedObjects.Add(id);
					}
				}
				IsStructureModified = true;
			}
			OnPropertyChanged("Document");
			if (IsEdit)
			{
				TreeHelper.GiveFocus(CurrentNode);
			}
		}

		/// <summary>
		/// Moves the whole contenuto holding the OI one step up: with order A, B, C, moving B gives
		/// B, A, C. No memento is recorded and no Document notification is raised; descendant
		/// tables are removed from history instead.
		/// </summary>
		private void MoveUpOI(object node)
		{
			if (!(node is XmlNode xmlNode) || xmlNode.NodeType != XmlNodeType.Element || !xmlNode.LocalName.Equals("riferimento_oi"))
			{
				return;
			}
			XmlElement currentNode = xmlNode as XmlElement;
			if (currentNode != null)
			{
				XmlElement parentNode = currentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement;
				if (parentNode.LocalName.Equals("contenuto") && parentNode.PreviousSibling != null)
				{
					parentNode.ParentNode.InsertBefore(parentNode, parentNode.PreviousSibling);
					IsStructureModified = true;
					if (IsEdit)
					{
						// Focus goes to CurrentNode, which may differ from the moved node.
						TreeHelper.GiveFocus(CurrentNode);
					}
					RemoveAllDescendantTablesFromHistory(xmlNode);
				}
			}
		}

		/// <summary>
		/// Moves the holding contenuto one step down: A, B, C with B selected becomes A, C, B.
		/// </summary>
		private void MoveDownOI(object node)
		{
			if (!(node is XmlNode xmlNode) || xmlNode.NodeType != XmlNodeType.Element || !xmlNode.LocalName.Equals("riferimento_oi"))
			{
				return;
			}
			XmlElement currentNode = xmlNode as XmlElement;
			if (currentNode != null)
			{
				XmlElement parentNode = currentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement;
				if (parentNode.LocalName.Equals("contenuto") && parentNode.NextSibling != null)
				{
					parentNode.ParentNode.InsertAfter(parentNode, parentNode.NextSibling);
					IsStructureModified = true;
					if (IsEdit)
					{
						TreeHelper.GiveFocus(CurrentNode);
					}
					RemoveAllDescendantTablesFromHistory(xmlNode);
				}
			}
		}

		private void CopyOI(object node)
		{
			if (!(node is XmlNode xmlNode) || xmlNode.NodeType != XmlNodeType.Element || !xmlNode.LocalName.Equals("riferimento_oi"))
			{
				return;
			}
			XmlElement currentNode = xmlNode as XmlElement;
			if (currentNode != null)
			{
				if (IsEKB)
				{
					XmlElement parentNode = currentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement;
					if (parentNode.LocalName.Equals("contenuto") && (parentNode.SelectSingleNode("parent::node()", NSMan) as XmlElement).LocalName.Equals("versione"))
					{
						// In an EKB, the whole contenuto is pushed to the front of OIClipboard,
						// but only when it sits under a versione.
						OIClipboard.AddFirst(parentNode.OuterXml);
					}
				}
				else if (IsOI)
				{
					// In an OI, the reference is wrapped in a contenuto with its own namespace
					// declaration, so the clipboard holds the same shape in both modes.
					OIClipboard.AddFirst("<ns:contenuto xmlns:ns='http://new.webservice.namespace'>" + currentNode.OuterXml + "</ns:contenuto>");
				}
			}
		}
	}
}
