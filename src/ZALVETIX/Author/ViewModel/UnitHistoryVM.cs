/*
 * Dialog view model that records or shows the history of units (OIs). Three mediator sinks open it
 * for saving: each sets a saving mode and fills one editable row per unit id from the received
 * DataForAdvancedUnitLog. A fourth sink opens it read-only and fills the rows from log entries
 * fetched asynchronously. On save, SendToLog reads each chosen file, builds one log entry per row,
 * pushes each new status to other view models and into the EKB tree, and hands the batch to the
 * EKB or OI data model. The completion callback unsubscribes itself and announces success or
 * failure according to the mode, so a save relies on logData and the mode set by the sink that
 * opened the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZALVETIX.Schema.Log;
using System.Linq;
using System.Windows;
using ZALVETIX.Author.DataModel;
using MVVm.Core;
using System.IO;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.ConfigurationPallet;
using ZALVETIX.Schema.History;
using ZALVETIX.Schema.OI;
using MimeSharp;
using System.Windows.Threading;
using System.Diagnostics;
using MvvmDialogs;

namespace ZALVETIX.Author.ViewModel
{
	public class UnitHistoryVM : AuthorViewModel, IModalDialogViewModel, INotifyPropertyChanged
	{
		/// <summary>
		/// Chooses which data model receives the history batch and which completion messages are
		/// sent.
		/// </summary>
		private enum AulSavingMode
		{
			isEKB, isOIs, isOI, isNone
		}

		private ZALRANEX.Plugin.Api.Log _log = new ZALRANEX.Plugin.Api.Log();
		/// <summary>
		/// Starts as isOI. Each save sink overwrites it before the rows are filled, while the
		/// read-only path leaves the last value in place.
		/// </summary>
		private AulSavingMode _savingMode = AulSavingMode.isOI;
		private ZALRANEX.Plugin.Api.Oi _oiClient = new ZALRANEX.Plugin.Api.Oi();

		private bool? dialogResult;
		public bool? DialogResult
		{
			get { return dialogResult; }
			private set { dialogResult = value; OnPropertyChanged("DialogResult"); }
		}

		/// <summary>
		/// Id of the item the dialog was opened for. It is the first item of the status-update and
		/// restore-version messages.
		/// </summary>
		private string _referenceId { get; set; } 

		/// <summary>
		/// Set only by ManageSaveData. SendToLog and the completion handler both read it, so a save
		/// needs the dialog to have been opened through one of the save sinks.
		/// </summary>
		private DataForAdvancedUnitLog logData { get; set; }

		public ObservableCollection<string> Statuses
		{
			get
			{
				ObservableCollection<string> statuses = new ObservableCollection<string>();
				// The workflow pallet is used only when its key exists and its value is non-null.
				// The cast expects the stored pallet to be a WorkflowSettings.
				WorkflowSettings workflowConf = Settings.ConfigurationPallets.ContainsKey("ZALRANEX-PIM_Settings_Workflow") && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null ? (WorkflowSettings)Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] : null;
				if (workflowConf != null && workflowConf.pallet != null && workflowConf.unit != null && workflowConf.unit.workingStates != null && workflowConf.unit.workingStates.Count > 0) 
				{
					statuses = new ObservableCollection<string>(workflowConf.unit.workingStates.Select((ws) => { return ws.name; }));
				}
				// The list always starts with an empty entry. Working states "A" and "B" give ["",
				// "A", "B"]. A missing pallet or one without states gives just [""].
				statuses.Insert(0, "");
				return statuses;
			}
		}

		private ObservableCollection<AdvancedUnitLog> _unitsLogs;
		public ObservableCollection<AdvancedUnitLog> UnitsLogs
		{
			get
			{
				if (_unitsLogs == null)
				{
					_unitsLogs = new ObservableCollection<AdvancedUnitLog>();
				}
				return _unitsLogs;
			}
		}

		private bool _isReadOnly;
		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			// Also raises IsReadWrite, because that property is derived from the same field.
			private set { _isReadOnly = value; OnPropertyChanged("IsReadOnly"); OnPropertyChanged("IsReadWrite"); }
		}

		public bool IsReadWrite
		{
			get { return !_isReadOnly; }
		}

		private bool _isOiSaved;
		public bool IsOiSaved
		{
			get { return _isOiSaved; }
			set { _isOiSaved = value; OnPropertyChanged("IsOiSaved"); }
		}

		private bool _isWaiting;
		public bool IsWaiting
		{
			get { return _isWaiting; }
			set { _isWaiting = value; OnPropertyChanged("IsWaiting"); }
		}

		private string _waitingText;
		public string WaitingText
		{
			get { return _waitingText; }
			set { _waitingText = value; OnPropertyChanged("WaitingText"); }
		}

		private RelayCommand _browseFile;
		public RelayCommand BrowseFile
		{
			get
			{
				if (_browseFile == null)
				{
					_browseFile = new RelayCommand(param =>
					{
						Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
						dlg.Multiselect = false;
						// IsOiSaved is lowered before the dialog and raised after it, so bindings
						// on it see a change on every browse. param is the row's index in
						// UnitsLogs.
						IsOiSaved = false;
						int index = (int)param;
						var result = dlg.ShowDialog();
						if (result == true)
						{
							UnitsLogs[index].LocalFileName = dlg.FileName;
						}
						else
						{
							// Cancelling the file dialog clears any file chosen earlier for that
							// row.
							UnitsLogs[index].LocalFileName = "";
						}
						IsOiSaved = true;
					});
				}
				return _browseFile;
			}
		}

		private RelayCommand _sendToLog;
		public RelayCommand SendToLog
		{
			get
			{
				if (_sendToLog == null)
				{
					_sendToLog = new RelayCommand(param =>
					{
						IsBusy = true;
						SetWaiting(T["UNIT_HISTORY_WAIT_SENDING"].CurrentValue);

						Mime mime = new Mime();
						ObservableCollection<log_data> logs = new ObservableCollection<log_data>();
						Dictionary<string, byte[]> fileContents = new Dictionary<string, byte[]>();
						try
						{
							// All chosen files are read before anything else. If any read fails,
							// the command ends here with no status change, notification or upload,
							// and the busy and waiting state is reset. The dictionary is keyed by
							// path, so rows sharing a file read it into one entry.
							UnitsLogs.ToList().ForEach((UnitLog) =>
							{
								if (!string.IsNullOrEmpty(UnitLog.LocalFileName))
								{
									fileContents[UnitLog.LocalFileName] = File.ReadAllBytes(UnitLog.LocalFileName);
								}
							});
						}
						catch (Exception)
						{
							IsBusy = false;
							SetWaiting(false);
							return;
						}
						UnitsLogs.ToList().ForEach((UnitLog) =>
						{
							log_data log = new log_data();
							// The row's unit is looked up by id in logData.OIs, and its status is
							// replaced by the one chosen in the row.
							ZALVETIX.Schema.OI.OI oi = logData.OIs.Find((o) => { return o.riferimento_oi.id == UnitLog.Unit; });
							log.description = UnitLog.Description;
							log.unit = oi.riferimento_oi;
							log.unit.stato_lavorazione = UnitLog.Status;
							// Other view models receive [reference id, unit id, new status] for
							// every row, before the save result is known.
							List<string> oiWithNewStatus = new List<string>();
							oiWithNewStatus.Add(_referenceId);
							oiWithNewStatus.Add(log.unit.id);
							oiWithNewStatus.Add(log.unit.stato_lavorazione);
							Mediator.NotifyColleagues<object>("ZALVETIX.Author.ViewModel.SharedEkbsOis.UpdateHistoryStatus", oiWithNewStatus);
							// When the log data carries an EKB, the same status is written into
							// every matching unit reference in its tree.
							if (logData.EKB != null) 
							{
								UpdateUnitsSLById(logData.EKB, UnitLog.Unit, UnitLog.Status);
							}
							log.file = new file();
							if (!string.IsNullOrEmpty(UnitLog.LocalFileName))
							{
								log.file.name = Path.GetFileName(UnitLog.LocalFileName);
								log.file.mime_type = mime.Lookup(UnitLog.LocalFileName);
								// The description is the unit id and the row description on two
								// lines: unit "U1" with description "d" gives "U1\nd".
								log.file.description = string.Format("{0}\n{1}", UnitLog.Unit, UnitLog.Description);
								log.file.path = Settings["AdvancedUnitLog.FileUploadPath"];
								// The whole file was read into memory before any status change
								// and is sent inline.
								log.file.content = fileContents[UnitLog.LocalFileName];
							}
							logs.Add(log);
						});

						// The completion handler is subscribed just before UpdateHistory starts
						// and removes itself when called, so one handler runs per save.
						if (_savingMode == AulSavingMode.isEKB)
						{
							historyEKB ekbLog = new historyEKB(logData.EKB, logs);
							_ekbDM.UpdateHistoryFinished += new Action<bool>(_UpdateHistoryFinishedEKB);
							_ekbDM.UpdateHistory(ekbLog);
						} 
						else if (_savingMode == AulSavingMode.isOIs || _savingMode == AulSavingMode.isOI)
						{
							historyOI oiLog = new historyOI(logs);
							_oiDM.UpdateHistoryFinished += new Action<bool>(_UpdateHistoryFinishedOI);
							_oiDM.UpdateHistory(oiLog);
						}
						
					}, param =>
					{
						// Enabled whenever files are not mandatory. Otherwise it is enabled only
						// when no row has both an empty description and no file. A row with only a
						// description, or only a file, counts as filled.
						return bool.Parse(Settings["AdvancedUnitLog.IsFileMandatory"]) == false || UnitsLogs.ToList().FindAll((AdvancedUnitLog x) => { return String.IsNullOrEmpty(x.Description) && String.IsNullOrEmpty(x.LocalFileName); }).Count == 0;
					});
				}
				return _sendToLog;
			}
		}

		private RelayCommand _cancel;
		public RelayCommand Cancel
		{
			get
			{
				if (_cancel == null)
				{
					// Cancel and Close differ only in DialogResult: false here and true for Close.
					// Both empty the rows first.
					_cancel = new RelayCommand(param =>
					{
						_clearData(false);
					});
				}
				return _cancel;
			}
		}

		private RelayCommand _close;
		public RelayCommand Close
		{
			get
			{
				if (_close == null)
				{
					_close = new RelayCommand(param =>
					{
						_clearData(true);
					});
				}
				return _close;
			}
		}

		private RelayCommand _restoreVersion;
		public RelayCommand RestoreVersion
		{
			get
			{
				if (_restoreVersion == null)
				{
					_restoreVersion = new RelayCommand(param =>
					{
						// Sends [reference id, unit id, version] for the row at index param, then
						// closes the dialog with a true result.
						int index = (int)param;

						List<string> data = new List<string>();
						data.Add(_referenceId);
						data.Add(UnitsLogs[index].Unit);
						data.Add(UnitsLogs[index].Version.ToString());

						Mediator.NotifyColleagues<object>("ZALVETIX.Author.ViewModel.SharedEkbsOis.RestoreVersion", data);
						_clearData(true);
					}, param =>
					{
						// Enabled only for rows after the first, so the row at index 0 can never
						// be restored.
						return param != null && (int)param > 0;
					});
				}
				return _restoreVersion;
			}
		}

		private RelayCommand _getUnitVersionContentCmd;
		public RelayCommand GetUnitVersionContentCmd
		{
			get
			{
				if (_getUnitVersionContentCmd == null)
				{
					_getUnitVersionContentCmd = new RelayCommand(param =>
					{
						IsBusy = true;
						// Loads the unit text on demand for rows whose content was not preloaded
						// by _log_LogsResultReceived.
						int index = (int)param;
						UnitsLogs[index].Content = _getUnitVersionContent(UnitsLogs[index].Unit, UnitsLogs[index].Version);
						IsBusy = false;
					});
				}
				return _getUnitVersionContentCmd;
			}
		}

		private string _getUnitVersionContent(string code, int version)
		{
			// Fetches the unit as it was at the given version. A null reply gives null content.
			riferimento_oi resOi = _oiClient.GetUnitHistory(code, version);
			if (resOi != null)
			{
                // CurrentDispatcher belongs to the calling thread, so the extraction runs
                // synchronously on that thread. Each text gets a leading newline: texts "a" and
                // "b" give "\na\nb", and no texts give an empty string.
                return System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    List<string> unis = ExtractUni(resOi.natura_OI);
                    string content = string.Empty;
                    unis.ForEach((uni) =>
                    {
                        content += "\n" + uni;
                    });
                    return content;
                });
            }
			return null;
		}

        private RelayCommand _openFileCmd;
        public RelayCommand OpenFileCmd
        {
            get
            {
                if (_openFileCmd == null)
                {
                    _openFileCmd = new RelayCommand(param =>
                    {
                        int index = (int)param;
                        if (!string.IsNullOrEmpty(UnitsLogs[index].RemoteFileLink)) 
                        {
                            // RemoteFileLink is appended to the server REST API base, and the
                            // result is started as a process. Rows without a remote link do
                            // nothing.
                            ProcessStartInfo processStartInfo = new ProcessStartInfo(Settings.GetServerRestAPIBase() + UnitsLogs[index].RemoteFileLink);
                            Process p = new Process();
                            p.StartInfo = processStartInfo;
                            p.Start();
                        }
                    });
                }
                return _openFileCmd;
            }
        }

        /// <summary>
        /// The three save sinks differ only in the saving mode they set before ManageSaveData fills
        /// the rows.
        /// </summary>
        [MediatorMessageSink("ZALVETIX.Author.ViewModel.UnitHistory.PopupToSaveOIs")]
        private void PopupToSaveOIs(Object data)
        {
            _savingMode = AulSavingMode.isOIs;
            ManageSaveData(data);
        }

        [MediatorMessageSink("ZALVETIX.Author.ViewModel.UnitHistory.PopupToSaveOI")]
        private void PopupToSaveOI(Object data)
        {
            _savingMode = AulSavingMode.isOI;
            ManageSaveData(data);
        }

        [MediatorMessageSink("ZALVETIX.Author.ViewModel.UnitHistory.PopupToSaveEKBs")]
        private void PopupToSaveEKBs(Object data)
        {
            _savingMode = AulSavingMode.isEKB;
            ManageSaveData(data);
        }

        private void ManageSaveData(Object dataToSave)
        {
            // Removes rows left from an earlier use and makes the rows editable before the new
            // units are added.
            _clearData();
            IsBusy = true;
            IsReadOnly = false;
            SetWaiting(T["UNIT_HISTORY_WAIT_LOADING"].CurrentValue);
            if (dataToSave is DataForAdvancedUnitLog)
            {
                logData = (DataForAdvancedUnitLog)dataToSave;
                _referenceId = logData.ReferenceId;
                // Adds one row per id in OIsIds, in that order. Each id needs a matching OI in
                // logData.OIs, whose text and current status fill the row. Settings.Username is
                // stored on every row.
                logData.OIsIds.ToList().ForEach((string value) =>
                {
                    AdvancedUnitLog unitLog = new AdvancedUnitLog(value);
                    unitLog.User = Settings.Username;
                    ZALVETIX.Schema.OI.OI currentOI = logData.OIs.Find((o) => { return o.riferimento_oi.id == value; });
                    List<string> unis = ExtractUni(currentOI.riferimento_oi.natura_OI);
                    string content = string.Empty;
                    unis.ForEach((uni) =>
                    {
                        content += "\n" + uni;
                    });
                    unitLog.Content = content;
                    unitLog.Status = currentOI.riferimento_oi.stato_lavorazione;

                    UnitsLogs.Add(unitLog);
                });
                IsBusy = false;
                SetWaiting(false);
            } 
        }

        [MediatorMessageSink("ZALVETIX.Author.ViewModel.UnitHistory.HistoryPopup")]
        private void PopupToViewUnitHistory(Object data)
        {
            if (data is List<string>)
            {
                List<string> d = data as List<string>;
                // Only a two-item list of [reference id, unit code] is accepted, and any other
                // payload is ignored. The reference id is kept even when the code is null.
                if (d.Count == 2)
                {
                    _referenceId = d[0];
                    string code = d[1];
                    if (code != null)
                    {
                        IsBusy = true;
                        _clearData();
                        IsReadOnly = true;
                        SetWaiting(T["UNIT_HISTORY_WAIT_LOADING"].CurrentValue);
                        // Subscribes before the request so the reply is handled. The handler
                        // removes itself when it runs.
                        _log.LogsResultReceived += this._log_LogsResultReceived;
                        _log.GetLog(code, null, "UNIT HISTORY", null, null, null);
                    }
                }
            }
        }

        private void _UpdateHistoryFinishedOI(bool result)
        {
            // Removing a new delegate for the same method and target detaches the one added in
            // SendToLog, so a later save does not run this handler twice.
            _oiDM.UpdateHistoryFinished -= new Action<bool>(_UpdateHistoryFinishedOI);
            _UpdateHistoryFinished(result);
        }

        private void _UpdateHistoryFinishedEKB(bool result)
        {
            // Same self-removal as for the OI data model, applied to the EKB data model.
            _ekbDM.UpdateHistoryFinished -= new Action<bool>(_UpdateHistoryFinishedEKB);
            _UpdateHistoryFinished(result);
        }

        /// <summary>
        /// The pallet mode sends the pallet's messages; the units mode, and any save started from a
        /// pallet, the units' messages; the single unit mode the unit's. All of them reach the
        /// sinks by their "ViewModel.EKB" names. On success the rows are cleared and the dialog
        /// closes; on failure the data stays for a retry.
        /// </summary>
        private void _UpdateHistoryFinished(bool result)
        {
            string successMessage = "";
            string failureMessage = "";
            if (_savingMode == AulSavingMode.isEKB)
            {
                successMessage = "ZALVETIX.Author.ViewModel.EKB.SetEKBSaved";
                failureMessage = "ZALVETIX.Author.ViewModel.EKB.SetEKBNotSaved";
            } 
            else if (_savingMode == AulSavingMode.isOIs || logData.SourceType == DataForAdvancedUnitLog.SourceTypeEnum.isEKB)
            {
                successMessage = "ZALVETIX.Author.ViewModel.EKB.SetOIsSaved";
                failureMessage = "ZALVETIX.Author.ViewModel.EKB.SetOIsNotSaved";
            }
            else if (_savingMode == AulSavingMode.isOI)
            {
                successMessage = "ZALVETIX.Author.ViewModel.EKB.SetOISaved";
                failureMessage = "ZALVETIX.Author.ViewModel.EKB.SetOINotSaved";
            }
            if (result)
            {
                Mediator.NotifyColleagues<DataForAdvancedUnitLog>(successMessage, logData);
                _clearData(true);
            }
            else
            {
                Mediator.NotifyColleagues<DataForAdvancedUnitLog>(failureMessage, logData);
            }

            // Runs on both outcomes, so the busy indicator is cleared even when the save failed.
            IsBusy = false;
            SetWaiting(false);
        }

        private void _log_LogsResultReceived(ObservableCollection<log> obj)
        {
            _log.LogsResultReceived -= this._log_LogsResultReceived;
            if (obj != null)
            {
                obj.ToList().ForEach((log el) =>
                {
                    AdvancedUnitLog value = new AdvancedUnitLog(el);
                    // The count is checked before each Add, so only the rows at indexes 0 and 1
                    // get their content fetched now. Later rows load it through
                    // GetUnitVersionContentCmd.
                    if (UnitsLogs.Count < 2)
                    {
                        value.Content = _getUnitVersionContent(value.Unit, value.Version);
                    }
                    UnitsLogs.Add(value);
                });

                IsBusy = false;
                SetWaiting(false);
            }
        }

        private void SetWaiting(bool isWaiting = true)
        {
            // Passes an empty text, so SetWaiting(false) both hides the indicator and clears its
            // text.
            SetWaiting("", isWaiting);
        }

        private void SetWaiting(string waitingText, bool isWaiting = true)
        {
            WaitingText = waitingText;
            IsWaiting = isWaiting;
        }

        private void UpdateUnitsSLById(EKB_piatto ekb, string unitId, string sl)
        {
            // Walks each top-level group. The group overload recurses into nested groups, so
            // matching references at any depth get the status.
            foreach (gruppo_logico gl in ekb.campo_GL)
            {
                UpdateUnitsSLById(gl, unitId, sl);
            }
        }

        private void UpdateUnitsSLById(gruppo_logico gl, string unitId, string sl)
        {
            // Every version of a group is searched, so a matching reference is updated in all
            // versions.
            foreach (versione v in gl.versione)
            {
                foreach (contenuto c in v.contenuto)
                {
                    // A content item is handled either as a nested group, which is recursed into,
                    // or as a unit reference compared by id.
                    if (c.gruppo_logico != null)
                    {
                        UpdateUnitsSLById(c.gruppo_logico, unitId, sl);
                    }
                    else if (c.riferimento_oi != null && c.riferimento_oi.id.Equals(unitId))
                    {
                        c.riferimento_oi.stato_lavorazione = sl;
                    }
                }
            }
        }

        private void _clearData(bool bDialogResult)
        {
            _clearData();
            // The rows are emptied before DialogResult is set, so the dialog closes on an empty
            // list.
            DialogResult = bDialogResult;
        }

        private void _clearData()
        {
            UnitsLogs.Clear();
            IsOiSaved = false;
        }

        #region Parse Log
        /// <summary>
        /// Collects the UNI texts and image hrefs of a unit's body in document order. The body is
        /// matched by exact runtime type, so an Item that is neither exactly flusso nor spaziale
        /// gives an empty list.
        /// </summary>
        private List<string> ExtractUni(ZALVETIX.Schema.OI.natura_OI oi)
        {
            List<string> result = new List<string>();
            if (oi.Item != null)
            {
                if (oi.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.flusso)))
                {
                    ExtractUni(oi.flusso, result);
                }
                else if (oi.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.spaziale)))
                {
                    ExtractUni(oi.spaziale, result);
                }
            }

            return result;
        }

        private void ExtractUni(ZALVETIX.Schema.OI.flusso flusso, List<string> outlist)
        {
            if (flusso.componente != null)
            {
                ExtractUni(flusso.componente, outlist);
            }
        }

        private void ExtractUni(ZALVETIX.Schema.OI.spaziale spaziale, List<string> outlist)
        {
            // Each box_ancorato contributes either the components of its flusso_testo or, for an
            // ImmagineTipo, the file href. Null boxes and boxes without content are skipped.
            if (spaziale.box_ancorato != null)
            {
                foreach (ZALVETIX.Schema.OI.box_ancorato ba in spaziale.box_ancorato)
                {
                    if (ba != null && ba.contenuto != null && ba.contenuto.Item != null)
                    {
                        if (ba.contenuto.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.flusso_testo)))
                        {
                            if (ba.contenuto.flusso_testo.componente != null)
                            {
                                ExtractUni(ba.contenuto.flusso_testo.componente, outlist);
                            }
                        }
                        else if (ba.contenuto.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.ImmagineTipo)))
                        {
                            if (ba.contenuto.immagine.file != null)
                            {
                                if (ba.contenuto.immagine.file.href != null)
                                {
                                    outlist.Add(ba.contenuto.immagine.file.href);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the components in order and appends to outlist. Each blocco_testo adds the UNI of
        /// every element that has one. Each tabella cell recurses into its flusso or spaziale, so
        /// content inside cells, including further tables, is followed to any depth.
        /// </summary>
        private void ExtractUni(ObservableCollection<ZALVETIX.Schema.OI.flussoComponente> flusso, List<string> outlist)
        {
            foreach (ZALVETIX.Schema.OI.flussoComponente fc in flusso)
            {
                if (fc.Item != null)
                {
                    if (fc.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.blocco_testo)))
                    {
                        if (fc.blocco_testo.paragrafo != null)
                        {
                            foreach (ZALVETIX.Schema.OI.paragrafo p in fc.blocco_testo.paragrafo)
                            {
                                foreach (ZALVETIX.Schema.OI.elemento e in p.elemento)
                                {
                                    if (e.testo != null)
                                    {
                                        if (e.testo.UNI != null)
                                        {
                                            outlist.Add(e.testo.UNI);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (fc.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.tabella)))
                    {
                        if (fc.tabella.riga != null)
                        {
                            foreach (ZALVETIX.Schema.OI.tabellaRiga r in fc.tabella.riga)
                            {
                                if (r != null && r.cella != null)
                                {
                                    foreach (ZALVETIX.Schema.OI.tabellaRigaCella c in r.cella)
                                    {
                                        if (c != null && c.Item != null)
                                        {
                                            if (c.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.flusso)))
                                            {
                                                ExtractUni(c.flusso, outlist);
                                            }
                                            else if (c.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.spaziale)))
                                            {
                                                ExtractUni(c.spaziale, outlist);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else if (fc.Item.GetType().Equals(typeof(ZALVETIX.Schema.OI.box_ancorato)))
                    {
                        // For a box_ancorato component only its flusso_testo components are read,
                        // so its image href is not collected here, unlike in the spaziale
                        // overload.
                        if (fc.box_ancorato.contenuto.flusso_testo != null)
                        {
                            if (fc.box_ancorato.contenuto.flusso_testo.componente != null)
                            {
                                ExtractUni(fc.box_ancorato.contenuto.flusso_testo.componente, outlist);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
