/*
 * GetElencoParametri builds a fresh SOAP client aimed at the inherited Endpoint, sends an
 * asynchronous request keyed by the Mandante setting, and returns at once. The completion handler
 * then detaches itself and raises ElencoParametriReceived with the reply's list, or with an empty
 * array on error or cancel, logging through l. An InvalidOperationException during setup is
 * swallowed, and then no event is raised at all.
 */
using ZALRANEX.Plugin;
using ZALVETIX.WS.Utils.ElencoParametri;
using System;
using ZALVETIX.Author.Presets.DataModel;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// Requests the parameter list for the configured Mandante, with an empty tipo and valore, and
    /// delivers it through ElencoParametriReceived.
    /// </summary>
    public class ElencoParametri : AbstractServicesData
    {
        #region ClientConfiguration

        /// <summary>
        /// The client lives in the inherited Client field. The getter creates one if none exists,
        /// and the cast with as yields null if Client holds another type. The setter writes only
        /// when the value differs.
        /// </summary>
        private elencoParametriPortTypeClient _elencoParametriClient
        {
            get
            {
                if (Client == null)
                {
                    Client = new elencoParametriPortTypeClient();
                }

                return Client as elencoParametriPortTypeClient;
            }
            set
            {
                if (Client != value)
                {
                    Client = value;
                }
            }
        }

        #endregion ClientConfiguration

        #region Events

        public event Action<elencoBase[]> ElencoParametriReceived;

        #endregion Events

        public ElencoParametri()
            : base()
        {
        }

        public void GetElencoParametri()
        {
            try
            {
                // Each call installs a new client, so a request still pending keeps completing on
                // its own earlier instance.
                _elencoParametriClient = new elencoParametriPortTypeClient();
                _elencoParametriClient.Endpoint.Address = Endpoint;

                elencoParametriIN inEnt = new elencoParametriIN();
                // The tipo and valore fields are sent as empty strings rather than left null.
                inEnt.elencoBase = new elencoBase();
                inEnt.elencoBase.mandante = Settings["Mandante"];
                inEnt.elencoBase.tipo = "";
                inEnt.elencoBase.valore = "";
                elencoParametriRequest req = new elencoParametriRequest(inEnt);

                // The handler is attached before the asynchronous call starts, so its completion
                // cannot be missed.
                _elencoParametriClient.elencoParametriCompleted += new EventHandler<elencoParametriCompletedEventArgs>(_elencoParametriClient_elencoParametriCompleted);
                _elencoParametriClient.elencoParametriAsync(req);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// The handler unsubscribes from sender rather than from the field, which may already point
        /// at a newer client.
        /// </summary>
        private void _elencoParametriClient_elencoParametriCompleted(object sender, elencoParametriCompletedEventArgs e)
        {
            ((elencoParametriPortTypeClient)sender).elencoParametriCompleted -= new EventHandler<elencoParametriCompletedEventArgs>(_elencoParametriClient_elencoParametriCompleted);

            // The event is raised without a null check, so a subscriber must be attached before
            // the reply arrives. Failures deliver an empty array, never null.
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    // The result path is not checked for null, so a reply missing elenchiBase
                    // throws here.
                    ElencoParametriReceived(e.Result.elencoParametriOUT.elenchiBase.elencoBase);
                    l.info("Elenco received");
                }
                else
                {
                    ElencoParametriReceived(new elencoBase[0]);
                    string err = e.Error.Message;
                    // Braces become String.Format escapes, so "{a}" is logged as "{{a}}".
                    err = err.Replace("{", "{{").Replace("}", "}}");
                    l.error(err);
                }
            }
            else
            {
                ElencoParametriReceived(new elencoBase[0]);
                l.error("no elenco received");
            }
        }
    }
}
