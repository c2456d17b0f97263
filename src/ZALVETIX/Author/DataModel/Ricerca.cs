/*
 * Runs a paged search on a SOAP service and reports the result through one event. Search builds a
 * new client for each call, subscribes the completion handler and starts the asynchronous call. It
 * passes the section as user state so the handler can hand it back. The handler detaches itself,
 * then raises the event once, with either the rows and paging figures or an empty array and zeros.
 */
using System;
using System.Linq;
using ZALVETIX.Author.Presets.DataModel;
using ZALVETIX.Schema.Ricerca;
using ZALVETIX.WS.Ricerca;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// Full-text search of EKBs ("ekb") and OIs ("ois") over the SOAP ricerca service.
    /// </summary>
    public class Ricerca : AbstractServicesData
    {
        /// <summary>
        /// Rows, section searched, then count, start and end as the service returns them; no hits
        /// send null rows, failures an empty array and three zeros.
        /// </summary>
        public event Action<ricercaResponseRicercaResultsRicercaResult[], string, int, int, int> RecercaResultsReceived;

        /// <summary>
        /// The getter casts with "as", so it yields null if the base Client slot holds another
        /// type; the setter does no check.
        /// </summary>
        private ricercaClient _ricercaClient
        {
            get
            {
                if (this.Client == null)
                    this.Client = new ricercaClient();
                return this.Client as ricercaClient;
            }
            set { this.Client = value; }
        }

        public void Search(string tipo, ricercheRicerca[] ricerche, int offset, int limit)
        {
            try
            {
                // A new client for each call ties this subscription to a single reply, because the
                // handler removes itself from the sender.
                _ricercaClient = new ricercaClient();
                _ricercaClient.Endpoint.Address = this.Endpoint;
                ricercaRequest request = new ricercaRequest(new ricercaIN
                {
                    mandante = this.Settings["Mandante"],
                    sezione = tipo,
                    ricerche = ricerche,
                    offset = offset,
                    limit = limit
                });
                _ricercaClient.ricercaCompleted += _ricercaClient_ricercaCompleted;
                // tipo is read back from UserState in the handler, so every event carries the
                // section that was searched.
                _ricercaClient.ricercaAsync(request, tipo);
            }
            catch (InvalidOperationException ex)
            {
                l.error(ex.Message);
                // A failure before the call still gives listeners the same empty reply that the
                // handler sends on failure.
                RecercaResultsReceived?.Invoke(new ricercaResponseRicercaResultsRicercaResult[0], tipo, 0, 0, 0);
            }
        }

        void _ricercaClient_ricercaCompleted(object sender, ricercaCompletedEventArgs e)
        {
            ((ricercaClient)sender).ricercaCompleted -= _ricercaClient_ricercaCompleted;
            string tipo = e.UserState as string;
            // Cancelled and Error are checked first, so e.Result is only read when it is usable.
            if (e.Cancelled || e.Error != null || e.Result.ricercaResponse == null)
            {
                RecercaResultsReceived?.Invoke(new ricercaResponseRicercaResultsRicercaResult[0], tipo, 0, 0, 0);
                l.error(e.Error != null ? e.Error.Message.Replace("{", "{{").Replace("}", "}}") : T["SEARCH_ABORTED"].CurrentValue);
                return;
            }
            ricercaResponse res = e.Result.ricercaResponse;
            ricercaResponseRicercaResultsRicercaResult[] rows = null;
            if (res.ricercaResults != null && res.ricercaResults.ricercaResult != null && res.ricercaResults.ricercaResult.Count > 0)
                rows = res.ricercaResults.ricercaResult.ToArray();
            RecercaResultsReceived?.Invoke(rows, tipo, res.countInt, res.startInt, res.endInt);
        }
    }
}
