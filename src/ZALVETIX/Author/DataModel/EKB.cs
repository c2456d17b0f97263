/*
 * Reads, searches, saves and deletes EKB records for the authoring UI over two transports: REST
 * calls through RestApi, and SOAP calls through a generated gestioneEKBSPortTypeClient. REST
 * responses go to wrapper callbacks that run on the WPF dispatcher. Each SOAP Completed handler
 * unsubscribes itself from the client that raised it. Results go out through events: three static
 * ones shared by every instance, and three per-instance ones. Detail results go instead through
 * the Mediator message "EKB.Received.Detail". All SOAP requests, and the REST update, stamp the
 * "Mandante" setting on the payload. The two hierarchy lookups and TryUpdate are synchronous and
 * return their result directly.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using ZALVETIX.Rest.Serialization;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.History;
using ZALVETIX.Schema.OI;
using ZALVETIX.Services.Client;
using ZALVETIX.WS.EKB;
using MVVm.Core;
using ZALRANEX.Plugin.DI;
using System.Text.RegularExpressions;
using ZALVETIX.Author.Presets.DataModel;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// Extends AbstractServicesData, whose Client, Endpoint and Settings members this class uses.
    /// Most public methods start a request and return at once, and the outcome arrives later
    /// through an event. A caller must subscribe to the matching event before making the call.
    /// </summary>
    public class EKB : AbstractServicesData
    {
        /// <summary>
        /// Cached on first access by the RestApi property and never replaced afterwards.
        /// </summary>
        private RestApi _restApi;
        private XmlSerialization _serializer;
        /// <summary>
        /// Wraps the base Client field. The getter creates a port client the first time it is read
        /// while Client is null, then casts it back. Most SOAP methods assign a fresh client here
        /// before each call, so later reads see the newest client.
        /// </summary>
        private gestioneEKBSPortTypeClient _ekbClient
        {
            get
            {
                if (this.Client == null)
                    this.Client = new gestioneEKBSPortTypeClient();
                return this.Client as gestioneEKBSPortTypeClient;
            }
            set
            {
                if (this.Client != value)
                    this.Client = value;
            }
        }
        /// <summary>
        /// Resolves RestApi from the plugin container on first use, then reuses the same instance
        /// on later calls.
        /// </summary>
        private RestApi RestApi
        {
            get
            {
                if (_restApi == null)
                    _restApi = EntryPoint.Instance.Container
                        .GetInstance<RestApi>();
                return _restApi;
            }
        }
        /// <summary>
        /// Resolves the XML serializer in the same lazy way. It is used for REST response bodies
        /// and for the update payloads.
        /// </summary>
        private XmlSerialization Serializer
        {
            get
            {
                if (_serializer == null)
                    _serializer = EntryPoint.Instance.Container
                        .GetInstance<XmlSerialization>();
                return _serializer;
            }
        }

        /// <summary>
        /// Static event, so a result raised by any instance reaches the handlers of every
        /// subscriber. It carries a tri-state value: true when found, false when missing, and null
        /// when the lookup failed or was cancelled.
        /// </summary>
        public static event Action<bool?> EKBExistsReceived;
        /// <summary>
        /// Static event with the found rows followed by the server's count, start and end values.
        /// On any failure it receives an empty array and three zeros, so the listener always gets a
        /// reply.
        /// </summary>
        public static event Action<ricercaCodiceEKBSOUTEKBSEKB[], int, int, int> RicercaEKBResultsReceived;
        /// <summary>
        /// Static event raised only after a successful SOAP delete. It is not raised when the
        /// delete fails or is cancelled.
        /// </summary>
        public static event Action DeleteEKBCompleted;

        /// <summary>
        /// Arguments are: success flag, the EKB code parsed from the server reply (empty when
        /// none), and the refresh flag passed to RestUpdateEKB. The SOAP path always passes false
        /// for the refresh flag.
        /// </summary>
        public event Action<bool, string, bool> UpdateEKBCompleted;
        public event Action<bool> UpdateHistoryFinished;
        public event Action<string> GetNextPalletCodeFinished;

        private bool _calculateSmartObjects = true;
        /// <summary>
        /// Reading _ekbClient here creates the port client if the base has none. The client's
        /// address is then pointed at the configured Endpoint.
        /// </summary>
        public EKB()
        {
            _ekbClient.Endpoint.Address = this.Endpoint;
        }

        /// <summary>
        /// Defaults to true. Its value is sent as the last argument of GetPalletDetail in
        /// RestGetEKBDetails.
        /// </summary>
        public bool CalculateSmartObjects
        {
            get { return _calculateSmartObjects; }
            set { _calculateSmartObjects = value; }
        }

        /// <summary>
        /// Searches over REST. The nullable flags are reduced so that only true is forwarded; false
        /// and null both become null, which leaves the filter out. Example: exactMatch false is
        /// sent as null, and exactMatch true is sent as true.
        /// </summary>
        public void RestSearchForEKB(
            string code,
            int offset = 0,
            int limit = 100,
            string type = null,
            bool? exactMatch = null,
            string sv = null,
            string sl = null,
            string date_modified_after = null,
            string date_modified_before = null,
            bool? typeStartWith = null,
            bool? typeEndWith = null,
            bool? typeExactMatch = null,
            bool? startPalletCode = null,
            bool? endPalletCode = null)
        {
            // Marshals the response handling onto the UI dispatcher, so event subscribers run on
            // the UI thread whatever thread delivered the response.
            var wrapper = new Action<RestSharp.IRestResponse>((el) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // A status of 0 means no HTTP response arrived. Together with any 4xx or 5xx
                    // status, it counts as failure.
                    if ((int)el.StatusCode == 0 || (int)el.StatusCode >= 400)
                    {
                        // The empty result is raised before logging, so the listener is reset even
                        // if building the message fails.
                        RicercaEKBResultsReceived.Invoke(new ricercaCodiceEKBSOUTEKBSEKB[0], 0, 0, 0);

                        // Picks the error text in this order: the exception message, then the raw
                        // body decoded as UTF-8 for 4xx/5xx, then ErrorMessage, then
                        // StatusDescription. The last two produce text like { "timeout" :
                        // <request> }, with the doubled braces in the format string giving single
                        // literal braces.
                        var message = string.Empty;
                        if (el.ErrorException != null && el.ErrorException.Message != null)
                        {
                            message = el.ErrorException.Message;
                        }
                        else if (el.StatusCode >= (System.Net.HttpStatusCode)400)
                        {
                            message = System.Text.Encoding.UTF8.GetString(el.RawBytes);
                        }
                        else if (el.ErrorMessage != null)
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.ErrorMessage, el.Request.ToString());
                        }
                        else
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.StatusDescription, el.Request.ToString());
                        }
                        l.error(message);
                    }
                    else
                    {
                        // Deserializes the body as ricercaCodiceEKBSOUT and expects EKBS.EKB to be
                        // present for the ToArray call.
                        var serializationResult = Serializer.Deserialize<ricercaCodiceEKBSOUT>(el);

                        RicercaEKBResultsReceived.Invoke(serializationResult.EKBS.EKB.ToArray<ricercaCodiceEKBSOUTEKBSEKB>(),
                            serializationResult.count,
                            serializationResult.start,
                            serializationResult.end);

                        l.info(T["RESULTS_RECEIVED"].CurrentValue);
                    }
                });
            });

            // With a blank type, the type and its three type-match flags are all sent as null. The
            // type-match options therefore apply only when a type is given.
            if (!string.IsNullOrWhiteSpace(type))
            {
                RestApi.SearchPallet(
                        wrapper,
                        code,
                        offset,
                        limit,
                        type,
                        exactMatch == true ? exactMatch : null,
                        sv,
                        sl,
                        date_modified_after,
                        date_modified_before,
                        typeStartWith == true ? typeStartWith : null,
                        typeEndWith == true ? typeEndWith : null,
                        typeExactMatch == true ? typeExactMatch : null,
                        startPalletCode == true ? startPalletCode : null,
                        endPalletCode == true ? endPalletCode : null

                    );
            }
            else
            {
                RestApi.SearchPallet(
                        wrapper,
                        code,
                        offset,
                        limit,
                        null,
                        exactMatch == true ? exactMatch : null,
                        sv,
                        sl,
                        date_modified_after,
                        date_modified_before,
                        null,
                        null,
                        null,
                        startPalletCode == true ? startPalletCode : null,
                        endPalletCode == true ? endPalletCode : null
                    );
            }
        }

        #region EKB Ricerca Client Methods
        /// <summary>
        /// Searches over SOAP on a freshly created client. The limit goes as a string and the
        /// offset as an int, as the request type requires. Blank date and state filters are sent as
        /// empty strings, not null.
        /// </summary>
        public void SearchForEKB(string codice, string dataModifica = "", string dataCreazione = "", string statoLavorazione = "", string statoVita = "", int offset = 0, int limit = 100)
        {
            try
            {
                // A new client per call keeps this request's Completed subscription apart from
                // earlier requests.
                _ekbClient = new gestioneEKBSPortTypeClient();
                _ekbClient.Endpoint.Address = this.Endpoint;
                ricercaCodiceEKBSRequest request = new ricercaCodiceEKBSRequest(new ricercaCodiceEKBSIN
                {
                    limit = limit.ToString(),
                    offset = offset,
                    mandante = this.Settings["Mandante"],
                    codice = codice,
                    data_creazione = dataCreazione,
                    data_modifica = dataModifica,
                    stato_lavorazione = statoLavorazione,
                    stato_vita = statoVita
                });

                // Subscribe before starting the async call, so the completion cannot be missed.
                _ekbClient.ricercaCodiceEKBSCompleted += _ekbClient_ricercaCodiceEKBSCompleted;
                _ekbClient.ricercaCodiceEKBSAsync(request);
            }
            catch (InvalidOperationException)
            {
                // On InvalidOperationException a placeholder result is built with one row whose
                // code is the translated error text.
                ricercaCodiceEKBSOUT res = new ricercaCodiceEKBSOUT();
                res.EKBS = new ricercaCodiceEKBSOUTEKBS();
                res.EKBS.EKB = new ObservableCollectionWithCurrent<ricercaCodiceEKBSOUTEKBSEKB>();
                ricercaCodiceEKBSOUTEKBSEKB item = new ricercaCodiceEKBSOUTEKBSEKB();
                item.codice = T["ERROR_DURING_SEARCH"].CurrentValue;
                res.EKBS.EKB.Add(item);
            }
        }

        /// <summary>
        /// Removes itself from the raising client first, so the handler runs once per request even
        /// if that client is used again. Cancellation, error and success each raise
        /// RicercaEKBResultsReceived exactly once.
        /// </summary>
        void _ekbClient_ricercaCodiceEKBSCompleted(object sender, ricercaCodiceEKBSCompletedEventArgs e)
        {
            ((gestioneEKBSPortTypeClient)sender).ricercaCodiceEKBSCompleted -= _ekbClient_ricercaCodiceEKBSCompleted;

            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    RicercaEKBResultsReceived.Invoke(new ricercaCodiceEKBSOUTEKBSEKB[0], 0, 0, 0);

                    string msg = e.Error.Message;
                    // Every brace in the error text is doubled, so {x} becomes {{x}} before it is
                    // passed to l.error.
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
                else
                {
                    // Forwards the server's rows together with its count, start and end values
                    // unchanged.
                    RicercaEKBResultsReceived.Invoke(e.Result.ricercaCodiceEKBSOUT.EKBS.EKB.ToArray<ricercaCodiceEKBSOUTEKBSEKB>(),
                        e.Result.ricercaCodiceEKBSOUT.count,
                        e.Result.ricercaCodiceEKBSOUT.start,
                        e.Result.ricercaCodiceEKBSOUT.end);

                    l.info(T["RESULTS_RECEIVED"].CurrentValue);
                }
            }
            else
            {
                RicercaEKBResultsReceived.Invoke(new ricercaCodiceEKBSOUTEKBSEKB[0], 0, 0, 0);

                l.error(T["SEARCH_ABORTED"].CurrentValue);
            }
        }
        #endregion

        #region EKB Dettaglio Client Methods
        /// <summary>
        /// Fetches one EKB over REST. ignoreFilters, context and toLang are passed through as
        /// given, followed by a fixed true and the CalculateSmartObjects setting.
        /// </summary>
        public void RestGetEKBDetails(string code, bool? ignoreFilters = null,
            string context = null, string toLang = null)
        {
            var wrapper = new Action<RestSharp.IRestResponse>((el) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if ((int)el.StatusCode == 0 || (int)el.StatusCode >= 400)
                    {
                        // On failure an empty EKB_piatto is still sent on "EKB.Received.Detail",
                        // so detail views always get a reply.
                        Mediator.NotifyColleagues<EKB_piatto>("EKB.Received.Detail",
                            new EKB_piatto());

                        var message = string.Empty;
                        if (el.ErrorException != null && el.ErrorException.Message != null)
                        {
                            message = el.ErrorException.Message;
                        }
                        else if (el.StatusCode >= (System.Net.HttpStatusCode)400)
                        {
                            message = System.Text.Encoding.UTF8.GetString(el.RawBytes);
                        }
                        else if (el.ErrorMessage != null)
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.ErrorMessage, el.Request.ToString());
                        }
                        else
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.StatusDescription, el.Request.ToString());
                        }
                        l.error(message);
                    }
                    else
                    {
                        // Deserializes as dettaglioFormEKBSOUT and expects EKB_piatto to be
                        // non-null for the code check below.
                        var serializationResult = Serializer.Deserialize<dettaglioFormEKBSOUT>(el);

                        Mediator.NotifyColleagues<EKB_piatto>("EKB.Received.Detail",
                            serializationResult.EKB_piatto);

                        // A reply whose record has an empty or null code is logged as details not
                        // received. It is still published above.
                        if (string.IsNullOrEmpty(serializationResult.EKB_piatto.codice))
                        {
                            l.error(T["EKB_DETAILS_NOT_RECEIVED"].CurrentValue);
                        }
                        else
                        {
                            // The received code is passed as a single-item argument list for the
                            // translated message.
                            List<string> args_l = new List<string>();
                            args_l.Add(serializationResult.EKB_piatto.codice);

                            l.info(T["EKB_RECEIVED"].CurrentValue, args_l);
                        }
                    }
                });
            });

            RestApi.GetPalletDetail(wrapper, code, ignoreFilters, context, toLang,
                true,
                CalculateSmartObjects);
        }

        /// <summary>
        /// SOAP version of the detail fetch, sending only the code and Mandante. Only
        /// InvalidOperationException is caught here; other exceptions reach the caller.
        /// </summary>
        public void GetEKBDetails(string codice)
        {
            try
            {
                _ekbClient = new gestioneEKBSPortTypeClient();
                _ekbClient.Endpoint.Address = this.Endpoint;
                dettaglioFormEKBSRequest request = new dettaglioFormEKBSRequest(new dettaglioFormEKBSIN
                {
                    codice = codice,
                    mandante = this.Settings["Mandante"]
                });

                _ekbClient.dettaglioFormEKBSCompleted += _ekbClient_dettaglioFormEKBSCompleted;
                _ekbClient.dettaglioFormEKBSAsync(request);
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        /// <summary>
        /// Follows the same pattern as the REST detail wrapper. Each outcome sends exactly one
        /// "EKB.Received.Detail" message: an empty record on error or cancel, and the server's
        /// record on success.
        /// </summary>
        void _ekbClient_dettaglioFormEKBSCompleted(object sender, dettaglioFormEKBSCompletedEventArgs e)
        {
            ((gestioneEKBSPortTypeClient)sender).dettaglioFormEKBSCompleted -= _ekbClient_dettaglioFormEKBSCompleted;

            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    Mediator.NotifyColleagues<EKB_piatto>("EKB.Received.Detail", new EKB_piatto());

                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
                else
                {
                    Mediator.NotifyColleagues<EKB_piatto>("EKB.Received.Detail", e.Result.dettaglioFormEKBSOUT.EKB_piatto);

                    if (string.IsNullOrEmpty(e.Result.dettaglioFormEKBSOUT.EKB_piatto.codice))
                    {
                        l.error(T["EKB_DETAILS_NOT_RECEIVED"].CurrentValue);
                    }
                    else
                    {
                        List<string> args_l = new List<string>();
                        args_l.Add(e.Result.dettaglioFormEKBSOUT.EKB_piatto.codice);

                        l.info(T["EKB_RECEIVED"].CurrentValue, args_l);
                    }
                }
            }
            else
            {
                Mediator.NotifyColleagues<EKB_piatto>("EKB.Received.Detail", new EKB_piatto());

                l.error(T["EKB_DETAILS_NOT_RECEIVED"].CurrentValue);
            }
        }
        #endregion

        #region EKB Esistenza Client Methods
        /// <summary>
        /// Checks for existence through the same dettaglioFormEKBS operation as GetEKBDetails, but
        /// with a different completion handler. Both handlers hook the same Completed event, and
        /// each removes only itself.
        /// </summary>
        public void GetEKBExists(string codice)
        {
            try
            {
                _ekbClient = new gestioneEKBSPortTypeClient();
                _ekbClient.Endpoint.Address = this.Endpoint;
                dettaglioFormEKBSRequest request = new dettaglioFormEKBSRequest(new dettaglioFormEKBSIN
                {
                    codice = codice,
                    mandante = this.Settings["Mandante"]
                });

                _ekbClient.dettaglioFormEKBSCompleted += _ekbClient_EKBExistsCompleted;
                _ekbClient.dettaglioFormEKBSAsync(request);
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        /// <summary>
        /// Turns the detail reply into the tri-state EKBExistsReceived value. Error and cancel give
        /// null, and the branches below give false or true.
        /// </summary>
        void _ekbClient_EKBExistsCompleted(object sender, dettaglioFormEKBSCompletedEventArgs e)
        {
            ((gestioneEKBSPortTypeClient)sender).dettaglioFormEKBSCompleted -= _ekbClient_EKBExistsCompleted;

            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    EKBExistsReceived.Invoke(null);

                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
                else
                {
                    List<string> args_l = new List<string>();

                    // A missing record, a record without a code and the server's "Nessuno EKB
                    // trovato." reply all count as not existing; the log then shows the word null.
                    if (e.Result.dettaglioFormEKBSOUT.EKB_piatto == null)
                    {
                        EKBExistsReceived.Invoke(false);
                        args_l.Add("null");
                    }
                    else
                    {
                        // The server text is compared exactly and case-sensitively with Equals.
                        // Any other non-null code counts as existing.
                        if (e.Result.dettaglioFormEKBSOUT.EKB_piatto.codice == null || e.Result.dettaglioFormEKBSOUT.EKB_piatto.codice.Equals("Nessuno EKB trovato."))
                        {
                            EKBExistsReceived.Invoke(false);
                            args_l.Add("null");
                        }
                        else
                        {
                            EKBExistsReceived.Invoke(true);

                            args_l.Add(e.Result.dettaglioFormEKBSOUT.EKB_piatto.codice);
                        }
                    }

                    // Logged for both the false and the true outcome, with either "null" or the
                    // code as the argument.
                    l.info(T["EKB_RECEIVED"].CurrentValue, args_l);
                }
            }
            else
            {
                EKBExistsReceived.Invoke(null);
                l.error(T["EKB_DETAILS_NOT_RECEIVED"].CurrentValue);
            }
        }
        #endregion

        #region EKB Aggiornamento Client Methods
        /// <summary>
        /// Saves an EKB over REST. The refresh flag is not sent to the server; it only comes back
        /// through UpdateEKBCompleted.
        /// </summary>
        public void RestUpdateEKB(EKB_piatto ekb, bool refresh = false)
        {
            var wrapper = new Action<RestSharp.IRestResponse>((el) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if ((int)el.StatusCode == 0 || (int)el.StatusCode >= 400)
                    {
                        UpdateEKBCompleted.Invoke(false, "", refresh);

                        var message = string.Empty;
                        if (el.ErrorException != null && el.ErrorException.Message != null)
                        {
                            message = el.ErrorException.Message;
                        }
                        else if (el.StatusCode >= (System.Net.HttpStatusCode)400)
                        {
                            message = System.Text.Encoding.UTF8.GetString(el.RawBytes);
                        }
                        else if (el.ErrorMessage != null)
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.ErrorMessage, el.Request.ToString());
                        }
                        else
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.StatusDescription, el.Request.ToString());
                        }
                        l.error(message);
                    }
                    else
                    {
                        // The outcome comes from the text in stringa.val. A null stringa counts as
                        // failure.
                        var serializationResult = Serializer.Deserialize<aggiornaFormEKBSOUT>(el);
                        if (serializationResult.stringa != null)
                        {
                            string message = serializationResult.stringa.val;
                            string eFlatNo = "";
                            // Takes the quoted code after a leading EKB and a colon or whitespace.
                            // Example: EKB: "P-17" saved gives P-17. When the pattern does not
                            // match, the group value is empty, so eFlatNo stays "".
                            Match mResultPositive = Regex.Match(message, "^EKB(:|\\s)\\s*\"(?<ekbCode>[^\"]+)");
                            if (mResultPositive != null)
                            {
                                eFlatNo = mResultPositive.Groups["ekbCode"].Value;
                            }

                            // Success is judged by the substring "non" appearing anywhere in the
                            // reply, case-sensitively. Example: EKB: "P-17" saved has no "non", so
                            // the event gets true and P-17.
                            if (message.Contains("non"))
                                UpdateEKBCompleted.Invoke(false, eFlatNo, refresh);
                            else
                                UpdateEKBCompleted.Invoke(true, eFlatNo, refresh);

                            l.info(message);
                        }
                        else
                        {
                            UpdateEKBCompleted.Invoke(false, "", refresh);
                            l.error(T["EKB_WAS_NOT_UPDATED"].CurrentValue);
                        }
                    }
                });
            });
            // Mandante is written onto the caller's own object before serializing, so it is
            // included in the payload and stays set on ekb afterwards.
            ekb.mandante = this.Settings["Mandante"];
            var param = Serializer.Serialize(ekb);
            RestApi.UpdatePallet(wrapper, param);
        }
        /// <summary>
        /// SOAP save, which also writes Mandante onto the caller's object. Unlike the search and
        /// detail methods, it catches every exception type.
        /// </summary>
        public void UpdateEKB(EKB_piatto ekb)
        {
            try
            {
                _ekbClient = new gestioneEKBSPortTypeClient();
                _ekbClient.Endpoint.Address = this.Endpoint;
                aggiornaFormEKBSIN input = new aggiornaFormEKBSIN();
                input.EKB_piatto = ekb;
                input.EKB_piatto.mandante = this.Settings["Mandante"];
                aggiornaFormEKBSRequest request = new aggiornaFormEKBSRequest(input);

                _ekbClient.aggiornaFormEKBSCompleted += _ekbClient_aggiornaFormEKBSCompleted;
                _ekbClient.aggiornaFormEKBSAsync(request);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }

        /// <summary>
        /// Synchronous dry-run update. The dispatcher call blocks until TryUpdatePallet returns,
        /// and the method hands back the item collection of the resulting map.
        /// </summary>
        public ObservableCollection<mapItem> TryUpdate(EKB_piatto ekb)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var res = RestApi.TryUpdatePallet(Serializer.Serialize(ekb));
                switch (res.StatusCode)
                {
                    // 304 Not Modified yields a new, empty map. 200 OK yields the deserialized
                    // map.
                    case System.Net.HttpStatusCode.NotModified:
                        return new map();
                    case System.Net.HttpStatusCode.OK:
                        return Serializer.Deserialize<map>(res);
                    default:
                        // Any other status throws to the caller, including 4xx, 5xx and 0.
                        throw new Exception("Error reported by server, it may be an error in a real update.");
                }
            }).item;
        }

        /// <summary>
        /// Mirrors the REST update wrapper, but always reports refresh as false. Error, cancel and
        /// a null stringa each report failure with an empty code.
        /// </summary>
        void _ekbClient_aggiornaFormEKBSCompleted(object sender, aggiornaFormEKBSCompletedEventArgs e)
        {
            ((gestioneEKBSPortTypeClient)sender).aggiornaFormEKBSCompleted -= _ekbClient_aggiornaFormEKBSCompleted;

            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    UpdateEKBCompleted.Invoke(false, "", false);

                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
                else
                {
                    if (e.Result.aggiornaFormEKBSOUT.stringa != null)
                    {
                        string message = e.Result.aggiornaFormEKBSOUT.stringa.val;
                        string eFlatNo = "";
                        // Same pattern as the REST wrapper, written with escaped quotes. It
                        // produces the same code for the same reply text.
                        Match mResultPositive = Regex.Match(message, "^EKB(:|\\s)\\s*\\\"(?<ekbCode>[^\\\"]+)");
                        if (mResultPositive != null)
                        {
                            eFlatNo = mResultPositive.Groups["ekbCode"].Value;
                        }

                        if (message.Contains("non"))
                            UpdateEKBCompleted.Invoke(false, eFlatNo, false);
                        else
                            UpdateEKBCompleted.Invoke(true, eFlatNo, false);

                        l.info(message);
                    }
                    else
                    {
                        UpdateEKBCompleted.Invoke(false, "", false);

                        l.error(T["EKB_WAS_NOT_UPDATED"].CurrentValue);
                    }
                }
            }
            else
            {
                UpdateEKBCompleted.Invoke(false, "", false);

                l.error(T["EKB_WAS_NOT_UPDATED"].CurrentValue);
            }
        }
        #endregion

        #region EKB Cancellazione Client Methods
        /// <summary>
        /// Deletes over SOAP by code and Mandante. The result is signalled only through the static
        /// DeleteEKBCompleted event and the log.
        /// </summary>
        public void DeleteEKB(string codice)
        {
            try
            {
                _ekbClient = new gestioneEKBSPortTypeClient();
                _ekbClient.Endpoint.Address = this.Endpoint;
                cancellaEKBSRequest request = new cancellaEKBSRequest(new cancellaEKBSIN
                {
                    mandante = this.Settings["Mandante"],
                    codice = codice
                });

                _ekbClient.cancellaEKBSCompleted += _ekbClient_cancellaEKBSCompleted;
                _ekbClient.cancellaEKBSAsync(request);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
        }


        /// <summary>
        /// On success the event fires before the server's reply text is logged. The error and
        /// cancel paths only log.
        /// </summary>
        void _ekbClient_cancellaEKBSCompleted(object sender, cancellaEKBSCompletedEventArgs e)
        {
            ((gestioneEKBSPortTypeClient)sender).cancellaEKBSCompleted -= _ekbClient_cancellaEKBSCompleted;

            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    DeleteEKBCompleted.Invoke();
                    l.info(e.Result.cancellaEKBSOUT.stringa.val);
                }
                else
                {
                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
            }
            else
            {
                l.error(T["EKB_WAS_NOT_DELETED"].CurrentValue);
            }
        }
        #endregion

        #region Gerarchia Client Methods
        /// <summary>
        /// Blocking SOAP call on a fresh client. It returns true only when the reply has at least
        /// one parent in listaGerarchiaParents. A null reply, an empty list or an
        /// InvalidOperationException give false.
        /// </summary>
        public bool GetIsEKBInGerarchia(string codice)
        {
            bool result = false;
            try
            {
                _ekbClient = new gestioneEKBSPortTypeClient();
                _ekbClient.Endpoint.Address = this.Endpoint;
                listaEKBGerarchiaParentRequest gerarchiaRequest = new listaEKBGerarchiaParentRequest(this.Settings["Mandante"], codice);
                listaEKBGerarchiaParentResponse gerachiaResult = _ekbClient.listaEKBGerarchiaParent(gerarchiaRequest);
                if (gerachiaResult != null && gerachiaResult.listaGerarchiaParents != null && gerachiaResult.listaGerarchiaParents.Count() > 0)
                {
                    result = true;
                }
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
            return result;
        }

        /// <summary>
        /// Blocking SOAP call that returns one StringWrapper per parent code, in server order. The
        /// result is an empty collection when there are no parents or an InvalidOperationException
        /// is caught.
        /// </summary>
        public ObservableCollectionWithCurrent<StringWrapper> GetListaNodiParentInGerarchia(string codice)
        {
            ObservableCollectionWithCurrent<StringWrapper> result = new ObservableCollectionWithCurrent<StringWrapper>();
            try
            {
                // Reuses the current client unless it is faulted, closed or closing. Only in those
                // states is it replaced and re-pointed at Endpoint.
                if (_ekbClient.State.Equals(CommunicationState.Faulted) || _ekbClient.State.Equals(CommunicationState.Closed) || _ekbClient.State.Equals(CommunicationState.Closing))
                {
                    _ekbClient = new gestioneEKBSPortTypeClient();
                    _ekbClient.Endpoint.Address = this.Endpoint;
                }
                listaEKBGerarchiaParentRequest gerarchiaRequest = new listaEKBGerarchiaParentRequest(this.Settings["Mandante"], codice);
                listaEKBGerarchiaParentResponse gerachiaResult = _ekbClient.listaEKBGerarchiaParent(gerarchiaRequest);
                if (gerachiaResult != null && gerachiaResult.listaGerarchiaParents != null && gerachiaResult.listaGerarchiaParents.Count() > 0)
                {
                    for (int i = 0; i < gerachiaResult.listaGerarchiaParents.Count; i++)
                    {
                        result.Add(new StringWrapper(gerachiaResult.listaGerarchiaParents[i]));
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
            return result;
        }
        #endregion

        #region History Client Methods

        /// <summary>
        /// Sends a history record over REST. It is serialized by ZALRANEX.Utils.xmlObjectToString
        /// with the "ns" prefix and the given namespace.
        /// </summary>
        public void UpdateHistory(historyEKB history)
        {
            var wrapper = new Action<RestSharp.IRestResponse>((el) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Only 200 OK counts as success here. Any other status, including other 2xx
                    // codes, reports false and logs the error text.
                    if (el.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        UpdateHistoryFinished.Invoke(true);
                    }
                    else
                    {
                        UpdateHistoryFinished.Invoke(false);

                        var message = string.Empty;
                        if (el.ErrorException != null && el.ErrorException.Message != null)
                        {
                            message = el.ErrorException.Message;
                        }
                        else if (el.StatusCode >= (System.Net.HttpStatusCode)400)
                        {
                            message = System.Text.Encoding.UTF8.GetString(el.RawBytes);
                        }
                        else if (el.ErrorMessage != null)
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.ErrorMessage, el.Request.ToString());
                        }
                        else
                        {
                            message = string.Format("{{ \"{0}\" : {1} }}", el.StatusDescription, el.Request.ToString());
                        }
                        l.error(message);
                    }
                });
            });

            RestApi.UpdateHistoryPallet(wrapper, ZALRANEX.Utils.xmlObjectToString(history, false, "ns", "http://new.webservice.namespace"));
        }
        #endregion

        /// <summary>
        /// Asks the server for the next pallet code from a base code and a digit count. The answer
        /// comes through GetNextPalletCodeFinished.
        /// </summary>
        public void GetNextPalletCode(string codice, int digits)
        {
            var wrapper = new Action<RestSharp.IRestResponse>((el) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // On failure listeners get an empty string. On success they get the Codice
                    // from the deserialized NextCodice.
                    if ((int)el.StatusCode == 0 || (int)el.StatusCode >= 400)
                    {
                        var err = Serializer.Deserialize<ZALVETIX.Schema.EKB.Error>(el);
                        GetNextPalletCodeFinished.Invoke("");
                    }
                    else
                    {
                        var result = Serializer.Deserialize<ZALVETIX.Schema.EKB.NextCodice>(el);

                        GetNextPalletCodeFinished.Invoke(result.Codice);
                    }
                });
            });

            RestApi.GetNextPalletCode(wrapper, codice, digits);
        }
    }
}
