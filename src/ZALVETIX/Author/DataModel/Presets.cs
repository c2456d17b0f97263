/*
 * Accesses a SOAP preset service to search presets by name and supertemplate, fetch one preset's
 * details, update a preset and delete one. Each public method builds a fresh client aimed at
 * Endpoint, subscribes the matching Completed handler, starts the generated Async call and
 * returns. When a handler runs, it detaches itself and reports back by raising one of the four
 * public events. Each handler raises its event on every path: it passes the service data on
 * success, and otherwise an empty collection, a new preset or a fixed Italian message. Search,
 * detail and delete requests take their mandante from Settings["Mandante"].
 */
using ZALVETIX.Services.Client;
using ZALVETIX.WS.Utils.Presets;
using System;

using ZALRANEX.Plugin;
using System.Collections.ObjectModel;
using MvvmDialogs;

namespace ZALVETIX.Author.DataModel
{

    public class Presets : AbstractServicesData
    {
        /// <summary>
        /// Typed view of the inherited Client. The getter creates a client when none is held. The
        /// setter stores any different value without a type check, so if another client type is
        /// stored, the getter's as-cast returns null.
        /// </summary>
        gestionePresetsPortTypeClient _presetsClient
        {
            get
            {
                if (Client == null) { Client = new gestionePresetsPortTypeClient(); }

                return Client as gestionePresetsPortTypeClient;
            }
            set
            {
                if (Client != value)
                {
                    Client = value;
                }
            }
        }

        /// <summary>
        /// The handlers invoke these events directly, with no null check, so a subscriber must be
        /// attached before a request completes.
        /// </summary>
        public event Action<ObservableCollection<ricercaPresetsOUTPresetsPreset>> PresetsReceived;
        public event Action<preset> PresetReceived;
        public event Action<string> PresetDeleted;
        public event Action<string> PresetAggiornato;

        /// <summary>
        /// Construction failures are logged and swallowed; every public method builds its own
        /// client anyway.
        /// </summary>
        public Presets() : base()
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;
            }
            catch (Exception e)
            {
                l.error(e, @"No ParametriClient" + e.Message);
            }
        }

        public void AggiornaPreset(preset preset)
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;

                // The caller's preset is sent whole inside aggiornaPresetsIN. Unlike the other
                // requests, no mandante is added here.
                var aggParamsReq = new aggiornaPresetsRequest(new aggiornaPresetsIN() { preset = preset });

                // The handler is subscribed before the Async call starts so it is in place when
                // the completion is raised. Only InvalidOperationException is swallowed; other
                // errors reach the caller.
                _presetsClient.aggiornaPresetsCompleted += _presetsClient_aggiornaPresetsCompleted;

                _presetsClient.aggiornaPresetsAsync(aggParamsReq);
            }
            catch (InvalidOperationException) { }
        }

		/// <summary>
		/// Removes itself from the client now held in _presetsClient, not from sender. Success
		/// means a non-empty stringa.val, which becomes the PresetAggiornato text; any other
		/// outcome raises the fixed failure message instead.
		/// </summary>
		private void _presetsClient_aggiornaPresetsCompleted(object sender, aggiornaPresetsCompletedEventArgs e)
		{
			_presetsClient.aggiornaPresetsCompleted -= _presetsClient_aggiornaPresetsCompleted;
			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					if (e.Result.aggiornaPresetsOUT != null && e.Result.aggiornaPresetsOUT.stringa != null && !String.IsNullOrEmpty(e.Result.aggiornaPresetsOUT.stringa.val))
					{
						PresetAggiornato(e.Result.aggiornaPresetsOUT.stringa.val);
						l.info("Parametro aggiornato");
					}
					else
					{
						PresetAggiornato("Parametro non è stato aggiornato");
						l.error("Parametro non è stato aggiornato");
					}
				}
				else
				{
					PresetAggiornato("Parametro non è stato aggiornato");
					var s = e.Error.Message;
					// Braces are doubled so the logged text is not read as format placeholders.
					s = s.Replace("{", "{{").Replace("}", "}}");
					l.error(s);
				}
			}
			else
			{
				PresetAggiornato("Parametro non è stato aggiornato");
				l.error("Parametro non è stato aggiornato");
			}
		}

		public void SearchPresets(string nome, string supertemplate)
        {

            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;

                var ricParamIns = new ricercaPresetsIN();

                ricParamIns.campi = new campi();
                // The filter combines the Mandante setting with the caller's nome and
                // supertemplate, which are passed through even when null or empty.
                ricParamIns.campi.mandante = Settings["Mandante"];
				ricParamIns.campi.nome = nome;
				ricParamIns.campi.supertemplate = supertemplate;

                var ricercaRequest = new ricercaPresetsRequest(ricParamIns);
                _presetsClient.ricercaPresetsCompleted += _presetsClient_ricercaPresetsCompleted;

                _presetsClient.ricercaPresetsAsync(ricercaRequest);
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// A reply with at least one preset passes on the service's own collection. Otherwise
        /// listeners get a new empty ObservableCollection, so PresetsReceived never receives null.
        /// </summary>
        private void _presetsClient_ricercaPresetsCompleted(object sender, ricercaPresetsCompletedEventArgs e)
		{
			((gestionePresetsPortTypeClient)sender).ricercaPresetsCompleted -= _presetsClient_ricercaPresetsCompleted;
			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					if (e.Result.ricercaPresetsOUT != null && e.Result.ricercaPresetsOUT.presets != null && e.Result.ricercaPresetsOUT.presets.preset != null && e.Result.ricercaPresetsOUT.presets.preset.Count > 0)
					{
						PresetsReceived(e.Result.ricercaPresetsOUT.presets.preset);
						l.info("Parametri received");
					}
					else
					{
						PresetsReceived(new ObservableCollection<ricercaPresetsOUTPresetsPreset>());
						l.error("No Parametri");
                    }
                }
                else
                {
                    PresetsReceived(new ObservableCollection<ricercaPresetsOUTPresetsPreset>());
                    var s = e.Error.Message;

                    s = s.Replace("{", "{{").Replace("}", "}}");
                    l.error(s);
                }
            }
            else
            {
                PresetsReceived(new ObservableCollection<ricercaPresetsOUTPresetsPreset>());
                l.error("Parametri not received");
            }
        }

        /// <summary>
        /// pres and pres.campi must be non-null. A NullReferenceException while copying nome and
        /// supertemplate is not caught, because only InvalidOperationException is swallowed.
        /// </summary>
        public void GetPresetDetails(ricercaPresetsOUTPresetsPreset pres)
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;

                var ricParamIns = new dettaglioPresetsIN();

                ricParamIns.campi = new campi();
                ricParamIns.campi.mandante = Settings["Mandante"];
                ricParamIns.campi.supertemplate = pres.campi.supertemplate;
                ricParamIns.campi.nome = pres.campi.nome;

                var ricercaRequest = new dettaglioPresetsRequest(ricParamIns);
                _presetsClient.dettaglioPresetsCompleted += _presetsClient_dettaglioPresetsCompleted;

                _presetsClient.dettaglioPresetsAsync(ricercaRequest);
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Any failure, including a reply without a preset, raises PresetReceived with a new empty
        /// preset rather than null.
        /// </summary>
        private void _presetsClient_dettaglioPresetsCompleted(object sender, dettaglioPresetsCompletedEventArgs e)
		{
			_presetsClient.dettaglioPresetsCompleted -= _presetsClient_dettaglioPresetsCompleted;
			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					if (e.Result.dettaglioPresetsOUT != null && e.Result.dettaglioPresetsOUT.preset != null)
					{
						PresetReceived(e.Result.dettaglioPresetsOUT.preset);
						l.info("Parametri received");
					}
					else
					{
						PresetReceived(new preset());
						l.error("No Parametri");
                    }
                }
                else
                {
                    PresetReceived(new preset());
                    var s = e.Error.Message;

                    s = s.Replace("{", "{{").Replace("}", "}}");
                    l.error(s);
                }
            }
            else
            {
                PresetReceived(new preset());
                l.error("Parametri not received");
            }
        }

        /// <summary>
        /// Identifies the preset to delete by the Mandante setting plus the nome and supertemplate
        /// of pres. The same non-null rule as GetPresetDetails applies.
        /// </summary>
        public void DeletePreset(ricercaPresetsOUTPresetsPreset pres)
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;

                var ricParamIns = new cancellaPresetsIN();

                ricParamIns.campi = new campi();
                ricParamIns.campi.mandante = Settings["Mandante"];
                ricParamIns.campi.supertemplate = pres.campi.supertemplate;
                ricParamIns.campi.nome = pres.campi.nome;

                var ricercaRequest = new cancellaPresetsRequest(ricParamIns);
                _presetsClient.cancellaPresetsCompleted += _presetsClient_cancellaPresetsCompleted;

                _presetsClient.cancellaPresetsAsync(ricercaRequest);
            }
            catch (InvalidOperationException) { }
        }

		/// <summary>
		/// As with updates, a non-empty stringa.val is the success text passed to PresetDeleted.
		/// Every other path passes "Preset non è stata cancellata.", so listeners can tell the
		/// outcomes apart only by the text.
		/// </summary>
		private void _presetsClient_cancellaPresetsCompleted(object sender, cancellaPresetsCompletedEventArgs e)
		{
			_presetsClient.cancellaPresetsCompleted -= _presetsClient_cancellaPresetsCompleted;
			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					if (e.Result.cancellaPresetsOUT != null && e.Result.cancellaPresetsOUT.stringa != null && !String.IsNullOrEmpty(e.Result.cancellaPresetsOUT.stringa.val))
					{
						PresetDeleted(e.Result.cancellaPresetsOUT.stringa.val);
						l.info("Parametri received");
					}
					else
					{
						PresetDeleted("Preset non è stata cancellata.");
						l.error("Preset non è stata cancellata.");
                    }
                }
                else
                {
                    PresetDeleted("Preset non è stata cancellata.");
                    var s = e.Error.Message;

                    s = s.Replace("{", "{{").Replace("}", "}}");
                    l.error(s);
                }
            }
            else
            {
                // A cancellation is reported with the same event and message as a failure.
                PresetDeleted("Preset non è stata cancellata.");
                l.error("Preset non è stata cancellata.");
            }
        }
    }
}
