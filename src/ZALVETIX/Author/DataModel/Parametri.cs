/*
 * Wraps a SOAP parameter service for searching, refreshing, updating and deleting parameters. Each
 * operation runs the blocking service call on a BackgroundWorker and handles the reply in
 * RunWorkerCompleted. Outcomes are not returned; they are broadcast through Mediator as
 * "ParametriReceived" (with the array), "ParametriUpdated" or "ParametriDeleted". The service
 * client lives in the inherited Client slot and is reached through _parametriClient. Most calls
 * replace it with a fresh client aimed at Endpoint, while RefreshParametriNames reuses it unless
 * it is faulted or closing. Each call also subscribes a Completed handler that detaches itself
 * whenever it runs.
 */
using ZALRANEX.Plugin;
using ZALVETIX.Services.Client;
using ZALVETIX.WS.Utils.Parametri;
using MvvmDialogs;
using System;
using System.ComponentModel;
using ZALVETIX.Author.Presets.DataModel;

namespace ZALVETIX.Author.DataModel
{

    public class Parametri : AbstractServicesData
    {
        /// <summary>
        /// Typed view of the inherited Client. Reading it creates a client when none is held.
        /// Assigning it accepts null or a gestioneParametriPortTypeClient; any other client type
        /// throws ArgumentException and leaves Client unchanged.
        /// </summary>
        gestioneParametriPortTypeClient _parametriClient
        {
            get
            {
                if (Client == null) { Client = new gestioneParametriPortTypeClient(); }

                return Client as gestioneParametriPortTypeClient;
            }
            set
            {
                if (Client != value)
                {
                    if (value != null)
                        if (!typeof(gestioneParametriPortTypeClient).IsInstanceOfType(value))
                            throw new ArgumentException("tipo di client errato per ZALVETIX.Author.DataModel.Parametri");

                    Client = value;
                }
            }
        }

        /// <summary>
        /// Broadcasts only a non-empty array. Null or a zero-length array sends nothing, so the
        /// empty arrays passed on the failure paths below produce no "ParametriReceived" message,
        /// only a log entry.
        /// </summary>
        private void NotifyParametri(parametro[] parametri)
        {
            if (parametri != null && parametri.Length > 0)
                Mediator.NotifyColleagues("ParametriReceived", parametri);
        }

        /// <summary>
        /// Update and delete outcomes carry an empty string as payload, so listeners can react only
        /// to the message name.
        /// </summary>
        private void NotifyParametriUpdated()
        {
            Mediator.NotifyColleagues("ParametriUpdated", "");
        }

        private void NotifyParametriDeleted()
        {
            Mediator.NotifyColleagues("ParametriDeleted", "");
        }

        public Parametri() : base()
        {
            // A failure creating the client or setting its address is logged and swallowed, so the
            // object is still built. Later calls either build a new client or let the getter
            // create one when Client is null.
            try
            {
                _parametriClient = new gestioneParametriPortTypeClient();
                _parametriClient.Endpoint.Address = Endpoint;
            }
            catch (Exception e)
            {
                l.error(@"No ParametriClient" + e.Message);
            }
        }

		public void SearchParametri(parametro ricParamIn)
		{
			// The single-element array only wraps the caller's parametro; its first element is
			// sent as the search filter without changes.
			parametro[] returnParam = new parametro[1] { ricParamIn };

			try
			{
				// Each search builds a new client, so it does not depend on the state of the
				// channel left by an earlier call.
				_parametriClient = new gestioneParametriPortTypeClient();
				_parametriClient.Endpoint.Address = Endpoint;

				var ricParamIns = new ricercaParametriIN();
				ricParamIns.parametro = returnParam[0];

				var ricercaRequest = new ricercaParametriRequest(ricParamIns);
				_parametriClient.ricercaParametriCompleted += _parametriClient_ricercaParametriCompleted;
				var worker = new BackgroundWorker();

				// The blocking call runs off the caller's thread. An exception thrown here is
				// surfaced by BackgroundWorker as e.Error in RunWorkerCompleted, not thrown to
				// SearchParametri.
				worker.DoWork += (object sender, DoWorkEventArgs e) =>
				{
					ricercaParametriResponse res = _parametriClient.ricercaParametri(ricercaRequest);
					e.Result = res;
				};

				worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
				{
					parametro[] Params = null;
					
					// Params stays null unless the reply holds at least one parametro. Because
					// NotifyParametri drops null, a failed or empty search sends no message, only
					// an error log.
					if (e.Error == null && e.Result != null && e.Result is ricercaParametriResponse)
					{
						ricercaParametriResponse res = e.Result as ricercaParametriResponse;
						if (res != null && res.ricercaParametriOUT != null && res.ricercaParametriOUT.parametri != null && res.ricercaParametriOUT.parametri.parametro != null && res.ricercaParametriOUT.parametri.parametro.Length > 0)
						{
							Params = res.ricercaParametriOUT.parametri.parametro;
							l.info("Parametri received");
						}
						else
						{
							l.error("No Parametri");
						}
					}
					else
					{
						l.error("No Parametri");
					}

					NotifyParametri(Params);

				};

				// The method returns at once. The catch blocks below see only errors from building
				// the request or starting the worker, never from the service call.
				worker.RunWorkerAsync();
			}
			catch (InvalidOperationException ex)
			{
				l.error(ex, ex.Message);
			}
			catch (Exception e)
			{
				l.error(e, e.Message);
			}
		}

        /// <summary>
        /// Detaches itself from the raising client first, so one subscription handles one
        /// completion. Every path then calls NotifyParametri, with the service array on success or
        /// with an empty array that is not broadcast.
        /// </summary>
        private void _parametriClient_ricercaParametriCompleted(object sender, ricercaParametriCompletedEventArgs e)
		{
			((gestioneParametriPortTypeClient)sender).ricercaParametriCompleted -= _parametriClient_ricercaParametriCompleted;
			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					if (e.Result.ricercaParametriOUT != null && e.Result.ricercaParametriOUT.parametri != null && e.Result.ricercaParametriOUT.parametri.parametro != null && e.Result.ricercaParametriOUT.parametri.parametro.Length > 0)
					{
						NotifyParametri(e.Result.ricercaParametriOUT.parametri.parametro);
						l.info("Parametri received");
					}
					else
					{
						NotifyParametri(new parametro[0]);
						l.error("No Parametri");
                    }
                }
                else
                {
                    NotifyParametri(new parametro[0]);
                    var s = e.Error.Message;

                    // Doubles braces as composite-format escapes. For example, "bad {x}" becomes
                    // "bad {{x}}", which a formatting logger prints back as "bad {x}" instead of
                    // reading a placeholder.
                    s = s.Replace("{", "{{").Replace("}", "}}");
                    l.error(s);
                }
            }
            else
            {
                NotifyParametri(new parametro[0]);

                l.error("Parametri not received");
            }
        }

        /// <summary>
        /// Chiama il servizio di ricerca per i parametri del mandante
        /// </summary>
        public void RefreshParametriNames(bool isGlobal)
        {
            try
            {
                // Unlike the other calls, this one reuses the held client while it is usable. It
                // builds a new one only when the client is faulted, closing or closed, because
                // such a channel cannot send again.
                if (_parametriClient.State.Equals(System.ServiceModel.CommunicationState.Faulted)
                    || _parametriClient.State.Equals(System.ServiceModel.CommunicationState.Closed)
                    || _parametriClient.State.Equals(System.ServiceModel.CommunicationState.Closing))
                {
                    _parametriClient = new gestioneParametriPortTypeClient();
                    _parametriClient.Endpoint.Address = Endpoint;
                }

                var ricParamIns = new ricercaParametriIN();
                ricParamIns.parametro = new parametro();
                // The filter carries only the mandante from Settings; the other parametro fields
                // keep their defaults.
                ricParamIns.parametro.mandante = Settings["Mandante"];

                var ricercaRequest = new ricercaParametriRequest(ricParamIns);
                _parametriClient.ricercaParametriCompleted += _parametriClient_ricercaParametriCompletedNames;
                var worker = new BackgroundWorker();

                worker.DoWork += (object sender, DoWorkEventArgs e) =>
                {
                    // Exceptions are caught here, so e.Error stays null. A failed call reaches the
                    // completion handler as a null Result and lands in the final branch that logs
                    // "Error".
                    try
                    {
                        ricercaParametriResponse res = _parametriClient.ricercaParametri(ricercaRequest);
                        e.Result = res;
                    }
                    catch (Exception)
                    {
                        e.Result = null;
                    }
                };

                worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                {
					// Parameters in the reply are broadcast. Every other path passes an empty
					// array, which NotifyParametri does not send, and logs the cause.
					if (e.Result != null && e.Result is ricercaParametriResponse)
					{
						ricercaParametriResponse res = e.Result as ricercaParametriResponse;
						if (res.ricercaParametriOUT != null && res.ricercaParametriOUT.parametri != null && res.ricercaParametriOUT.parametri.parametro != null && res.ricercaParametriOUT.parametri.parametro.Length > 0)
						{
							NotifyParametri(res.ricercaParametriOUT.parametri.parametro);
							l.info("Parametri received");
							return;
						}
						else
						{
							NotifyParametri(new parametro[0]);
							l.error("No Parametri");
							return;
						}
					}
                    else
                    {
                        if (e.Error != null && e.Error.Message != null)
                        {
							NotifyParametri(new parametro[0]);
							var s = e.Error.Message;

                            s = s.Replace("{", "{{").Replace("}", "}}");
                            l.error(s);
                        }
                        else
                        {
							NotifyParametri(new parametro[0]);
							l.error("Error");
                        }
                    }

                    return;
                };

                worker.RunWorkerAsync();
            }
            catch (Exception e)
            {
                l.error(e.Message);
            }
        }

        /// <summary>
        /// Same flow as _parametriClient_ricercaParametriCompleted, paired with the subscription
        /// made by RefreshParametriNames.
        /// </summary>
        private void _parametriClient_ricercaParametriCompletedNames(object sender, ricercaParametriCompletedEventArgs e)
		{
			((gestioneParametriPortTypeClient)sender).ricercaParametriCompleted -= _parametriClient_ricercaParametriCompletedNames;
			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					if (e.Result.ricercaParametriOUT != null && e.Result.ricercaParametriOUT.parametri != null && e.Result.ricercaParametriOUT.parametri.parametro != null && e.Result.ricercaParametriOUT.parametri.parametro.Length > 0)
					{
						NotifyParametri(e.Result.ricercaParametriOUT.parametri.parametro);
						l.info("Parametri received");
					}
					else
					{
						NotifyParametri(new parametro[0]);
						l.error("No Parametri");
                    }
                }
                else
                {
                    NotifyParametri(new parametro[0]);
                    var s = e.Error.Message;

                    s = s.Replace("{", "{{").Replace("}", "}}");
                    l.error(s);
                }
            }
            else
            {
                NotifyParametri(new parametro[0]);
                l.error("Parametri not received");
            }
        }

        /// <summary>
        /// Sends the whole array in a single update request; "ParametriUpdated" is sent when the
        /// worker ends, only if the call succeeded.
        /// </summary>
        public void UpdateParametri(parametro[] paramsAr)
		{
            // Only InvalidOperationException is swallowed, silently. Any other error while
            // building the client or the request reaches the caller.
            try
            {
                _parametriClient = new gestioneParametriPortTypeClient();
                _parametriClient.Endpoint.Address = Endpoint;

                aggiornaParametriIN ag = new aggiornaParametriIN();
                ag.parametri = new aggiornaParametriINParametri();

                // The caller's array is assigned by reference without checks, so a null or empty
                // array goes into the request as it is.
                ag.parametri.parametro = paramsAr;

                var aggParamsReq = new aggiornaParametriRequest(ag);
                _parametriClient.aggiornaParametriCompleted += _parametriClient_aggiornaParametriCompleted;
                var worker = new BackgroundWorker();

                worker.DoWork += (object sender, DoWorkEventArgs e) =>
                {
                    // An exception here only goes to e.Error, which the completion handler
                    // checks.
                    var res = _parametriClient.aggiornaParametri(aggParamsReq);
                };

                // The error is logged through a fixed "{0}" format with the message as argument,
                // so braces inside the message print literally.
                worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                {
                    if (e.Error != null) { l.error(e.Error, "{0}", e.Error.Message); return; }
                    NotifyParametriUpdated();
                };

                worker.RunWorkerAsync();
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Detaches itself, then on success sends "ParametriUpdated" and logs the stringa.val text
        /// returned by the service. An error or a cancellation is only logged.
        /// </summary>
        private void _parametriClient_aggiornaParametriCompleted(object sender, aggiornaParametriCompletedEventArgs e)
		{
			((gestioneParametriPortTypeClient)sender).aggiornaParametriCompleted -= _parametriClient_aggiornaParametriCompleted;
			if (!e.Cancelled)
			{
				if (e.Error != null)
				{
					var s = e.Error.Message;

					s = s.Replace("{", "{{").Replace("}", "}}");
					l.error(s);
				}
				else
				{
					NotifyParametriUpdated();
					l.info(e.Result.aggiornaParametriOUT.stringa.val);
                }
            }
            else
            {
                l.error("Non è stato aggiornato.");
            }
        }

        /// <summary>
        /// With no try block, an error while building the request goes straight to the caller;
        /// deletion is reported when the worker ends, only if the call succeeded.
        /// </summary>
        public void DeleteParametro(parametro p)
		{
			// Builds a fresh client for every delete, the same way SearchParametri and
			// UpdateParametri do.
			_parametriClient = new gestioneParametriPortTypeClient();
			_parametriClient.Endpoint.Address = Endpoint;

			cancellaParametriIN can = new cancellaParametriIN();
			can.parametro = p;

			var cancParamIn = new cancellaParametriRequest(can);
			_parametriClient.cancellaParametriCompleted += _parametriClient_cancellaParametriCompleted;
			var worker = new BackgroundWorker();

			worker.DoWork += (object sender, DoWorkEventArgs e) =>
			{
				var res = _parametriClient.cancellaParametri(cancParamIn);
			};

			// As in UpdateParametri, the message is passed to a fixed "{0}" format, so braces in
			// it are not read as placeholders.
			worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
			{
				if (e.Error != null) { l.error(e.Error, "{0}", e.Error.Message); return; }
				NotifyParametriDeleted();
			};

			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Mirrors the update handler. On success it sends "ParametriDeleted" and logs
		/// cancellaParametriOUT.stringa.val; an error or a cancellation is only logged.
		/// </summary>
		private void _parametriClient_cancellaParametriCompleted(object sender, cancellaParametriCompletedEventArgs e)
		{
			((gestioneParametriPortTypeClient)sender).cancellaParametriCompleted -= _parametriClient_cancellaParametriCompleted;
			if (!e.Cancelled)
			{
				if (e.Error != null)
				{
					var s = e.Error.Message;
					s = s.Replace("{", "{{").Replace("}", "}}");
					l.error(s);
				}
				else
				{
					NotifyParametriDeleted();
					l.info(e.Result.cancellaParametriOUT.stringa.val);
				}
			}
			else
			{
				l.error("Deletion of parameter cancelled.");
			}
		}
	}
}
