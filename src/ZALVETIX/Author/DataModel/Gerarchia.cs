/*
 * Calls the gestioneGerarchia web service for three operations: an asynchronous flat search, a
 * blocking lookup of one element by codice, and an asynchronous create of one nodo. Every call
 * builds a new gestioneGerarchiaPortTypeClient, stores it in the inherited Client through
 * _gerarchiaClient, points it at the inherited Endpoint and sends Settings["Mandante"] as
 * mandante. The two async operations finish in handlers that unsubscribe from the sending client
 * and raise GerarchiaReceived or CreaElementoGerarchiaReceived, passing an empty collection on
 * error or cancel. An InvalidOperationException thrown while starting a call is caught and
 * dropped.
 */
using ZALRANEX.Plugin;
using ZALVETIX.Schema.Gerarchia;
using ZALVETIX.WS.Ger;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZALVETIX.Author.Presets.DataModel;

namespace ZALVETIX.Author.DataModel
{
    public class Gerarchia : AbstractServicesData
    {
        #region ClientConfiguration

        /// <summary>
        /// Creates a client on first read only when Client is null; the as cast yields null if
        /// Client holds a different client type. The setter writes Client unconditionally.
        /// </summary>
        private gestioneGerarchiaPortTypeClient _gerarchiaClient
        {
            get
            {
                if (Client == null)
                {
                    Client = new gestioneGerarchiaPortTypeClient();
                }

                return Client as gestioneGerarchiaPortTypeClient;
            }
            set
            {
                Client = value;
            }
        }

        #endregion ClientConfiguration

        #region Events

        /// <summary>
        /// Raised once per completed search, with the server's gerarchia nodes on success or an
        /// empty collection on error or cancel.
        /// </summary>
        public event Action<ObservableCollection<nodo>> GerarchiaReceived;
        /// <summary>
        /// Raised once per completed create, with the server's message strings on success or an
        /// empty collection on error or cancel.
        /// </summary>
        public event Action<ObservableCollection<string>> CreaElementoGerarchiaReceived;

        #endregion Events

        public Gerarchia()
            : base()
        {
        }

        /// <summary>
        /// Returns at once; the result arrives later through GerarchiaReceived. tipo and padre
        /// default to empty strings and go unchanged into the filter. A null ricerche makes the
        /// ObservableCollection constructor throw ArgumentNullException, which the catch below does
        /// not handle.
        /// </summary>
        public void SearchGerarchia(List<string> ricerche, string tipo = "", string padre = "")
        {
            try
            {
                // Replacing the client here gives each search its own client, and the address is
                // taken from Endpoint before the request is sent, so the call goes to the
                // configured endpoint.
                _gerarchiaClient = new gestioneGerarchiaPortTypeClient();
                _gerarchiaClient.Endpoint.Address = Endpoint;

                ricercaGerarchiaIN inEnt = new ricercaGerarchiaIN();
                inEnt.mandante = Settings["Mandante"];
                inEnt.filtro = new ricercaGerarchiaINFiltro();
                inEnt.filtro.tipo_gerarchia = tipo;
                inEnt.filtro.padre = padre;
                inEnt.ricerca = new ricercaGerarchiaINRicerca();
                inEnt.ricerca.stringaRicerca = new ObservableCollection<string>(ricerche);
                lista_Gerarchia_flatRequest req = new lista_Gerarchia_flatRequest(inEnt);

                // The handler detaches itself from the sending client on completion. Overlapping
                // searches each swap in a new client, so _gerarchiaClient may by then be a
                // different instance.
                _gerarchiaClient.lista_Gerarchia_flatCompleted += new EventHandler<lista_Gerarchia_flatCompletedEventArgs>(_gerarchiaClient_lista_GerarchiaCompleted);

                _gerarchiaClient.lista_Gerarchia_flatAsync(req);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void _gerarchiaClient_lista_GerarchiaCompleted(object sender, lista_Gerarchia_flatCompletedEventArgs e)
        {
            ((gestioneGerarchiaPortTypeClient)sender).lista_Gerarchia_flatCompleted -= new EventHandler<lista_Gerarchia_flatCompletedEventArgs>(_gerarchiaClient_lista_GerarchiaCompleted);

            // Cancellation and error are tested before e.Result is read, because reading Result on
            // a cancelled or failed AsyncCompletedEventArgs throws instead of returning data.
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    GerarchiaReceived(e.Result.ricercaGerarchiaOUT.gerarchia);
                    l.info("Nessuna Gerarchia trovata.");
                }
                else
                {
                    GerarchiaReceived(new ObservableCollection<nodo>());
                    string err = e.Error.Message;
                    // Doubles braces the way composite format strings expect, so "bad {id}"
                    // becomes "bad {{id}}" and is not read as a placeholder.
                    err = err.Replace("{", "{{").Replace("}", "}}");
                    l.error(err);
                }
            }
            else
            {
                GerarchiaReceived(new ObservableCollection<nodo>());
                l.error("Lista Gerarchia flat not received.");
            }
        }

        /// <summary>
        /// Blocks until the service answers and returns the first node of the response, or null
        /// when the response is incomplete or an InvalidOperationException is thrown; exceptions of
        /// other types reach the caller.
        /// </summary>
        public nodo GetGerarchiaNode(string codice)
        {
            nodo ret = null;
            try
            {
                _gerarchiaClient = new gestioneGerarchiaPortTypeClient();
                _gerarchiaClient.Endpoint.Address = Endpoint;

                dettaglio_Elemento_GerachiaRequest req = new dettaglio_Elemento_GerachiaRequest(new dettaglioGerarchiaIN()
                {
                    codice = codice,
                    mandante = Settings["Mandante"]
                });

                dettaglio_Elemento_GerachiaResponse resp = _gerarchiaClient.dettaglio_Elemento_Gerachia(req);
                // Each level is checked in turn, so a response whose Elementi.nodo list is empty
                // yields null rather than an index error.
                if (resp != null
                    && resp.dettaglioGerarchiaOUT != null
                    && resp.dettaglioGerarchiaOUT.Elementi != null
                    && resp.dettaglioGerarchiaOUT.Elementi.nodo != null
                    && resp.dettaglioGerarchiaOUT.Elementi.nodo.Count > 0
                    && resp.dettaglioGerarchiaOUT.Elementi.nodo[0] != null)
                {
                    ret = resp.dettaglioGerarchiaOUT.Elementi.nodo[0];
                }
            }
            catch (InvalidOperationException)
            {
            }

            return ret;
        }

        /// <summary>
        /// Sends n as the single entry of Elementi.nodo and returns before the server answers; the
        /// outcome arrives through CreaElementoGerarchiaReceived.
        /// </summary>
        public void CreateGerarchiaNode(nodo n)
        {
            try
            {
                _gerarchiaClient = new gestioneGerarchiaPortTypeClient();
                _gerarchiaClient.Endpoint.Address = Endpoint;

                creaElementiGerarchiaIN creaIN = new creaElementiGerarchiaIN();
                creaIN.mandante = Settings["Mandante"];
                creaIN.Elementi = new Elementi();
                creaIN.Elementi.nodo = new ObservableCollection<nodo>();
                creaIN.Elementi.nodo.Add(n);
                crea_Elementi_GerarchiaRequest req = new crea_Elementi_GerarchiaRequest(creaIN);

                _gerarchiaClient.crea_Elementi_GerarchiaCompleted += new EventHandler<crea_Elementi_GerarchiaCompletedEventArgs>(_gerarchiaClient_crea_Elementi_GerarchiaCompleted);

                _gerarchiaClient.crea_Elementi_GerarchiaAsync(req);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void _gerarchiaClient_crea_Elementi_GerarchiaCompleted(object sender, crea_Elementi_GerarchiaCompletedEventArgs e)
        {
            ((gestioneGerarchiaPortTypeClient)sender).crea_Elementi_GerarchiaCompleted -= new EventHandler<crea_Elementi_GerarchiaCompletedEventArgs>(_gerarchiaClient_crea_Elementi_GerarchiaCompleted);

            // Same order as the search handler: Result is read only once neither cancellation nor
            // error is set.
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    CreaElementoGerarchiaReceived(e.Result.creaElementiGerarchiaOUT.message);
                    l.info("Nodo Gerarchia Creato/Aggiornato.");
                }
                else
                {
                    CreaElementoGerarchiaReceived(new ObservableCollection<string>());
                    string err = e.Error.Message;
                    err = err.Replace("{", "{{").Replace("}", "}}");
                    l.error(err);
                }
            }
            else
            {
                CreaElementoGerarchiaReceived(new ObservableCollection<string>());
                l.error("Creazione Nodo Gerarchia cancellato.");
            }
        }
    }
}
