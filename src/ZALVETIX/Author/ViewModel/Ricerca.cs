/*
 * Drives a search screen over EKB and OI records. It offers field searches with match-type, state
 * and date filters, a full-text mode, paging, and actions on the selected row. A search command
 * reads the bound fields, escapes them and calls a data-model search. The reply comes back through
 * an event whose handler sets the paging numbers and flags, rebuilds Result and clears the busy
 * state. ResultsStart and ResultsEnd from the last reply set the next and previous offsets.
 * ResultsAreOI tells the detail and copy actions how to read the selected row's code.
 */
#region Imports
using ZALRANEX.Logger;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.DataModel;
using static ZALVETIX.Author.Plugin.Artifacts.XML.Manager;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALVETIX.Schema.ConfigurationPallet;
using ZALVETIX.Schema.Ricerca;
using ZALVETIX.WS.EKB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using MVVm.Core;
using System.Windows;
using ZALRANEX.Plugin;
using System.Windows.Threading;
using ZALRANEX.GUI.Utils;
using ZALVETIX.Author.ViewModel.DragDrop;
#endregion

namespace ZALVETIX.Author.ViewModel
{
	public class Ricerca : AuthorViewModelBase
	{
		/// <summary>
		/// Cached on first read of StaticSettings and shared by every instance. CODICE_SEPARATOR is
		/// static, so it cannot reach the instance Settings and reads this instead.
		/// </summary>
		static ISettings _staticSettings;
		internal static ISettings StaticSettings
		{
			get
			{
				if (_staticSettings == null)
					_staticSettings = EntryPoint.Instance.Container.GetInstance<ISettings>();
				return _staticSettings;
			}
		}
		/// <summary>
		/// Default separator between an OI code and its version. CODICE_SEPARATOR replaces it with
		/// the ServerOICodeVersionDiv setting whenever that entry exists, and otherwise keeps the
		/// last value it read.
		/// </summary>
		static string _code_separator = "-|_|-";
		/// <summary>
		/// Used to split a selected row's code into code and version. With the default, a code of
		/// ABC-|_|-3 gives ABC and version 3. A code with no separator gives the whole code, and
		/// the callers then keep their default version of 1.
		/// </summary>
		internal static string CODICE_SEPARATOR
		{
			get
			{
				if (StaticSettings.Settings["ServerOICodeVersionDiv"] != null)
					_code_separator = StaticSettings.Settings["ServerOICodeVersionDiv"].Value;
				return _code_separator;
			}
		}
		EKB _vm;
		/// <summary>
		/// Resolved lazily from the container and kept afterwards. The constructor reads it, so
		/// resolution happens when the view model is built.
		/// </summary>
		EKB _ekbVM
		{
			get
			{
				if (_vm == null)
					_vm = EntryPoint.Instance.Container.GetInstance<EKB>();
				return _vm;
			}
		}
		OI _vmoi;
		OI _oiVM
		{
			get
			{
				if (_vmoi == null)
					_vmoi = EntryPoint.Instance.Container.GetInstance<OI>();
				return _vmoi;
			}
		}
		/// <summary>
		/// Resolved from the container on every access rather than cached, as are _oiDM and
		/// _ricercaDM.
		/// </summary>
		ZALVETIX.Author.DataModel.EKB _ekbDM
		{
			get
			{
				return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.EKB>();
			}
		}
		/// <summary>
		/// Unlike the other data-model accessors, a resolution failure here is written to the
		/// console and null is returned, so callers get null instead of an exception.
		/// </summary>
		ZALVETIX.Author.DataModel.OI _oiDM
		{
			get
			{
				ZALVETIX.Author.DataModel.OI result = null;
				try
				{
					result = EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.OI>();
				}
				catch (Exception ex)
				{
					System.Console.Write(ex.Message);
				}
				return result;
			}
		}
		ZALVETIX.Author.DataModel.Ricerca _ricercaDM
		{
			get
			{
				return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.Ricerca>();
			}
		}

		#region Constructors
		/// <summary>
		/// Wires the reply events and mirrors the Codice of the EKB and OI view models into
		/// AuthorCodice.
		/// </summary>
		public Ricerca()
		{
			try
			{
				// The result events are static on the data-model types, so every instance of this
				// view model hears every reply, whichever instance started the search.
				ZALVETIX.Author.DataModel.EKB.RicercaEKBResultsReceived += _ekbDM_RicercaEKBResultsReceived;
				ZALVETIX.Author.DataModel.OI.RicercaResultsReceived += _oiDM_RicercaResultsReceived;
				
				// Keeps AuthorCodice in step with the Codice of the EKB and OI view models;
				// whichever of the two changed last wins.
				_ekbVM.PropertyChanged += (sender, e) =>
					{
						if (e.PropertyName.Equals("Codice"))
						{
							this.AuthorCodice = _ekbVM.Codice;
						}
					};
				_oiVM.PropertyChanged += (sender, e) =>
					{
						if (e.PropertyName.Equals("Codice"))
						{
							this.AuthorCodice = _oiVM.Codice;
						}
					};
				
			}
			catch (Exception ex)
			{
				// A failure while wiring events is logged and swallowed, so the object is still
				// created but may lack some of its subscriptions.
				Console.WriteLine(ex.Message);
				EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
			}
		}

		#endregion // Constructors

		#region Data Model Access Properties

		#region Search-related Properties

		/// <summary>
		/// Puts a backslash in front of each character listed in CharsToDelimit, one character at a
		/// time in list order. With the default list the text a"b becomes a\"b. Null or empty input
		/// yields an empty string. If a backslash is itself listed after another character, the
		/// backslashes already inserted are escaped too.
		/// </summary>
		private string GetDelimitedSearchString(string search)
		{
			if (string.IsNullOrEmpty(search))
				search = "";
			string delimitedSearch = search;
			foreach(char c in CharsToDelimit)
			{
				delimitedSearch = delimitedSearch.Replace(c.ToString(), string.Format("{0}{1}", @"\", c));
			}
			return delimitedSearch;
		}
		
		/// <summary>
		/// Implement SearchEKB method.
		/// </summary>
		public void SearchForEKB()
		{
			// Searching must run on the UI thread because it sets bound properties and clears the
			// bound list. A call from another thread re-enters this method there through a
			// synchronous Invoke.
			if (Application.Current.Dispatcher.CheckAccess())
			{
				IsBusy = true;
				// Hides the pager until the reply handler decides whether the result spans more
				// than one page.
				IsPagedResult = false;
				WaitingForSearch = true;
				if (Result != null && Result.List != null)
				{
					Result.List.Clear();
				}

				// Turns the Tipo match type into three nullable flags. Includes leaves all three
				// null, and each other choice sets exactly one to true; for example Ends_with
				// gives null, true, null.
				bool? startsTipo = null;
				bool? endsTipo = null;
				bool? exactTipo = null;
				if (_searchTypeTipo == SearchTypeEnum.Starts_with)
				{
					startsTipo = true;
				}
				else if (_searchTypeTipo == SearchTypeEnum.Ends_with)
				{
					endsTipo = true;
				}
				else if (_searchTypeTipo == SearchTypeEnum.Exact_match)
				{
					exactTipo = true;
				}

				// Same mapping for the Codice match type. These flags go only to the EKB search;
				// the OI search takes IsExactMatch instead.
				bool? startsCodice = null;
				bool? endsCodice = null;
				bool? exactCodice = null;
				if (_searchTypeCodice == SearchTypeEnum.Starts_with)
				{
					startsCodice = true;
				}
				else if (_searchTypeCodice == SearchTypeEnum.Ends_with)
				{
					endsCodice = true;
				}
				else if (_searchTypeCodice == SearchTypeEnum.Exact_match)
				{
					exactCodice = true;
				}

				// Dates are sent as yyyy-MM-dd strings, or as null when unset. The upper bound is
				// sent as the day after the chosen one, and only the date part reaches the
				// request.
				string modifica_da = null;
				string modifica_a = null;
				if (LastModifiedDateFrom.HasValue)
					modifica_da = LastModifiedDateFrom.Value.ToString("yyyy-MM-dd");
				if (LastModifiedDateTo.HasValue)
				{
					DateTime tempToDate = LastModifiedDateTo.Value;
					tempToDate = tempToDate.AddDays(1);
					modifica_a = tempToDate.ToString("yyyy-MM-dd");
				}

				// Full-text mode ignores every filter and the type fields. It sends only the
				// escaped SearchCodice text, to the section named ois or ekb.
				if (_isFullText)
				{
					if (_isOI)
						SearchFullText("ois");
					else
						SearchFullText("ekb");
				}
				else
				{
					// Field search picks one of eight calls by IsOI, IsExtended and IsType.
					// Without IsExtended, the state filters and the pallet code are sent as null.
					// Without IsType, the Tipo text and its match flags are null. The offset is 0
					// because this always starts from the first page.
					if (IsOI)
					{
						if (IsExtended)
						{
							// For OI, the working-state slot carries the history status instead
							// when ShowHistoryStatuses is true. The pallet code is sent only when
							// ShowCodPalletSearchParam is true.
							if (IsType)
								_oiDM.RestSearchForOI(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																GetDelimitedSearchString(this._searchTipo),
																IsExactMatch,
																_searchStatoVita,
																ShowHistoryStatuses ? _searchHistoryStatus : _searchStatoLavorazione,
																modifica_da,
																modifica_a,
																ShowCodPalletSearchParam ? SearchCodicePallet : null,
																startsTipo, endsTipo, exactTipo);
							else
								_oiDM.RestSearchForOI(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																null,
																IsExactMatch,
																_searchStatoVita,
																ShowHistoryStatuses ? _searchHistoryStatus : _searchStatoLavorazione,
																modifica_da,
																modifica_a,
																ShowCodPalletSearchParam ? SearchCodicePallet : null,
																null, null, null);
						}
						else
						{
							if (IsType)
								_oiDM.RestSearchForOI(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																GetDelimitedSearchString(this._searchTipo),
																IsExactMatch,
																null,
																null,
																modifica_da,
																modifica_a,
																null, 
																startsTipo, endsTipo, exactTipo);
							else
								_oiDM.RestSearchForOI(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																null,
																IsExactMatch,
																null,
																null,
																modifica_da, modifica_a, null,
																null, null, null);
						}
					}
					else // if IsEKB
					{
						// For EKB, the exact flag comes from the Codice match type. It is followed
						// by the Tipo flags and then the Codice starts and ends flags.
						if (IsExtended)
						{
							if (IsType)
								_ekbDM.RestSearchForEKB(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																GetDelimitedSearchString(this._searchTipo),
																exactCodice,
																_searchStatoVita,
																_searchStatoLavorazione,
																modifica_da, modifica_a,
																startsTipo, endsTipo, exactTipo,
																startsCodice, endsCodice);
							else
								_ekbDM.RestSearchForEKB(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																null,
																exactCodice,
																_searchStatoVita,
																_searchStatoLavorazione,
																modifica_da, modifica_a, null, null, null,
																startsCodice, endsCodice);
						}
						else
						{
							if (IsType)
								_ekbDM.RestSearchForEKB(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																GetDelimitedSearchString(this._searchTipo),
																exactCodice,
																null,
																null,
																modifica_da, modifica_a, startsTipo, endsTipo, exactTipo,
																startsCodice, endsCodice);
							else
								_ekbDM.RestSearchForEKB(
																GetDelimitedSearchString(this._searchCodice),
																0,
																ResultsLimitAsInt,
																null,
																exactCodice,
																null,
																null,
																modifica_da, modifica_a, null, null, null,
																startsCodice, endsCodice);
						}
					}
				}
			}
			else
			{
				Application.Current.Dispatcher.Invoke((Action)delegate
				{
					SearchForEKB();
				});
			}
		}
		
		/// <summary>
		/// Implement SearchForNext method.
		/// </summary>
		public void SearchForNext()
		{
			// Fetches the page after the current one with the same arguments as SearchForEKB. It
			// runs on the calling thread without the dispatcher check, and it leaves IsPagedResult
			// unchanged.
			IsBusy = true;
			WaitingForSearch = true;
			// The offset is the 1-based ResultsEnd of the last reply, which equals the 0-based
			// index of the next row. After rows 1 to 50 with a limit of 50, the next request
			// starts at offset 50.
			int resultsOffset = 0;
			if (_resultsEnd != 0)
				resultsOffset = _resultsEnd;
			if (Result != null && Result.List != null)
			{
				Result.List.Clear();
			}

			bool? startsTipo = null;
			bool? endsTipo = null;
			bool? exactTipo = null;
			if (_searchTypeTipo == SearchTypeEnum.Starts_with)
			{
				startsTipo = true;
			}
			else if (_searchTypeTipo == SearchTypeEnum.Ends_with)
			{
				endsTipo = true;
			}
			else if (_searchTypeTipo == SearchTypeEnum.Exact_match)
			{
				exactTipo = true;
			}

			bool? startsCodice = null;
			bool? endsCodice = null;
			bool? exactCodice = null;
			if (_searchTypeCodice == SearchTypeEnum.Starts_with)
			{
				startsCodice = true;
			}
			else if (_searchTypeCodice == SearchTypeEnum.Ends_with)
			{
				endsCodice = true;
			}
			else if (_searchTypeCodice == SearchTypeEnum.Exact_match)
			{
				exactCodice = true;
			}

			string modifica_da = null;
			string modifica_a = null;
			if (LastModifiedDateFrom.HasValue)
				modifica_da = LastModifiedDateFrom.Value.ToString("yyyy-MM-dd");
			if (LastModifiedDateTo.HasValue)
			{
				DateTime tempToDate = LastModifiedDateTo.Value;
				tempToDate = tempToDate.AddDays(1);
				modifica_a = tempToDate.ToString("yyyy-MM-dd");
			}

			// Full-text pages go through SearchFullTextNext with the same offset.
			if (_isFullText)
			{
				if (_isOI)
					SearchFullTextNext("ois", resultsOffset);
				else
					SearchFullTextNext("ekb", resultsOffset);
			}
			else
			{
				if (IsOI)
				{
					if (IsExtended)
					{
						if (IsType)
							_oiDM.RestSearchForOI(
															GetDelimitedSearchString(this._searchCodice),
															resultsOffset,
															ResultsLimitAsInt,
															GetDelimitedSearchString(this._searchTipo),
															IsExactMatch,
															_searchStatoVita,
															ShowHistoryStatuses ? _searchHistoryStatus : _searchStatoLavorazione,
															modifica_da, modifica_a,
															ShowCodPalletSearchParam ? SearchCodicePallet : null,
															startsTipo, endsTipo, exactTipo);
						else
							_oiDM.RestSearchForOI(
					                           			GetDelimitedSearchString(this._searchCodice),
					                           			resultsOffset,
					                           			ResultsLimitAsInt,
					                           			null,
					                           			IsExactMatch,
														_searchStatoVita,
														ShowHistoryStatuses ? _searchHistoryStatus : _searchStatoLavorazione,
														modifica_da, modifica_a,
														ShowCodPalletSearchParam ? SearchCodicePallet : null,
					                           			null, null, null);
					}
					else
					{
						if (IsType)
							_oiDM.RestSearchForOI(
															GetDelimitedSearchString(this._searchCodice),
															resultsOffset,
															ResultsLimitAsInt,
															GetDelimitedSearchString(this._searchTipo),
															IsExactMatch,
															null,
															null,
															modifica_da, modifica_a, null,
															startsTipo, endsTipo, exactTipo);
						else
							_oiDM.RestSearchForOI(
					                           			GetDelimitedSearchString(this._searchCodice),
					                           			resultsOffset,
					                           			ResultsLimitAsInt,
					                           			null,
					                           			IsExactMatch,
					                           			null,
					                           			null,
					                           			modifica_da, modifica_a, null,
					                           			null, null, null);
					}
				}
				else // if IsEKB
				{
					if (IsExtended)
					{
						if (IsType)
							_ekbDM.RestSearchForEKB(
															GetDelimitedSearchString(this._searchCodice),
															resultsOffset,
															ResultsLimitAsInt,
															GetDelimitedSearchString(this._searchTipo),
															exactCodice,
					                           				_searchStatoVita, _searchStatoLavorazione,
					                           				modifica_da, modifica_a,
					                           				startsTipo, endsTipo, exactTipo,
					                           				startsCodice, endsCodice);
						else
							_ekbDM.RestSearchForEKB(
					                           				GetDelimitedSearchString(this._searchCodice),
					                           				resultsOffset,
					                           				ResultsLimitAsInt,
					                           				null,
					                           				exactCodice,
					                           				_searchStatoVita, _searchStatoLavorazione,
					                           				modifica_da, modifica_a, null, null, null,
					                           				startsCodice, endsCodice);
					}
					else
					{
						if (IsType)
							_ekbDM.RestSearchForEKB(
					                           				GetDelimitedSearchString(this._searchCodice),
					                           				resultsOffset,
					                           				ResultsLimitAsInt,
					                           				GetDelimitedSearchString(this._searchTipo),
					                           				exactCodice,
					                           				null, null,
					                           				modifica_da, modifica_a, startsTipo, endsTipo, exactTipo,
					                           				startsCodice, endsCodice);
						else
							_ekbDM.RestSearchForEKB(
					                           				GetDelimitedSearchString(this._searchCodice),
					                           				resultsOffset,
					                           				ResultsLimitAsInt,
					                           				null,
					                           				exactCodice,
					                           				null, null,
					                           				modifica_da, modifica_a,
					                           				null, null, null,
					                           				startsCodice, endsCodice);
					}
				}
			}
		}
		
		/// <summary>
		/// Implement SearchForPrevious method.
		/// </summary>
		public void SearchForPrevious()
		{
			// Fetches the page before the current one; apart from the offset it builds the same
			// arguments as SearchForEKB.
			IsBusy = true;
			WaitingForSearch = true;
			// Offset trace with a limit of 50: showing rows 101 to 150 gives 101-1-50 = 50, which
			// asks for rows 51 to 100, and showing 51 to 100 gives 0. A ResultsEnd below the
			// limit, or exactly 1, gives 0, and any negative result is clamped to 0.
			int resultsOffset = 0;
			if (_resultsEnd != 1)
			{
				if (_resultsEnd < ResultsLimitAsInt)
					resultsOffset = 0;
				else
					resultsOffset = _resultsStart - 1 - ResultsLimitAsInt;
			}
			if (resultsOffset < 0)
				resultsOffset = 0;
			if (Result != null && Result.List != null)
			{
				Result.List.Clear();
			}

			bool? startsTipo = null;
			bool? endsTipo = null;
			bool? exactTipo = null;
			if (_searchTypeTipo == SearchTypeEnum.Starts_with)
			{
				startsTipo = true;
			}
			else if (_searchTypeTipo == SearchTypeEnum.Ends_with)
			{
				endsTipo = true;
			}
			else if (_searchTypeTipo == SearchTypeEnum.Exact_match)
			{
				exactTipo = true;
			}

			bool? startsCodice = null;
			bool? endsCodice = null;
			bool? exactCodice = null;
			if (_searchTypeCodice == SearchTypeEnum.Starts_with)
			{
				startsCodice = true;
			}
			else if (_searchTypeCodice == SearchTypeEnum.Ends_with)
			{
				endsCodice = true;
			}
			else if (_searchTypeCodice == SearchTypeEnum.Exact_match)
			{
				exactCodice = true;
			}

			string modifica_da = null;
			string modifica_a = null;
			if (LastModifiedDateFrom.HasValue)
				modifica_da = LastModifiedDateFrom.Value.ToString("yyyy-MM-dd");
			if (LastModifiedDateTo.HasValue)
			{
				DateTime tempToDate = LastModifiedDateTo.Value;
				tempToDate = tempToDate.AddDays(1);
				modifica_a = tempToDate.ToString("yyyy-MM-dd");
			}

			// Full-text pages go through SearchFullTextPrevious with this offset.
			if (_isFullText)
			{
				if (_isOI)
					SearchFullTextPrevious("ois", resultsOffset);
				else
					SearchFullTextPrevious("ekb", resultsOffset);
			}
			else
			{
				if (IsOI)
				{
					if (IsExtended)
					{
						if (IsType)
							_oiDM.RestSearchForOI(
															GetDelimitedSearchString(this._searchCodice),
															resultsOffset,
															ResultsLimitAsInt,
															GetDelimitedSearchString(this._searchTipo),
															IsExactMatch,
															_searchStatoVita,
															ShowHistoryStatuses ? _searchHistoryStatus : _searchStatoLavorazione,
															modifica_da, modifica_a,
															ShowCodPalletSearchParam ? SearchCodicePallet : null,
															startsTipo, endsTipo, exactTipo);
						else
							_oiDM.RestSearchForOI(
					                           			GetDelimitedSearchString(this._searchCodice),
					                           			resultsOffset,
					                           			ResultsLimitAsInt,
					                           			null,
					                           			IsExactMatch,
														_searchStatoVita,
														ShowHistoryStatuses ? _searchHistoryStatus : _searchStatoLavorazione,
														modifica_da, modifica_a,
														ShowCodPalletSearchParam ? SearchCodicePallet : null,
					                           			null, null, null);
					}
					else
					{
						if (IsType)
							_oiDM.RestSearchForOI(
															GetDelimitedSearchString(this._searchCodice),
															resultsOffset,
															ResultsLimitAsInt,
															GetDelimitedSearchString(this._searchTipo),
															IsExactMatch,
															null,
															null,
															modifica_da, modifica_a, null, 
															startsTipo, endsTipo, exactTipo);
						else
							_oiDM.RestSearchForOI(
					                           			GetDelimitedSearchString(this._searchCodice),
					                           			resultsOffset,
					                           			ResultsLimitAsInt,
					                           			null,
					                           			IsExactMatch,
					                           			null,
					                           			null,
					                           			modifica_da, modifica_a, null,
					                           			null, null, null);
					}
				}
				else // if IsEKB
				{
					if (IsExtended)
					{
						if (IsType)
							_ekbDM.RestSearchForEKB(
															GetDelimitedSearchString(this._searchCodice),
															resultsOffset,
															ResultsLimitAsInt,
															GetDelimitedSearchString(this._searchTipo),
															exactCodice,
					                           				_searchStatoVita, _searchStatoLavorazione,
					                           				modifica_da, modifica_a,
					                           				startsTipo, endsTipo, exactTipo,
					                           				startsCodice, endsCodice);
						else
							_ekbDM.RestSearchForEKB(
					                           				GetDelimitedSearchString(this._searchCodice),
					                           				resultsOffset,
					                           				ResultsLimitAsInt,
					                           				null,
					                           				exactCodice,
					                           				_searchStatoVita, _searchStatoLavorazione,
					                           				modifica_da, modifica_a, null, null, null,
					                           				startsCodice, endsCodice);
					}
					else
					{
						if (IsType)
							_ekbDM.RestSearchForEKB(
					                           				GetDelimitedSearchString(this._searchCodice),
					                           				resultsOffset,
					                           				ResultsLimitAsInt,
					                           				GetDelimitedSearchString(this._searchTipo),
					                           				exactCodice,
					                           				null, null,
					                           				modifica_da, modifica_a, startsTipo, endsTipo, exactTipo,
					                           				startsCodice, endsCodice);
						else
							_ekbDM.RestSearchForEKB(
					                           				GetDelimitedSearchString(this._searchCodice),
					                           				resultsOffset,
					                           				ResultsLimitAsInt,
					                           				null,
					                           				exactCodice,
					                           				null, null,
					                           				modifica_da, modifica_a,
					                           				null, null, null,
					                           				startsCodice, endsCodice);
					}
				}
			}
		}
		
		/// <summary>
		/// Handles every EKB field-search reply. start and end arrive 0-based and are shown
		/// 1-based, so start 0 and end 49 display as 1 to 50.
		/// </summary>
		private void _ekbDM_RicercaEKBResultsReceived(ricercaCodiceEKBSOUTEKBSEKB[] obj, int count, int start, int end)
		{
			ResultsAreOI = false;
			ResultsCount = count;
			ResultsStart = start + 1;
			ResultsEnd = end + 1;
			// A count below ResultsEnd marks the last page. On the first page there is nothing to
			// page; otherwise Previous is on and Next is off. With count 120, start 100 and end
			// 149, ResultsEnd is 150, so only Previous is enabled.
			if (ResultsCount < ResultsEnd)
			{
				if (ResultsStart == 1)
				{
					IsPagedResult = false; 
				}
				else
				{
					IsPrevEnabled = true;
					IsNextEnabled = false;
					IsPagedResult = true;
					OnPropertyChanged("ResultsSummary");
				}
			}
			else
			{
				// Otherwise more rows may follow, so Next stays on, including when the count
				// equals ResultsEnd, and Previous is on except on the first page. ResultsSummary
				// is raised by hand because it is computed and no setter raises it.
				IsPrevEnabled = ResultsStart != 1;
				IsNextEnabled = true;
				IsPagedResult = true;
				OnPropertyChanged("ResultsSummary");
			}
			// A new RicercaResult replaces the old one so bindings see a fresh list. A null or
			// empty reply produces one placeholder row with "Nessun risultato" in each shown
			// field.
			Result = new RicercaResult();
			if(obj != null && obj.Length > 0) {
				foreach (var item in obj)
				{
					Result.List.Add(new EKBSearchByCodeResult(item));
				}
			} else {
				EKBSearchByCodeResult tempObj = new EKBSearchByCodeResult();
				tempObj.codice = "Nessun risultato";
				tempObj.data_creazione = "Nessun risultato";
				tempObj.data_modifica = "Nessun risultato";
				tempObj.mandante = "Nessun risultato";
				tempObj.stato_lavorazione = "Nessun risultato";
				tempObj.stato_vita = "Nessun risultato";
				Result.List.Add(tempObj);
			}

			// Clearing WaitingForSearch makes CanSearch true again, which the search command
			// re-reads after the requery below.
			WaitingForSearch = false;
			IsBusy = false;
			// The reply came with no user input, so WPF is asked to ask the commands again.
			CommandManager.InvalidateRequerySuggested();
		}
		
		/// <summary>
		/// Sends one full-text query for the escaped SearchCodice text from offset 0. The reply
		/// handler is attached before each call and removes itself when a reply arrives, so each
		/// call adds one subscription and each reply removes one.
		/// </summary>
		public void SearchFullText(string tipo)
		{
			ricercheRicerca[] _ricerche = new ricercheRicerca[1];
			ricercheRicerca _ricerca = new ricercheRicerca();
			_ricerca.testoRicerca = GetDelimitedSearchString(this._searchCodice);
			_ricerche[0] = _ricerca;
			_ricercaDM.RecercaResultsReceived +=  RicercaDM_RecercaResultsReceived;
			_ricercaDM.Search(tipo, _ricerche, 0, ResultsLimitAsInt);
		}
		
		/// <summary>
		/// Same as SearchFullText but starting at the offset computed by SearchForNext.
		/// </summary>
		public void SearchFullTextNext(string tipo, int offset)
		{
			ricercheRicerca[] _ricerche = new ricercheRicerca[1];
			ricercheRicerca _ricerca = new ricercheRicerca();
			_ricerca.testoRicerca = GetDelimitedSearchString(this._searchCodice);
			_ricerche[0] = _ricerca;
			_ricercaDM.RecercaResultsReceived +=  RicercaDM_RecercaResultsReceived;
			_ricercaDM.Search(tipo, _ricerche, offset, ResultsLimitAsInt);
		}
		
		/// <summary>
		/// Identical to SearchFullTextNext; the offset comes from SearchForPrevious.
		/// </summary>
		public void SearchFullTextPrevious(string tipo, int offset)
		{
			ricercheRicerca[] _ricerche = new ricercheRicerca[1];
			ricercheRicerca _ricerca = new ricercheRicerca();
			_ricerca.testoRicerca = GetDelimitedSearchString(this._searchCodice);
			_ricerche[0] = _ricerca;
			_ricercaDM.RecercaResultsReceived +=  RicercaDM_RecercaResultsReceived;
			_ricercaDM.Search(tipo, _ricerche, offset, ResultsLimitAsInt);
		}
		
		/// <summary>
		/// Handles full-text replies for both sections. sezione carries the ois or ekb string the
		/// search sent and decides the row type and ResultsAreOI.
		/// </summary>
		private void RicercaDM_RecercaResultsReceived(ricercaResponseRicercaResultsRicercaResult[] obj, string sezione, int count, int start, int end) 
		{
			_ricercaDM.RecercaResultsReceived -= RicercaDM_RecercaResultsReceived;
			// When the service reports no count but returns rows, the row count stands in; for
			// example, 12 rows with count 0 give ResultsCount 12.
			if(obj != null && obj.Length > 0 && count <= 0)
				ResultsCount = obj.Length;
			else
				ResultsCount = count;
			ResultsStart = start + 1;
			ResultsEnd = end + 1;
			if (ResultsCount < ResultsEnd)
			{
				if (ResultsStart == 1)
				{
					IsPagedResult = false;
				}
				else
				{
					IsPrevEnabled = true;
					IsNextEnabled = false;
					IsPagedResult = true;
					OnPropertyChanged("ResultsSummary");
				}
			}
			else
			{
				IsPrevEnabled = ResultsStart != 1;
				IsNextEnabled = true;
				IsPagedResult = true;
				OnPropertyChanged("ResultsSummary");
			}
			Result = new RicercaResult();
			// Full-text rows carry no dates. The state columns are reused to show the label
			// contesto: followed by the match context, and parametro keeps the matched parameter.
			if(sezione.Equals("ois"))
			{
				ResultsAreOI = true;
				// Only null triggers the placeholder row; an empty array leaves the list empty.
				if (obj != null)
				{
					foreach (var item in obj)
					{
						OIFullTextSearchResult tempObj = new OIFullTextSearchResult();
						tempObj.codice = item.codice;
						tempObj.data_creazione = "";
						tempObj.data_modifica = "";
						tempObj.mandante = item.mandante;
						tempObj.stato_lavorazione = "contesto:";
						tempObj.stato_vita = item.contesto;
						tempObj.parametro = item.parametro;
						Result.List.Add(tempObj);
					}
				}
				else
				{
					OIFullTextSearchResult tempObj = new OIFullTextSearchResult();
					tempObj.codice = "Nessun risultato";
					tempObj.data_creazione = "Nessun risultato";
					tempObj.data_modifica = "Nessun risultato";
					tempObj.mandante = "Nessun risultato";
					tempObj.stato_lavorazione = "Nessun risultato";
					tempObj.stato_vita = "Nessun risultato";
					tempObj.parametro = "Nessun risultato";
					Result.List.Add(tempObj);
				}
			}
			else // ekbs
			{
				// The EKB branch fills its rows by the same rules, using the EKB full-text row
				// type.
				ResultsAreOI = false;
				if (obj != null)
				{
					foreach (var item in obj)
					{
						EKBFullTextResult tempObj = new EKBFullTextResult();
						tempObj.codice = item.codice;
						tempObj.data_creazione = "";
						tempObj.data_modifica = "";
						tempObj.mandante = item.mandante;
						tempObj.stato_lavorazione = "contesto:";
						tempObj.stato_vita = item.contesto;
						tempObj.parametro = item.parametro;
						Result.List.Add(tempObj);
					}
				}
				else
				{
					EKBFullTextResult tempObj = new EKBFullTextResult();
					tempObj.codice = "Nessun risultato";
					tempObj.data_creazione = "Nessun risultato";
					tempObj.data_modifica = "Nessun risultato";
					tempObj.mandante = "Nessun risultato";
					tempObj.stato_lavorazione = "Nessun risultato";
					tempObj.stato_vita = "Nessun risultato";
					tempObj.parametro = "Nessun risultato";
					Result.List.Add(tempObj);
				}
			}
			WaitingForSearch = false;
			IsBusy = false;
			CommandManager.InvalidateRequerySuggested();
		}
		
		/// <summary>
		/// Handles OI field-search replies with the same count fallback and paging rules as the
		/// full-text handler. It fills rows like the ois full-text branch, so OI field and
		/// full-text results share a row type. It stays subscribed for the object's lifetime.
		/// </summary>
		private void _oiDM_RicercaResultsReceived(ricercaResponseRicercaResultsRicercaResult[] obj, int count, int start, int end)
		{
			if(obj != null && obj.Length > 0 && count <= 0)
				ResultsCount = obj.Length;
			else
				ResultsCount = count;
			ResultsStart = start + 1;
			ResultsEnd = end + 1;
			if (ResultsCount < ResultsEnd)
			{
				if (ResultsStart == 1)
				{
					IsPagedResult = false;
				}
				else
				{
					IsPrevEnabled = true;
					IsNextEnabled = false;
					IsPagedResult = true;
					OnPropertyChanged("ResultsSummary");
				}
			}
			else
			{
				IsPrevEnabled = ResultsStart != 1;
				IsNextEnabled = true;
				IsPagedResult = true;
				OnPropertyChanged("ResultsSummary");
			}
			Result = new RicercaResult();
			ResultsAreOI = true;

			// As in full text, only null gives the placeholder row, and an empty array gives an
			// empty list.
			if (obj != null)
			{
				foreach (var item in obj)
				{
					OIFullTextSearchResult tempObj = new OIFullTextSearchResult();
					tempObj.codice = item.codice;
					tempObj.data_creazione = "";
					tempObj.data_modifica = "";
					tempObj.mandante = item.mandante;
					tempObj.stato_lavorazione = "contesto:";
					tempObj.stato_vita = item.contesto;
					tempObj.parametro = item.parametro;
					Result.List.Add(tempObj);
				}
			}
			else
			{
				OIFullTextSearchResult tempObj = new OIFullTextSearchResult();
				tempObj.codice = "Nessun risultato";
				tempObj.data_creazione = "Nessun risultato";
				tempObj.data_modifica = "Nessun risultato";
				tempObj.mandante = "Nessun risultato";
				tempObj.stato_lavorazione = "Nessun risultato";
				tempObj.stato_vita = "Nessun risultato";
				tempObj.parametro = "Nessun risultato";
				Result.List.Add(tempObj);
			}

			WaitingForSearch = false;
			IsBusy = false;
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Opens the detail view for the selected row or for param. With OI results and no param,
		/// the selected code is split on CODICE_SEPARATOR into code and version (version 1 when
		/// absent) and the OI is loaded. With OI results and a param, param is taken as an EKB
		/// code. Otherwise the selected row's code is loaded as an EKB.
		/// </summary>
		public void GetDetails(string param)
		{
			if (ResultsAreOI && string.IsNullOrEmpty(param))
			{
				string versione = "1";
				string[] codiceArray = _currentSearchResult.codice.Split(new string[]{ CODICE_SEPARATOR }, StringSplitOptions.None);
				string codice = codiceArray[0];
				if(codiceArray.Length > 1)
				{
					versione = codiceArray[1];
				}
				// The load is queued at Background priority on the current thread's dispatcher, so
				// the ShowView message below is sent before the load starts.
				System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate
					{
						_oiDM.GetOIDetails(codice, versione, this);
					}, DispatcherPriority.Background);
				Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] {"OI", codice});
			}
			else if (ResultsAreOI && !string.IsNullOrEmpty(param))
			{
				string codice = param;
				System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate
					{
						// IgnoreFilters is passed as true only when set; otherwise null is passed,
						// not false.
						if (_ignoreFilters)
							_ekbDM.RestGetEKBDetails(codice, _ignoreFilters, null, null);
						else
							_ekbDM.RestGetEKBDetails(codice, null, null, null);
					}, DispatcherPriority.Background);
				Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] {"EKB", codice});
			}
			else
			{
				string codice = _currentSearchResult.codice;
				System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate
					{
						if (_ignoreFilters)
							_ekbDM.RestGetEKBDetails(codice, _ignoreFilters, null, null);
						else
							_ekbDM.RestGetEKBDetails(codice, null, null, null);
					}, DispatcherPriority.Background);
				Mediator.NotifyColleagues<object>("ZALVETIX.Author.MainWindow.ShowView", new object[] {"EKB", codice});
			}
		}
		
		/// <summary>
		/// After the user confirms, subscribes to the static completion event and deletes the
		/// selected EKB. Declining does nothing.
		/// </summary>
		public void DeleteEKB()
		{
			if(MessageBox.Show(T["RIC_CONFIRM_DELETION"].CurrentValue, T["RIC_CONFIRM_MESSAGE_CAPTION"].CurrentValue, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				ZALVETIX.Author.DataModel.EKB.DeleteEKBCompleted += _ekbDM_DeleteEKBCompleted;
				this._ekbDM.DeleteEKB(_currentSearchResult.codice);
			}
		}
		
		/// <summary>
		/// Unsubscribes first so that one deletion triggers one refresh, then searches again so the
		/// deleted row leaves the list.
		/// </summary>
		private void _ekbDM_DeleteEKBCompleted()
		{
			ZALVETIX.Author.DataModel.EKB.DeleteEKBCompleted -= _ekbDM_DeleteEKBCompleted;
			SearchForEKB();
		}
		
		/// <summary>
		/// Builds an OI reference text from a resource format filled with the selected row's code
		/// and version. It puts the text at the front of OIClipboard and then on the system
		/// clipboard.
		/// </summary>
		private void CopyOI()
		{
			string versione = "1";
			string codice;
			string[] codiceArray = _currentSearchResult.codice.Split(new string[]{ CODICE_SEPARATOR }, StringSplitOptions.None);
			codice = codiceArray[0];
			if(codiceArray.Length > 1)
			{
				versione = codiceArray[1];
			}
			
			string _oi = string.Format(ZALVETIX.Author.Plugin.Artifacts.XML.Resources.contenuto_riferimento_oi_da_ricerca, codice, versione);

			OIClipboard.AddFirst(_oi);

			// A system clipboard failure is only logged; the entry has already been added to
			// OIClipboard.
			try
			{
				System.Windows.Clipboard.SetText(_oi);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				EventLoggers.Instance.WriteError("ZALVETIX_Author", string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
			}
			
		}
		
		/// <summary>
		/// After confirmation, runs the data-model deletion synchronously and shows any non-empty
		/// returned string as is. includeCanvas comes from the command parameter.
		/// </summary>
		private void EliminaOINonAbbinati(bool includeCanvas)
		{
			if (Messages.ZALRANEXMessageBox(T["RIC_MSG_OI_DELETE_ALL"].CurrentValue, T["RIC_MSG_OI_DELETE_TITLE"].CurrentValue))
			{
				string result = _oiDM.EliminaOINonAbbinati(includeCanvas);
				if(!string.IsNullOrEmpty(result))
				{
					MessageBox.Show(result);
				}
			}
		}
		
		/// <summary>
		/// Lists OI codes synchronously and shows them as one unpaged result, switching the screen
		/// to OI full text. Each row shows only a code and the Mandante setting. A null list gives
		/// the placeholder row and zero counts. ResultsSummary is not raised here.
		/// </summary>
		private void ListaOINonAbbinati(bool includeCanvas)
		{
			List<string> codiciOI = _oiDM.ListaOINonAbbinati(includeCanvas);
			Result = new RicercaResult();
			if (codiciOI != null)
			{
				IsOI = true;
				// Turning full text on also clears IsExtended, IsType and IsExactMatch through its
				// setter.
				IsFullText = true;
				ShowCodice = true;
				ResultsCount = codiciOI.Count;
				ResultsStart = 0;
				ResultsEnd = codiciOI.Count;
				IsPagedResult = false;
				ResultsAreOI = true;
				foreach (var item in codiciOI)
				{
					ListOINonAbbinatiResult tempObj = new ListOINonAbbinatiResult();
					tempObj.codice = item;
					tempObj.mandante = Settings["Mandante"];
					Result.List.Add(tempObj);
				}
			}
			else
			{
				ResultsCount = 0;
				ResultsStart = 0;
				ResultsEnd = 0;
				ListOINonAbbinatiResult tempObj = new ListOINonAbbinatiResult();
				tempObj.codice = "Nessun risultato";
				tempObj.data_creazione = "Nessun risultato";
				tempObj.data_modifica = "Nessun risultato";
				tempObj.mandante = "Nessun risultato";
				tempObj.stato_lavorazione = "Nessun risultato";
				tempObj.stato_vita = "Nessun risultato";
				Result.List.Add(tempObj);
			}
		}

		/// <summary>
		/// Looks up the EKBs that use the selected OI and writes them into that row's
		/// stato_lavorazione field rather than into Result.
		/// </summary>
		private void ListaEKBDoveUsato()
		{
			List<string> codiciEKB = new List<string>();
			string versione = "1";
			string codice;
			string[] codiceArray = _currentSearchResult.codice.Split(new string[]{ CODICE_SEPARATOR }, StringSplitOptions.None);
			codice = codiceArray[0];
			if(codiceArray.Length > 1)
			{
				versione = codiceArray[1];
			}

			codiciEKB = _oiDM.ListaEKBDoveUsato(codice, versione);
			// A single returned entry is treated as a template whose {0} and {1} receive the code
			// and version.
			if (codiciEKB != null && codiciEKB.Count == 1) codiciEKB[0] = codiciEKB[0].Replace("{0}", codice).Replace("{1}", versione);
			if (codiciEKB != null && codiciEKB.Count > 0)
			{
				// Entries are trimmed, prefixed with EKB: and joined with _|_, so A and B become
				// EKB:A_|_EKB:B. A null or empty list gives a fixed EKB: message instead.
				string risultato = "";
				int i = 0;
				foreach (var item in codiciEKB)
				{
					if (i < codiciEKB.Count-1)
					{
						risultato = risultato + "EKB:" + item.Trim() + "_|_";
					}
					else
					{
						risultato = risultato + "EKB:" + item.Trim();
					}
					i++;
				}
				_currentSearchResult.stato_lavorazione = risultato;
			}
			else
			{
				_currentSearchResult.stato_lavorazione = "EKB:Non è abbinato a nessun'EKB.";
			}
		}
		
		/// <summary>
		/// Splits the selected code into code and version and asks for confirmation with both in
		/// the message. It then deletes; unlike DeleteEKB, it does not refresh the list.
		/// </summary>
		private void DeleteOI()
		{
			string versione = "1";
			string codice;
			string[] codiceArray = _currentSearchResult.codice.Split(new string[]{ CODICE_SEPARATOR }, StringSplitOptions.None);
			codice = codiceArray[0];
			if(codiceArray.Length > 1)
			{
				versione = codiceArray[1];
			}

			if (Messages.ZALRANEXMessageBox(string.Format(T["RIC_MSG_OI_DELETE_FORMAT"].CurrentValue, codice, versione), T["RIC_MSG_OI_DELETE_TITLE"].CurrentValue))
			{
				this._oiDM.DeleteOI(codice, versione);
			}
		}
		#endregion

		#endregion

		#region UI Access

		#region ICommand

		/// <summary>
		/// Each command is created on the first read of its property and reused after that.
		/// </summary>
		RelayCommand _searchForEKBCommand;
		RelayCommand _deleteEKBCommand;
		RelayCommand _copyOICommand;
		RelayCommand _getEKBDetailsCommand;
		RelayCommand _eliminaOINonAbbinatiCommand;
		RelayCommand _listaOINonAbbinatiCommand;
		RelayCommand _listaEKBDoveUsatoCommand;
		RelayCommand _resultsNextCommand;
		RelayCommand _resultsPreviousCommand;
		RelayCommand _deleteOICommand;
		RelayCommand _exportResultsExcelCommand;
		
		/// <summary>
		/// Enabled only while CanSearch holds, so it is off during a pending search and while the
		/// date range has errors.
		/// </summary>
		public ICommand SearchForEKBCommand
		{
			get
			{
				if (_searchForEKBCommand == null)
					_searchForEKBCommand = new RelayCommand(
						(param) =>
						{
							SearchForEKB();
						},
						param =>
						{
							return this.CanSearch;
						});
				return _searchForEKBCommand;
			}
		}
	
		public ICommand DeleteEKBCommand
		{
			get
			{
				if (_deleteEKBCommand == null)
					_deleteEKBCommand = new RelayCommand(
						(param) =>
						{
							DeleteEKB();
						},
						param =>
						{
							return true;
						});
				return _deleteEKBCommand;
			}
		}

		public ICommand CopyOICommand
		{
			get
			{
				if (_copyOICommand == null)
					_copyOICommand = new RelayCommand(
						(param) =>
						{
							CopyOI();
						},
						param =>
						{
							return true;
						});
				return _copyOICommand;
			}
		}
		
		public ICommand GetEKBDetailsCommand
		{
			get
			{
				if (_getEKBDetailsCommand == null)
					_getEKBDetailsCommand = new RelayCommand(
						(param) =>
						{
							GetDetails(param as string);
						},
						param => 
						{
							return true;
						});
				return _getEKBDetailsCommand;
			}
		}
		
		/// <summary>
		/// The parameter is cast straight to bool, so the binding must pass a bool or the cast
		/// throws.
		/// </summary>
		public ICommand EliminaOINonAbbinatiCommand
		{
			get
			{
				if (_eliminaOINonAbbinatiCommand == null)
					_eliminaOINonAbbinatiCommand = new RelayCommand(
						(param) =>
						{
							EliminaOINonAbbinati((bool)param);
						});
				return _eliminaOINonAbbinatiCommand;
			}
		}
		
		/// <summary>
		/// Same bool cast as EliminaOINonAbbinatiCommand.
		/// </summary>
		public ICommand ListaOINonAbbinatiCommand
		{
			get
			{
				if (_listaOINonAbbinatiCommand == null)
					_listaOINonAbbinatiCommand = new RelayCommand(
						(param) =>
						{
							ListaOINonAbbinati((bool)param);
						});
				return _listaOINonAbbinatiCommand;
			}
		}
		
		public ICommand ListaEKBCommand
		{
			get
			{
				if (_listaEKBDoveUsatoCommand == null)
					_listaEKBDoveUsatoCommand = new RelayCommand(
						(param) =>
						{
							ListaEKBDoveUsato();
						});
				return _listaEKBDoveUsatoCommand;
			}
		}

		/// <summary>
		/// No CanExecute is given, so the command itself is always enabled. IsNextEnabled and
		/// IsPrevEnabled are the paging flags the reply handlers set.
		/// </summary>
		public ICommand ResultsNextCommand
		{
			get
			{
				if (_resultsNextCommand == null)
					_resultsNextCommand = new RelayCommand(
						(param) =>
						{
							SearchForNext();
						});
				return _resultsNextCommand;
			}
		}

		public ICommand ResultsPreviousCommand
		{
			get
			{
				if (_resultsPreviousCommand == null)
					_resultsPreviousCommand = new RelayCommand(
						(param) =>
						{
							SearchForPrevious();
						});
				return _resultsPreviousCommand;
			}
		}

		public ICommand DeleteOICommand
		{
			get
			{
				if (_deleteOICommand == null)
					_deleteOICommand = new RelayCommand(
						(param) =>
						{
							DeleteOI();
						});
				return _deleteOICommand;
			}
		}

		/// <summary>
		/// RelayCommand for Excel exports of the search results.
		/// </summary>
		public ICommand ExportResultsExcelCommand
		{
			// Enabled only when HasResults holds, so a placeholder-only result with count 0 cannot
			// be exported. The export itself is done by whatever handles the mediator message.
			get
			{
				if (this._exportResultsExcelCommand == null)
					this._exportResultsExcelCommand = new RelayCommand(
						(param) =>
						{
							Mediator.NotifyColleagues<string>("ZALVETIX.Author.UserControl.Ricerca.RicercaResultsToExcel", "Export");
						},
						param =>
						{
							return this.HasResults;
						});
				return this._exportResultsExcelCommand;
			}
		}
		#endregion
		
		#region Dropdowns

		/// <summary>
		/// Includes is the first value, so a new instance starts with both match types at Includes,
		/// which sends no match flags.
		/// </summary>
		public enum SearchTypeEnum
		{
			Includes,
			Starts_with,
			Ends_with,
			Exact_match
		}

		SearchTypeEnum _searchTypeTipo;
		SearchTypeEnum _searchTypeCodice;

		/// <summary>
		/// Implement SearchTypes observable collection property.
		/// </summary>
		public ObservableCollection<KeyValuePair<string, SearchTypeEnum>> SearchTypes
		{
			// A new collection is built on every read. Each label comes from T under the
			// upper-cased value name; for example, Starts_with reads RIC_SEARCH_TYPE_STARTS_WITH.
			get
			{ return new ObservableCollection<KeyValuePair<string, SearchTypeEnum>>(Enum.GetValues(typeof(SearchTypeEnum)).Cast<SearchTypeEnum>().Select(v => new KeyValuePair<string, SearchTypeEnum>(this.T[string.Format("RIC_SEARCH_TYPE_{0}", v.ToString().ToUpper())].CurrentValue, v))); }
		}
		/// <summary>
		/// Implement SearchTypeTipo property.
		/// </summary>
		public SearchTypeEnum SearchTypeTipo
		{
			get { return _searchTypeTipo; }
			set {
				_searchTypeTipo = value;
				OnPropertyChanged("SearchTypeTipo");
			}
		}
		/// <summary>
		/// Implement SearchTypeCodice property.
		/// </summary>
		public SearchTypeEnum SearchTypeCodice
		{
			get { return _searchTypeCodice; }
			set {
				_searchTypeCodice = value;
				OnPropertyChanged("SearchTypeCodice");
			}
		}
		/// <summary>
		/// Empty by default, matching the blank first entry of StatiVita; the EKB extended search
		/// sends it as is.
		/// </summary>
		string _searchStatoVita = "";
		public string SearchStatoVita
		{
			get { return _searchStatoVita; }
			set
			{
				_searchStatoVita = value;
				OnPropertyChanged("SearchStatoVita");
			}
		}
		string _searchStatoLavorazione = "";
		public string SearchStatoLavorazione
		{
			get { return _searchStatoLavorazione; }
			set
			{
				_searchStatoLavorazione = value;
				OnPropertyChanged("SearchStatoLavorazione");
			}
		}
		/// <summary>
		/// Sent in place of SearchStatoLavorazione in OI extended searches when ShowHistoryStatuses
		/// is true.
		/// </summary>
		string _searchHistoryStatus = "";
		public string SearchHistoryStatus
		{
			get { return _searchHistoryStatus; }
			set
			{
				_searchHistoryStatus = value;
				OnPropertyChanged("SearchHistoryStatus");
			}
		}

		/// <summary>
		/// Implement TipiPallet string observable collection property.
		/// </summary>
		public ObservableCollection<string> TipiPallet
		{
			get
			{
				// Returns null when DropdownTexts is not available.
				string key = "TIPO_PALLET";
				if (DropdownTexts != null)
					return DropdownTexts.GetDropdownText(key);
				return null;
			}
		}
		#endregion
		
		#region Search Fields

		/// <summary>
		/// Implement AuthorCodice property.
		/// </summary>
		public string AuthorCodice
		{
			get { return _authorCodice; }
			set
			{
				// A null current value always takes the new value and raises the change, even when
				// the new value is also null.
				if (this._authorCodice == null || !this._authorCodice.Equals(value))
				{
					this._authorCodice = value;
					OnPropertyChanged("AuthorCodice");
				}
			}
		}
		string _authorCodice;

		/// <summary>
		/// Implement LastSearch property.
		/// </summary>
		public string LastSearch
		{
			get { return _lastSearch; }
			set
			{
				if (_lastSearch != value)
				{
					_lastSearch = value;
					OnPropertyChanged("LastSearch");
				}
			}
		}
		string _lastSearch;

		/// <summary>
		/// Implement SearchForCodice property.
		/// </summary>
		public string SearchCodice
		{
			// Same change rule as AuthorCodice. This text feeds both the field search's code and
			// the full-text query.
			get { return _searchCodice; }
			set
			{
				if (_searchCodice == null)
				{
					_searchCodice = value;
					OnPropertyChanged("SearchCodice");
				}
				else if (!_searchCodice.Equals(value))
				{
					_searchCodice = value;
					OnPropertyChanged("SearchCodice");
				}
			}
		}
		string _searchCodice;

		/// <summary>
		/// Implement SearchForTipo property.
		/// </summary>
		public string SearchTipo
		{
			// Cleared through IsType whenever the type filter is turned off.
			get { return _searchTipo; }
			set
			{
				if (_searchTipo == null)
				{
					_searchTipo = value;
					OnPropertyChanged("SearchTipo");
				}
				else if (!_searchTipo.Equals(value))
				{
					_searchTipo = value;
					OnPropertyChanged("SearchTipo");
				}
			}
		}
		string _searchTipo;
		string _searchCodicePallet;
		/// <summary>
		/// Implement SearchCodicePallet property.
		/// </summary>
		public string SearchCodicePallet
		{
			get { return _searchCodicePallet; }
			set
			{
				if (_searchCodicePallet == null || !_searchCodicePallet.Equals(value))
				{
					_searchCodicePallet = value;
					OnPropertyChanged("SearchCodicePallet");
				}
			}
		}
		
		/// <summary>
		/// Implement LastModifiedDateFrom property.
		/// </summary>
		public DateTime? LastModifiedDateFrom
		{
			get { return _lastModifiedDateFrom; }
			set
			{
				_lastModifiedDateFrom = value;
				OnPropertyChanged("LastModifiedDateFrom");
			}
		}
		DateTime? _lastModifiedDateFrom;

		/// <summary>
		/// Implement LastModifiedDateTo property.
		/// </summary>
		public DateTime? LastModifiedDateTo
		{
			get { return _lastModifiedDateTo; }
			set
			{
				_lastModifiedDateTo = value;
				OnPropertyChanged("LastModifiedDateTo");
			}
		}
		DateTime? _lastModifiedDateTo;
		
		/// <summary>
		/// Implement ResultsLimit property.
		/// </summary>
		public string ResultsLimit
		{
			// Page size from the SearchResultsSize setting, with 5 used when the entry is missing
			// or zero. A non-numeric setting makes Convert.ToInt32 throw.
			get
			{
				string result = "5";
				if (Settings.Settings.ContainsKey("SearchResultsSize"))
				{
					string temp = Settings.Settings["SearchResultsSize"].Value;
					if (Convert.ToInt32(temp) != 0)
						result = temp;
				}
				return result;
			}
			// Writes the setting only when the value differs from the effective one and is not
			// zero. For example, setting 5 while the default 5 applies writes nothing.
			set
			{
				string result = "5";
				if (Settings.Settings.ContainsKey("SearchResultsSize"))
				{
					string temp = Settings.Settings["SearchResultsSize"].Value;
					if (Convert.ToInt32(temp) != 0)
						result = temp;
				}
				if (result != value && (Convert.ToInt32(value) != 0))
				{
					Settings.Settings["SearchResultsSize"].Value = value;
					OnPropertyChanged("ResultsLimit");
				}
			}
		}
		/// <summary>
		/// Integer page size used both as the limit and as the paging step of every search.
		/// </summary>
		public int ResultsLimitAsInt
		{
			get {
				int result = 50;
				if (Convert.ToInt32(ResultsLimit) != 0)
					result = Convert.ToInt32(ResultsLimit);
				return result;
			}
		}
		/// <summary>
		/// Implement ResultsSummary string property.
		/// </summary>
		public string ResultsSummary
		{
			get
			{
				// Computed from ResultsStart, ResultsEnd and ResultsCount, so the reply handlers
				// raise its change themselves.
				return string.Format(T["RIC_TX_FROM_TO_FORMAT"].CurrentValue, ResultsStart, ResultsEnd, ResultsCount);
			}
		}

		public bool IsPagedResult
		{
			get { return _isPagedResult; }
			set
			{
				if (_isPagedResult != value)
				{
					_isPagedResult = value;
					OnPropertyChanged("IsPagedResult");
				}
			}
		}
		bool _isPagedResult;

		/// <summary>
		/// Zero for placeholder-only results, which keeps export disabled.
		/// </summary>
		public bool HasResults
		{
			get { return this.ResultsCount > 0; }
		}
		/// <summary>
		/// Implement ResultsCount property.
		/// </summary>
		public int ResultsCount
		{
			get { return _resultsCount; }
			set
			{
				// Also raises HasResults, which is computed from this value.
				_resultsCount = value;
				OnPropertyChanged("ResultsCount");
				this.OnPropertyChanged("HasResults");
			}
		}
		int _resultsCount;

		/// <summary>
		/// Implement ResultsStart property.
		/// </summary>
		public int ResultsStart
		{
			get { return _resultsStart; }
			set
			{
				_resultsStart = value;
				OnPropertyChanged("ResultsStart");
			}
		}
		int _resultsStart;
		/// <summary>
		/// Implement IsPrevEnabled property.
		/// </summary>
		public bool IsPrevEnabled
		{
			get { return _isPrevEnabled; }
			set
			{
				_isPrevEnabled = value;
				OnPropertyChanged("IsPrevEnabled");
			}
		}
		bool _isPrevEnabled;

		/// <summary>
		/// Implement IsNextEnabled property.
		/// </summary>
		public bool IsNextEnabled
		{
			get { return _isNextEnabled; }
			set
			{
				_isNextEnabled = value;
				OnPropertyChanged("IsNextEnabled");
			}
		}
		bool _isNextEnabled;

		/// <summary>
		/// Implement ResultsEnd property.
		/// </summary>
		public int ResultsEnd
		{
			// The 1-based end of the last page received; SearchForNext uses it directly as the
			// next offset.
			get { return _resultsEnd; }
			set
			{
				_resultsEnd = value;
				OnPropertyChanged("ResultsEnd");
			}
		}
		int _resultsEnd;

		/// <summary>
		/// Characters escaped by GetDelimitedSearchString: only the double quote, unless the
		/// CharsToDelimit setting exists. In that case each of its characters is used, so a setting
		/// of *? escapes both, and an empty setting escapes nothing.
		/// </summary>
		public char[] CharsToDelimit
		{
			get {
				char[] result = new char[] { '"' };
				if (Settings.Settings.ContainsKey("CharsToDelimit"))
					result = Settings.Settings["CharsToDelimit"].Value.ToCharArray();
				return result;
			}
		}
		/// <summary>
		/// Implement StatiVita string observable collection property.
		/// </summary>
		public ObservableCollection<string> StatiVita
		{
			// Life-cycle state names from the workflow configuration pallet, built anew on every
			// read. A blank entry always comes first so that no filter can be chosen; with no
			// pallet or no states, the list holds only that blank.
			get { 
				ObservableCollection<string> result = new ObservableCollection<string>();
				var workflowSettings = Settings.ConfigurationPallets.ContainsKey("ZALRANEX-PIM_Settings_Workflow") && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null ? Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] as WorkflowSettings : null;
				if (workflowSettings != null && workflowSettings.pallet != null && workflowSettings.pallet != null && workflowSettings.pallet.lifeCycleStates != null && workflowSettings.pallet.lifeCycleStates.Count > 0)
				{
					result = new ObservableCollection<string>(workflowSettings.pallet.lifeCycleStates.Select(ws => ws.name));
				}
				result.Insert(0, "");
				return result;
			}
		}
		/// <summary>
		/// Implement StatiLavorazione string observable collection property.
		/// </summary>
		public ObservableCollection<string> StatiLavorazione
		{
			// Same pattern as StatiVita, taken from the pallet's working states.
			get { 
				ObservableCollection<string> result = new ObservableCollection<string>();
				var workflowSettings = Settings.ConfigurationPallets.ContainsKey("ZALRANEX-PIM_Settings_Workflow") && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null ? Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] as WorkflowSettings : null;
				
				if (workflowSettings != null && workflowSettings.pallet != null && workflowSettings.pallet != null && workflowSettings.pallet.workingStates != null && workflowSettings.pallet.workingStates.Count > 0)
				{
					result = new ObservableCollection<string>(workflowSettings.pallet.workingStates.Select(ws => ws.name));
				}
				result.Insert(0, "");
				return result;
			}
		}
		/// <summary>
		/// Implement UnitWorkflowStates observable collection string property.
		/// WorkflowSettings -> unit -> workingStates -> name
		/// </summary>
		public ObservableCollection<string> UnitWorkflowStates
		{
			// Same pattern, taken from the unit's working states.
			get {
				ObservableCollection<string> result = new ObservableCollection<string>();

				var workflowSettings = Settings.ConfigurationPallets.ContainsKey("ZALRANEX-PIM_Settings_Workflow") && Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] != null ? Settings.ConfigurationPallets["ZALRANEX-PIM_Settings_Workflow"] as WorkflowSettings : null;

				if (workflowSettings != null && workflowSettings.unit != null && workflowSettings.unit != null && workflowSettings.unit.workingStates != null && workflowSettings.unit.workingStates.Count > 0)
				{
					result = new ObservableCollection<string>(workflowSettings.unit.workingStates.Select(ws => ws.name));
				}
				result.Insert(0, "");
				return result;
			}
		}
		
		/// <summary>
		/// This method looks for a message from the mediator with an understood action. If found, it calls its associated delegate method.
		/// </summary>
		/// <param name="message"></param>
		[MediatorMessageSink("ZALRANEX.Settings.ConfigurationPalletsUpdated")]
		public void UpdateWorkflows(object message)
		{
			// Re-raises the three state lists so bindings rebuild them from the updated pallets;
			// the message content is not used.
			OnPropertyChanged("UnitWorkflowStates");
			OnPropertyChanged("StatiLavorazione");
			OnPropertyChanged("StatiVita");
		}
		
		#endregion
		
		/// <summary>
		/// Implement Result property.
		/// </summary>
		public IRicercaResult Result
		{
			get { return _result; }
			set
			{
				_result = value;
				OnPropertyChanged("Result");
			}
		}
		IRicercaResult _result;
		/// <summary>
		/// The selected row of Result. The detail, copy, delete and where-used actions read it and
		/// need Result to be set.
		/// </summary>
		ricercaCodiceEKBSOUTEKBSEKB _currentSearchResult { get { return Result.CurrentResult; } }
		/// <summary>
		/// Implement DetailCodice property.
		/// </summary>
		public string DetailCodice
		{
			get { return _detailCodice; }
			set
			{
				if (_detailCodice == null)
				{
					_detailCodice = value;
					OnPropertyChanged("DetailCodice");
				}
				else if (!_detailCodice.Equals(value))
				{
					_detailCodice = value;
					OnPropertyChanged("DetailCodice");
				}
			}
		}
		string _detailCodice;

		/// <summary>
		/// Set by the reply handlers and by ListaOINonAbbinati. GetDetails uses it to decide
		/// whether the selected code is an OI code with a version.
		/// </summary>
		public bool ResultsAreOI
		{
			get {
				return _resultsAreOI;
			}
			set
			{
				if (!_resultsAreOI.Equals(value))
				{
					_resultsAreOI = value;
					OnPropertyChanged("ResultsAreOI");
				}
			}
		}
		bool _resultsAreOI;

		public bool IsOI
		{
			get {
				return _isOI;
			}
			set
			{
				// Also raises the names derived from IsOI, since IsEKB, ShowHistoryStatuses,
				// ShowStatiLavorazione and ShowCodPalletSearchParam all read it.
				if (!_isOI.Equals(value))
				{
					_isOI = value;
					OnPropertyChanged("IsOI");
					OnPropertyChanged("IsEKB");
					OnPropertyChanged("ShowHistoryStatuses");
					OnPropertyChanged("ShowStatiLavorazione");
					OnPropertyChanged("ShowCodPalletSearchParam");
				}
			}
		}
		bool _isOI;
		
		public bool IsEKB
		{
			get { return !_isOI; }
		}
		
		public bool IsExactMatch
		{
			get { return _isExactMatch; }
			set
			{
				// Turning this on turns full text off. The value only reaches OI field searches.
				if (!_isExactMatch.Equals(value))
				{
					if (value == true)
						IsFullText = false;
					_isExactMatch = value;
					OnPropertyChanged("IsExactMatch");
					OnPropertyChanged("IsFullText");
				}
			}
		}
		bool _isExactMatch;

		public bool IsType
		{
			get { return _isType; }
			set
			{
				// Turning this off also clears SearchTipo; turning it on turns full text off.
				if (!_isType.Equals(value))
				{
					if (value == false)
					{
						SearchTipo = string.Empty;
					}
					if (value == true)
					{
						IsFullText = false;
					}
					_isType = value;
					OnPropertyChanged("IsType");
					OnPropertyChanged("IsFullText");
				}
			}
		}
		bool _isType;

		public bool IsFullText
		{
			get { return _isFullText; }
			set
			{
				// Turning full text on switches off IsExtended, IsType and IsExactMatch. Those
				// setters touch IsFullText only when set to true, so this does not loop back.
				if (!_isFullText.Equals(value))
				{
					if (value == true)
					{
						IsExtended = false;
						IsType = false;
						IsExactMatch = false;
					}
					_isFullText = value;
					OnPropertyChanged("IsFullText");
					OnPropertyChanged("IsNotFullText");
					OnPropertyChanged("ShowCodPalletSearchParam");
				}
			}
		}
		bool _isFullText;
		public bool IsNotFullText
		{
			get { return !IsFullText; }
		}

		public bool IsExtended
		{
			get { return _isExtended; }
			set
			{
				_isExtended = value;
				OnPropertyChanged("IsExtended");
			}
		}
		bool _isExtended;

		public bool CanSearch
		{
			// DateRangeHasErrors raises no change, so CanSearch picks up its value only when WPF
			// re-queries the commands.
			get { return !WaitingForSearch && !DateRangeHasErrors; }
		}

		public bool CanDelete
		{
			get { return _canDelete; }
			set
			{
				_canDelete = value;
				OnPropertyChanged("CanDelete");
			}
		}
		bool _canDelete;

		public bool ShowStati
		{
			get { return _showStati; }
			set
			{
				_showStati = value;
				OnPropertyChanged("ShowStati");
			}
		}
		bool _showStati;

		public bool ShowCodice
		{
			get { return _showCodice; }
			set
			{
				_showCodice = value;
				OnPropertyChanged("ShowCodice");
			}
		}
		bool _showCodice;

		public bool ShowHistoryStatuses
		{
			get
			{
				// True only in OI mode when AdvancedUnitLog.Enabled parses as true; a missing or
				// unparsable setting counts as false.
				bool result = false;
				bool.TryParse(Settings["AdvancedUnitLog.Enabled"], out result);
				return result && IsOI;
			}
		}

		public bool ShowStatiLavorazione
		{
			get
			{
				return !ShowHistoryStatuses;
			}
		}
		
		public bool ShowCodPalletSearchParam
		{
			get
			{
				// The pallet code filter applies only to OI field searches.
				return IsOI && IsNotFullText;
			}
		}

		public bool IgnoreFilters
		{
			// Read by GetDetails to decide what it passes to the EKB detail load.
			get { return _ignoreFilters; }
			set
			{
				_ignoreFilters = value;
				OnPropertyChanged("IgnoreFilters");
			}
		}
		bool _ignoreFilters;
		
		#region Drag and drop

		public Handler DragDrop
		{
			get
			{
				// Created on the first read with empty BeginDrop and RollbackDrop handlers, so
				// both events always have a subscriber.
				if (_dd == null)
				{
					_dd = new Handler();
					_dd.BeginDrop += delegate {  };
					_dd.RollbackDrop += delegate {  };
				}
				return _dd;
			}
			private set
			{
				_dd = value;
			}
		}
		Handler _dd;

		#endregion

		public bool WaitingForSearch
		{
			get { return _waitingForSearch; }
			// Set by each search and cleared by the reply handlers. It raises CanSearch too
			// because CanSearch reads it.
			set
			{
				_waitingForSearch = value;
				this.OnPropertyChanged("WaitingForSearch");
				this.OnPropertyChanged("CanSearch");
			}
		}
		bool _waitingForSearch;
		public bool DateRangeHasErrors { get; set; }

		#endregion
		
		/// <summary>
		/// Handles a mediator request carrying an object array with the text and the section: "EKB"
		/// picks EKB, and any other value picks OI. It fills the fields, turns on full text, and
		/// queues SearchForEKB on the current dispatcher. It then shows the search view and brings
		/// the window to the front.
		/// </summary>
		[MediatorMessageSink("ZALVETIX.Author.Communication.FullTextSearch")]
		public void FullTextSearchEx(object o)
		{
			object[] values = o as object[];
			if(values == null)
				return;
			string text = values[0] as string;
			string type = values[1] as string;

			// Any exception while setting fields or queuing the search is swallowed, and the view
			// is shown either way.
			try
			{
				SearchCodice = text;
				// Switching to full text here also clears IsExtended, IsType and IsExactMatch.
				IsFullText = true;
				if (type == "EKB")
					IsOI = false;
				else
					IsOI = true;
				System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate
				                                                      {
				                                                      	SearchForEKB();
				                                                  	}, null);
			}
			catch (Exception) { }
			
			Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] {"Ricerca", ""});
			Mediator.NotifyColleagues<string>("ZALVETIX.Author.MainWindow.BringToFront", "");
		}
	}
}
