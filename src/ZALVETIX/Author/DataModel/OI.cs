/*
 * Wraps a remote OI service for the authoring client, using two transports: generated SOAP client
 * calls, and REST calls through a RestApi resolved from the plugin container, which send and
 * receive XML. Almost every request first stamps the "Mandante" setting into its payload. The
 * synchronous methods return a value and log any exception. The asynchronous ones report back
 * through this class's events, or through the Mediator, from completion handlers. REST callbacks
 * are marshalled onto the WPF dispatcher before they raise events or log, so subscribers run on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVETIX.Schema.OI;
using System.ComponentModel;
using System.ServiceModel;
using RestSharp;
using RestSharp.Extensions;
using ZALVETIX.Rest;
using ZALVETIX.Rest.Serialization;
using System.Collections.ObjectModel;
using ZALVETIX.Services.Client;
using ZALVETIX.Schema.History;
using ZALVETIX.Schema.Ricerca;
using System.Windows;
using System.Net;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.DataModel;

namespace ZALVETIX.Author.DataModel {

	/// <summary>
	/// Shared state such as Client, Endpoint, Settings, the logger l and the translation table T
	/// comes from AbstractServicesData; each SOAP method replaces Client with a fresh proxy aimed
	/// at Endpoint before it calls.
	/// </summary>
	public class OI : AbstractServicesData {

		/// <summary>
		/// Resolved lazily from the DI container on first use of RestApi, then cached for the life
		/// of this instance.
		/// </summary>
		private ZALVETIX.Services.Client.RestApi _restApi;
		private ZALVETIX.Services.Client.RestApi RestApi {
			get {
				if(_restApi == null) {
					_restApi = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALVETIX.Services.Client.RestApi>();
				}
				return _restApi;
			}
		}

		/// <summary>
		/// Lazily resolved XML serializer, used to turn REST bodies into schema objects and OI
		/// references back into request bodies.
		/// </summary>
		ZALVETIX.Rest.Serialization.XmlSerialization _serializer;
		ZALVETIX.Rest.Serialization.XmlSerialization Serializer {
			get {
				if(_serializer == null) {
					_serializer = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALVETIX.Rest.Serialization.XmlSerialization>();
				}
				return _serializer;
			}
		}

		/// <summary>
		/// Typed view over the inherited Client. The getter creates a default proxy when none is
		/// set. The setter accepts null or a gestioneOISPortTypeClient and throws ArgumentException
		/// for any other type, so the cast in the getter cannot hold a foreign client.
		/// </summary>
		private WS.OI.gestioneOISPortTypeClient _oiClient {
			get {
				if(Client == null) {
					Client = new WS.OI.gestioneOISPortTypeClient();
				}
				return Client as WS.OI.gestioneOISPortTypeClient;
			}
			set {
				if(Client != value) {
					if(value != null && (value as WS.OI.gestioneOISPortTypeClient) == null) {
						throw new ArgumentException("Il tipo di client accettato in ZALVETIX.Author.DataModel.OI è solo ZALVETIX.WS.OI.gestioneOISPortTypeClient");
					}
					else {
						Client = value;
					}
				}
			}
		}

		/// <summary>
		/// Separator placed between an OI id and its version in composite codes; it defaults to
		/// "-|_|-" unless the "ServerOICodeVersionDiv" setting exists. For example, id "A1" and
		/// version "2" give "A1-|_|-2".
		/// </summary>
		public static string CODICE_SEPARATOR {
			get {
				string val = "-|_|-";
				if(SettingsStatic.Settings["ServerOICodeVersionDiv"] != null) {
					val = SettingsStatic.Settings["ServerOICodeVersionDiv"].Value;
				}
				return val;
			}
		}


		public event Action<object, riferimento_oi> DettaglioOIReceived;

		/// <summary>
		/// Static, unlike the other events, so search results reach subscribers no matter which OI
		/// instance started the search.
		/// </summary>
		public static event Action<ricercaResponseRicercaResultsRicercaResult[], int, int, int> RicercaResultsReceived;

		/// <summary>
		/// Arguments are success and the OI code taken from the server message; the code is empty
		/// when the request failed before a message arrived.
		/// </summary>
		public event Action<bool, string> UpdateOIFinishedMessage;

		public event Action<string[]> ListaOICanvasReceived;

		public event Action<bool> UpdateHistoryFinished;
		/// <summary>
		/// The key is the OI code that was queried, and the value is the list of EKB references, or
		/// null on failure.
		/// </summary>
		public event Action<KeyValuePair<string, ObservableCollection<string>>> RiferimentiEkbReceived;



		public OI() : base() {
		}

		/// <summary>
		/// Sends the OI reference to the REST update endpoint and reports the outcome through
		/// UpdateOIFinishedMessage on the UI thread.
		/// </summary>
		public void RestUpdateOIAsync(ZALVETIX.Schema.OI.OI oi) {
			Action<IRestResponse> itemsAction = delegate (IRestResponse el) {
				Application.Current.Dispatcher.Invoke(delegate {
					// A status code of 0 means no HTTP response came back; only codes 1 to 399
					// count as a reply whose body is worth parsing.
					if(el.StatusCode != 0 && (int) el.StatusCode < 400) {
						var output = Serializer.Deserialize<aggiornaOISOUT>(el);
						if(output.stringa != null) {
							string msg = output.stringa.val;
							string oiCode = "";
							// Pulls the quoted code from a reply shaped like: OI con CODICE: "ABC"
							// …, which yields oiCode "ABC"; a reply without that prefix leaves the
							// group value empty.
							var matches = System.Text.RegularExpressions.Regex.Match(msg, "^OI con CODICE(:|\\s)\\s*\"(?<oiCode>[^\"]+)");
							if(matches != null) {
								oiCode = matches.Groups["oiCode"].Value;
							}

							// The server reports refusal only in message text, so success is
							// inferred by the absence of these Italian phrases, compared in lower
							// case.
							if(msg.ToLower().Contains("non è stato aggiornato") || msg.ToLower().Contains("non è stato inserito") || msg.ToLower().Contains("non può essere aggiornato")) {
								UpdateOIFinishedMessage(false, oiCode);
							}
							else {
								UpdateOIFinishedMessage(true, oiCode);
							}

							l.info(msg);
						}
						else {
							// A successful HTTP reply without a string payload is still treated as
							// a failed update.
							UpdateOIFinishedMessage(false, "");
							l.error(T[nameof(codes.OI_WAS_NOT_UPDATED)].CurrentValue);
						}
					}
					else {
						UpdateOIFinishedMessage(false, "");
						// The error text is chosen by priority: the transport exception's message,
						// then the raw body of a 4xx or 5xx reply, then RestSharp's error message,
						// then the status description, the last two paired with the request.
						string errorMsg = string.Empty;
						if(el.ErrorException != null && el.ErrorException.Message != null) {
							errorMsg = el.ErrorException.Message;
						}
						else if((int) el.StatusCode >= 400) {
							errorMsg = System.Text.Encoding.UTF8.GetString(el.RawBytes);
						}
						else if(el.ErrorMessage != null) {
							errorMsg = $"{{ \"{el.ErrorMessage}\" : {el.Request.ToString()} }}";
						}
						else {
							errorMsg = $"{{ \"{el.StatusDescription}\" : {el.Request.ToString()} }}";
						}
						l.error(errorMsg);
					}
				});
			};

			// This writes into the caller's object, and it must run before serialization so that
			// the body carries the configured mandante.
			oi.riferimento_oi.mandante = Settings["Mandante"];

			var body = Serializer.Serialize(oi.riferimento_oi);
			RestApi.UpdateUnit(itemsAction, body, "application/xml");
		}

		/// <summary>
		/// Blocking REST variant of the update that returns the server's message text. Any failure,
		/// including a reply with no string payload, leaves the result as "Not Updated".
		/// </summary>
		public string RestUpdateOI(ZALVETIX.Schema.OI.OI oi) {
			var result = "Not Updated";
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				oi.riferimento_oi.mandante = Settings["Mandante"];

				var body = Serializer.Serialize(oi.riferimento_oi);
				var response = RestApi.UpdateUnit(body, "application/xml");
				if(response.StatusCode != 0 && (int) response.StatusCode < 400) {
					var output = Serializer.Deserialize<aggiornaOISOUT>(response);
					result = output.stringa.val;
				}
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
			return result;
		}

		/// <summary>
		/// Blocking SOAP update. The mandante is written into the passed OI, and the server's
		/// message is returned, or "Not Updated" if any step throws.
		/// </summary>
		public string UpdateOI(ZALVETIX.Schema.OI.OI oi) {
			var result = "Not Updated";
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				aggiornaOISIN parameters = new aggiornaOISIN {
					OI = oi
				};

				parameters.OI.riferimento_oi.mandante = Settings["Mandante"];

				WS.OI.aggiornaOISRequest request = new WS.OI.aggiornaOISRequest(parameters);

				result = _oiClient.aggiornaOIS(request).aggiornaOISOUT.stringa.val;
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
			return result;
		}

		/// <summary>
		/// Starts a SOAP update; the result arrives in _oiClient_aggiornaOISCompleted, which raises
		/// UpdateOIFinishedMessage.
		/// </summary>
		public void UpdateOIAsync(ZALVETIX.Schema.OI.OI oi) {
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				aggiornaOISIN parameters = new aggiornaOISIN {
					OI = oi
				};

				parameters.OI.riferimento_oi.mandante = Settings["Mandante"];

				WS.OI.aggiornaOISRequest request = new WS.OI.aggiornaOISRequest(parameters);

				// The handler is attached to this call's fresh proxy and detaches itself when it
				// runs, so each proxy reports once.
				_oiClient.aggiornaOISCompleted += new EventHandler<WS.OI.aggiornaOISCompletedEventArgs>(_oiClient_aggiornaOISCompleted);
				_oiClient.aggiornaOISAsync(request);
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
		}

		/// <summary>
		/// Applies the same message parsing and success test as the REST path, so subscribers see
		/// one contract whichever transport was used. Cancellation, a fault, or a missing payload
		/// all report false with an empty code.
		/// </summary>
		void _oiClient_aggiornaOISCompleted(object sender, WS.OI.aggiornaOISCompletedEventArgs e) {
			((WS.OI.gestioneOISPortTypeClient)sender).aggiornaOISCompleted -= _oiClient_aggiornaOISCompleted;
			if(!e.Cancelled) {
				if(e.Error == null) {
					if(e.Result.aggiornaOISOUT.stringa != null) {
						string msg=e.Result.aggiornaOISOUT.stringa.val;
						string oiCode="";
						var matches = System.Text.RegularExpressions.Regex.Match(msg, "^OI con CODICE(:|\\s)\\s*\"(?<oiCode>[^\"]+)");
						if(matches != null) {
							oiCode = matches.Groups["oiCode"].Value;
						}

						if(msg.ToLower().Contains("non è stato aggiornato") || msg.ToLower().Contains("non è stato inserito") || msg.ToLower().Contains("non può essere aggiornato")) {
							UpdateOIFinishedMessage(false, oiCode);
						}
						else {
							UpdateOIFinishedMessage(true, oiCode);
						}

						l.info(msg);
					}
					else {
						UpdateOIFinishedMessage(false, "");
						l.error(T[nameof(codes.OI_WAS_NOT_UPDATED)].CurrentValue);
					}
				}
				else {
					UpdateOIFinishedMessage(false, "");
					string msg = e.Error.Message;
					// Braces are doubled, as composite format strings need, so that fault text
					// containing { or } reaches the logger literally.
					msg = msg.Replace("{", "{{").Replace("}", "}}");
					l.error(msg);
				}
			}
			else {
				UpdateOIFinishedMessage(false, "");
				l.error(T[nameof(codes.OI_WAS_NOT_UPDATED)].CurrentValue);
			}
		}

		/// <summary>
		/// Fetches the full OI for a search hit, keyed by its id and version. On any exception the
		/// search entry passed in is returned unchanged, so the caller always gets a reference
		/// back.
		/// </summary>
		public riferimento_oi GetOIDetailsDaRicerca(riferimento_oi daRic) {
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				WS.OI.dettaglioOISRequest request = new WS.OI.dettaglioOISRequest(
					new dettaglioOISIN {
						mandante =Settings["Mandante"],
						codice = daRic.id,
						versione = daRic.versione
					});
				return _oiClient.dettaglioOIS(request).dettaglioOISOUT.OI.riferimento_oi;
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
				return daRic;
			}
		}

		/// <summary>
		/// Asynchronous detail fetch. The result is broadcast on the "OI.Received.Detail" Mediator
		/// channel as an array of the given sender and the reference, so listeners can tell which
		/// requester it belongs to.
		/// </summary>
		public void GetOIDetails(string oi_codice, string oi_versione, object sender) {
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				WS.OI.dettaglioOISRequest request = new WS.OI.dettaglioOISRequest(
					new dettaglioOISIN {
						mandante = Settings["Mandante"],
						codice = oi_codice,
						versione = oi_versione
					});

				// A lambda captures sender for the broadcast above, which is why this handler is
				// inline rather than a named method.
				_oiClient.dettaglioOISCompleted += new EventHandler<WS.OI.dettaglioOISCompletedEventArgs>((ss, e) => {
					if(!e.Cancelled) {
						if(e.Error == null) {
							Mediator.NotifyColleagues("OI.Received.Detail", new object[] { sender, e.Result.dettaglioOISOUT.OI.riferimento_oi });
							l.info($"Details for the OI: '{e.Result.dettaglioOISOUT.OI.riferimento_oi.id}' received.");
						}
						else {
							string msg = e.Error.Message;
							msg = msg.Replace("{", "{{").Replace("}", "}}");
							l.error(msg);
						}
					}
					else {
						l.error("OI Update cancelled.");
					}
				});
				_oiClient.dettaglioOISAsync(request);
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error(ex, $"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
		}

		/// <summary>
		/// Fire-and-forget SOAP delete of one OI version. The outcome is only logged by
		/// _oiClient_cancellaOISCompleted, and no event is raised.
		/// </summary>
		public void DeleteOI(string oi_codice, string oi_versione) {
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				WS.OI.cancellaOISRequest request = new WS.OI.cancellaOISRequest(
					new cancellaOISIN {
						codice = oi_codice,
						mandante = Settings["Mandante"],
						versione = oi_versione
					});

				_oiClient.cancellaOISCompleted += new EventHandler<WS.OI.cancellaOISCompletedEventArgs>(_oiClient_cancellaOISCompleted);
				_oiClient.cancellaOISAsync(request);
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
		}

		void _oiClient_cancellaOISCompleted(object sender, WS.OI.cancellaOISCompletedEventArgs e) {
			((WS.OI.gestioneOISPortTypeClient)sender).cancellaOISCompleted -= _oiClient_cancellaOISCompleted;
			if(!e.Cancelled) {
				if(e.Error == null) {
					l.info(e.Result.cancellaOISOUT.stringa.val);
				}
				else {
					string msg = e.Error.Message;
					msg = msg.Replace("{", "{{").Replace("}", "}}");
					l.error(msg);
				}
			}
			else {
				l.error("L'OI non è stato cancellato.");
			}
		}

		/// <summary>
		/// Blocking list of canvas OIs whose name contains suffix, optionally filtered by type,
		/// returned sorted. An empty reply or any exception gives the single entry "Nessun Canvas",
		/// so the result is never null or empty.
		/// </summary>
		public List<string> ListaOICanvas(string tipo_oi, string suffix) {
			List<string> stringList = null;
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				OIListIN parameters = new OIListIN();
				parameters.contains = suffix;
				parameters.mandante = Settings["Mandante"];
				// A blank type is left unset rather than sent as an empty filter.
				if(!string.IsNullOrWhiteSpace(tipo_oi)) {
					parameters.tipo = tipo_oi;
				}

				WS.OI.listaOIS_CanvasRequest request = new WS.OI.listaOIS_CanvasRequest(parameters);
				WS.OI.listaOIS_CanvasResponse response = _oiClient.listaOIS_Canvas(request);

				if(response.OIListOUT != null && response.OIListOUT.Count > 0) {
					stringList = new List<string>(response.OIListOUT.Select(p => p));
					stringList.Sort();
				}
				else {
					stringList = new List<string>(new[] { "Nessun Canvas" });
				}
			}
			catch(Exception ex) {
				stringList = new List<string>(new[] { "Nessun Canvas" });
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}

			return stringList;
		}

		/// <summary>
		/// Unlike the blocking version, this passes tipo_oi as given, even when blank, and delivers
		/// results through ListaOICanvasReceived.
		/// </summary>
		public void ListaOICanvasAsync(string tipo_oi, string suffix) {
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;

				WS.OI.listaOIS_CanvasRequest parameter = new WS.OI.listaOIS_CanvasRequest(
					new OIListIN {
						contains = suffix,
						mandante = Settings["Mandante"],
						tipo = tipo_oi
					});

				_oiClient.listaOIS_CanvasCompleted += new EventHandler<WS.OI.listaOIS_CanvasCompletedEventArgs>(_oiClient_listaOIS_CanvasCompleted);
				_oiClient.listaOIS_CanvasAsync(parameter);
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
		}

		void _oiClient_listaOIS_CanvasCompleted(object sender, WS.OI.listaOIS_CanvasCompletedEventArgs e) {
			((WS.OI.gestioneOISPortTypeClient)sender).listaOIS_CanvasCompleted -= _oiClient_listaOIS_CanvasCompleted;
			if(!e.Cancelled) {
				if(e.Error == null) {
					if(e.Result.OIListOUT != null) {
						// Duplicates are removed but the order is kept as received, without
						// sorting; a non-null empty list yields an empty array, not the "Nessun
						// Canvas" entry.
						ListaOICanvasReceived(e.Result.OIListOUT.Select(p => p).Distinct().ToArray());
					}
					else {
						ListaOICanvasReceived(new[] { "Nessun Canvas" });
					}
				}
				else {
					string msg = e.Error.Message;
					msg = msg.Replace("{", "{{").Replace("}", "}}");
					l.error(msg);
				}
			}
			else {
				l.error("La lista OI canvas non è arrivato.");
			}
		}

		/// <summary>
		/// Asks the server to delete OIs not linked to any EKB, optionally including canvases. It
		/// returns the server's text, or an empty string when the reply is empty or the call
		/// throws.
		/// </summary>
		public string EliminaOINonAbbinati(bool includeCanvas) {
			string result = "";
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;
				WS.OI.cancellaOISNonAbbinatiRequest request = new WS.OI.cancellaOISNonAbbinatiRequest(
					new cancellaOISNonAbbinatiIN {
						mandante = Settings["Mandante"],
						includeCanvas = includeCanvas
					});
				WS.OI.cancellaOISNonAbbinatiResponse response = _oiClient.cancellaOISNonAbbinati(request);
				if(!string.IsNullOrEmpty(response.cancellaOISNonAbbinatiOUT)) {
					result = response.cancellaOISNonAbbinatiOUT;
				}
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
			return result;
		}

		/// <summary>
		/// Returns unlinked OIs as sorted composite codes built with CODICE_SEPARATOR. It returns
		/// null if the call throws.
		/// </summary>
		public List<string> ListaOINonAbbinati(bool includeCanvas) {
			List<string> stringList = null;
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;
				WS.OI.listaOISNonAbbinatiRequest request = new WS.OI.listaOISNonAbbinatiRequest(
					new listaOISNonAbbinatiIN {
						mandante = Settings["Mandante"],
						includeCanvas = includeCanvas
					});
				WS.OI.listaOISNonAbbinatiResponse response = _oiClient.listaOISNonAbbinati(request);
				if(response.listaOISNonAbbinatiOUT != null && response.listaOISNonAbbinatiOUT.listaOIS != null && response.listaOISNonAbbinatiOUT.listaOIS.Count > 0) {
					stringList = new List<string>();
					foreach(var x in response.listaOISNonAbbinatiOUT.listaOIS) {
						stringList.Add($"{x.id}{CODICE_SEPARATOR}{x.versione}");
					}
					stringList.Sort();
				}
				else {
					stringList = new List<string>();
					// When nothing is unlinked, the single entry is a message template with an
					// unfilled {0} placeholder, not a code.
					stringList.Add("Tutti gli OI del Mandante \"{0}\" sono usati da almeno un EKB.");
				}
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
			return stringList;
		}

		/// <summary>
		/// Lists the codes of the EKBs that use the given OI version, sorted. When none use it, the
		/// single entry is a template with {0} and {1} placeholders; the method returns null if the
		/// call throws.
		/// </summary>
		public List<string> ListaEKBDoveUsato(string codice, string versione) {
			List<string> stringList = null;
			try {
				_oiClient = new WS.OI.gestioneOISPortTypeClient();
				_oiClient.Endpoint.Address = Endpoint;
				WS.OI.listaEKBDoveUsatoRequest request = new WS.OI.listaEKBDoveUsatoRequest(
						new listaEKBDoveUsatoIN {
							mandante = Settings["Mandante"],
							codice = codice,
							versione = versione
						});
				WS.OI.listaEKBDoveUsatoResponse response = _oiClient.listaEKBDoveUsato(request);
				if(response.listaEKBDoveUsatoOUT != null && response.listaEKBDoveUsatoOUT.listaEKB != null && response.listaEKBDoveUsatoOUT.listaEKB.Count > 0) {
					stringList = new List<string>();
					foreach(var x in response.listaEKBDoveUsatoOUT.listaEKB) {
						stringList.Add(x.codice);
					}
					stringList.Sort();
				}
				else {
					stringList = new List<string>();
					stringList.Add("L'OI \"{0}\" (versione \"{1}\") non è usato da nessun'EKB.");
				}
			}
			catch(Exception ex) {
				Console.WriteLine(ex.Message);
				l.error($"{ex.Source}: {ex.TargetSite}\t{ex.Message}");
			}
			return stringList;
		}

		/// <summary>
		/// REST search for OIs. Results arrive through the static RicercaResultsReceived event as
		/// the rows plus the count, start and end indices from the reply. Offset and limit page the
		/// search, by default the first 100.
		/// </summary>
		public void RestSearchForOI(string code, int offset = 0, int limit = 100, string type = null, bool? exactMatch = null,
				string sv = null, string sl = null, string date_modified_after = null, string date_modified_before = null,
				string pallet = null, bool? typeStartWith = null, bool? typeEndWith = null, bool? typeExactMatch = null) {
			Action<IRestResponse> itemsAction = delegate (IRestResponse el) {
				Application.Current.Dispatcher.Invoke(delegate {
					if(el.StatusCode != 0 && (int) el.StatusCode < 400) {
						var items = Serializer.Deserialize<ricercaResponse>(el);
						// A missing or partial reply is normalised to an empty collection, so the
						// steps below can index it safely.
						if(items == null || items.ricercaResults==null || items.ricercaResults.ricercaResult == null) {
							items = new ricercaResponse();
							items.ricercaResults = new ricercaResponseRicercaResults();
							items.ricercaResults.ricercaResult = new ObservableCollection<ricercaResponseRicercaResultsRicercaResult>();
						}
						// An empty result becomes one placeholder row reading "Nessun risultato",
						// so listeners always receive at least one row on success, with the count
						// fields still taken from the reply.
						if(items.ricercaResults.ricercaResult.Count == 0) {
							items.ricercaResults.ricercaResult.Add(new ricercaResponseRicercaResultsRicercaResult());
							items.ricercaResults.ricercaResult[0].codice = "Nessun risultato";
							items.ricercaResults.ricercaResult[0].data_creazione = DateTime.Now;
							items.ricercaResults.ricercaResult[0].data_modifica = DateTime.Now;
							items.ricercaResults.ricercaResult[0].mandante = "Nessun risultato";
							items.ricercaResults.ricercaResult[0].parametro = "Nessun risultato";
						}
						OI.RicercaResultsReceived(items.ricercaResults.ricercaResult.ToArray(), items.countInt, items.startInt, items.endInt);
						l.info("Ricerca results received");
					}
					else {
						// On failure, listeners get an empty array and zero counts before the
						// error is logged.
						OI.RicercaResultsReceived(new ricercaResponseRicercaResultsRicercaResult[0], 0, 0, 0);
						string errorMsg = string.Empty;
						if(el.ErrorException != null && el.ErrorException.Message != null) {
							errorMsg = el.ErrorException.Message;
						}
						else if((int) el.StatusCode >= 400) {
							errorMsg = System.Text.Encoding.UTF8.GetString(el.RawBytes);
						}
						else if(el.ErrorMessage != null) {
							errorMsg = $"{{ \"{el.ErrorMessage}\" : {el.Request.ToString()} }}";
						}
						else {
							errorMsg = $"{{ \"{el.StatusDescription}\" : {el.Request.ToString()} }}";
						}
						l.error(errorMsg);
					}
				});
			};

			string regPallet = null;
			// A blank pallet is sent as null rather than as whitespace.
			if(pallet.HasValue() && !string.IsNullOrWhiteSpace(pallet)) {
				regPallet = pallet;
			}
			// The three type-matching flags only apply when a non-blank type is given; otherwise
			// type and all three flags are sent as null.
			if(type.HasValue() && !string.IsNullOrWhiteSpace(type)) {
				// Each optional flag is forwarded only when it is true; false and null are both
				// passed as null.
				RestApi.SearchUnit(itemsAction, code, offset, limit, type, exactMatch.HasValue && exactMatch==true ? exactMatch : null,
					sv, sl, date_modified_after, date_modified_before, regPallet, typeStartWith.HasValue && typeStartWith == true ? typeStartWith : null,
					typeEndWith.HasValue && typeEndWith == true ? typeEndWith : null, typeExactMatch.HasValue && typeExactMatch == true ? typeExactMatch : null, "application/xml");
			}
			else {
				RestApi.SearchUnit(itemsAction, code, offset, limit, null, exactMatch.HasValue && exactMatch == true ? exactMatch : null,
					sv, sl, date_modified_after, date_modified_before, regPallet, null, null,null, "application/xml");
			}
		}

		/// <summary>
		/// Sends the OI as XML under the "ns" prefix and maps the status: OK means it was updated,
		/// NotModified means nothing changed. Any other status, including BadRequest, throws. The
		/// request runs synchronously through Dispatcher.Invoke, so the calling thread waits.
		/// </summary>
		public bool TryUpdate(riferimento_oi oi) {
			HttpStatusCode statusCode = Application.Current.Dispatcher.Invoke(delegate {
				return RestApi.TryUpdateUnit(ZALRANEX.Utils.xmlObjectToString(oi, omitXmlDeclaration: false, "ns", "http://new.webservice.namespace"),
					"application/xml").StatusCode;
			});
			bool result = false;
			switch(statusCode) {
				case HttpStatusCode.NotModified:
					result=false;
					break;
				case HttpStatusCode.OK:
					result=true;
					break;
				case HttpStatusCode.BadRequest:
				default:
					throw new Exception("Error reported by server, it may be an error in a real update.");
			}

			return result;
		}

		/// <summary>
		/// Posts an OI history record over REST. UpdateHistoryFinished reports true only for HTTP
		/// 200; any other outcome reports false and logs an error chosen by the same priority as
		/// the update path.
		/// </summary>
		public void UpdateHistory(historyOI history) {
			var body=ZALRANEX.Utils.xmlObjectToString(history, omitXmlDeclaration: false, "ns", "http://new.webservice.namespace");
			Action<IRestResponse> itemsAction = delegate (IRestResponse el) {
				Application.Current.Dispatcher.Invoke(delegate {
					if(el.StatusCode == HttpStatusCode.OK) {
						UpdateHistoryFinished(true);
					}
					else {
						UpdateHistoryFinished(false);
						string errorMsg = string.Empty;
						if(el.ErrorException != null && el.ErrorException.Message != null) {
							errorMsg = el.ErrorException.Message;
						}
						else if((int) el.StatusCode >= 400) {
							errorMsg = System.Text.Encoding.UTF8.GetString(el.RawBytes);
						}
						else if(el.ErrorMessage != null) {
							errorMsg = $"{{ \"{el.ErrorMessage}\" : {el.Request.ToString()} }}";
						}
						else {
							errorMsg = $"{{ \"{el.StatusDescription}\" : {el.Request.ToString()} }}";
						}
						l.error(errorMsg);
					}
				});
			};
			// The history is serialised again here with the same prefix and namespace as above.
			RestApi.UpdateHistoryUnit(itemsAction, ZALRANEX.Utils.xmlObjectToString(history, omitXmlDeclaration: false, "ns", "http://new.webservice.namespace"), "application/xml");
		}

		/// <summary>
		/// Requests the EKB references of an OI over REST. Only HTTP 200 counts as success, and the
		/// deserialised ValuesWrapper items are passed on.
		/// </summary>
		public void GetRiferimentiEkb(string code) {
			// Captured for the callback so that each RiferimentiEkbReceived pair is keyed by the
			// code it was requested for, even when several requests are in flight.
			string oiId = code;
			Action<IRestResponse> itemsAction = delegate (IRestResponse el) {
				Application.Current.Dispatcher.Invoke(delegate {
					if(el.StatusCode == HttpStatusCode.OK) {
						var wrapper = Serializer.Deserialize<ValuesWrapper>(el);
						RiferimentiEkbReceived(new KeyValuePair<string, ObservableCollection<string>>(oiId, wrapper.Items));
					}
					else {
						// A null value in the pair tells subscribers the lookup failed, as opposed
						// to returning no references.
						RiferimentiEkbReceived(new KeyValuePair<string, ObservableCollection<string>>(oiId, null));
						string errorMsg = string.Empty;
						if(el.ErrorException != null && el.ErrorException.Message != null) {
							errorMsg = el.ErrorException.Message;
						}
						else if((int) el.StatusCode >= 400) {
							errorMsg = System.Text.Encoding.UTF8.GetString(el.RawBytes);
						}
						else if(el.ErrorMessage != null) {
							errorMsg = $"{{ \"{el.ErrorMessage}\" : {el.Request.ToString()} }}";
						}
						else {
							errorMsg = $"{{ \"{el.StatusDescription}\" : {el.Request.ToString()} }}";
						}
						l.error(errorMsg);
					}
				});
			};
			RestApi.GetRiferimentiEkb(itemsAction, code, "application/xml");
		}
	}
}
