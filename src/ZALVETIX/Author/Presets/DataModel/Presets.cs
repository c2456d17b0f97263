using System.Collections.ObjectModel;
using ZALVETIX.WS.Utils.Presets;

namespace ZALVETIX.Author.Presets.DataModel
{
    public class Presets : AbstractServicesData
    {
        gestionePresetsPortTypeClient _presetsClient
        {
            get
            {
                if (Client == null) Client = new gestionePresetsPortTypeClient();
                return Client as gestionePresetsPortTypeClient;
            }
            set { if (Client != value) Client = value; }
        }

        public event System.Action<string> PresetAggiornato;

        public Presets()
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;
            }
            catch (System.Exception ex) { l.error(ex, "No ParametriClient" + ex.Message); }
        }

        public void AggiornaPreset(preset preset)
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;

                var request = new aggiornaPresetsRequest(new aggiornaPresetsIN()
                {
                   preset = preset
                });
                _presetsClient.aggiornaPresetsCompleted += _presetsClient_aggiornaPresetsCompleted;
                _presetsClient.aggiornaPresetsAsync(request);
            }
            catch (System.InvalidOperationException) { }
        }

        private void _presetsClient_aggiornaPresetsCompleted(object sender, aggiornaPresetsCompletedEventArgs e)
        {
            ((gestionePresetsPortTypeClient)sender).aggiornaPresetsCompleted -= _presetsClient_aggiornaPresetsCompleted;
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    if (e.Result.aggiornaPresetsOUT != null && e.Result.aggiornaPresetsOUT.stringa != null && !System.String.IsNullOrEmpty(e.Result.aggiornaPresetsOUT.stringa.val))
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
                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
            }
            else
            {
                PresetAggiornato("Parametro non è stato aggiornato");
                l.error("Parametro non è stato aggiornato");
            }
        }

        public event System.Action<ObservableCollection<ricercaPresetsOUTPresetsPreset>> PresetsReceived;

        public void SearchPresets(string nome,string supertemplate)
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;
                ricercaPresetsIN pars = new ricercaPresetsIN();
                pars.campi = new campi();
                pars.campi.mandante = this.Settings["Mandante"];
                pars.campi.nome = nome;
                pars.campi.supertemplate = supertemplate;
               

                var request = new ricercaPresetsRequest(pars);
                _presetsClient.ricercaPresetsCompleted += _presetsClient_ricercaPresetsCompleted;
                _presetsClient.ricercaPresetsAsync(request);
            }
            catch (System.InvalidOperationException) { }
        }

        private void _presetsClient_ricercaPresetsCompleted(object sender, ricercaPresetsCompletedEventArgs e)
        {
            ((gestionePresetsPortTypeClient)sender).ricercaPresetsCompleted -= _presetsClient_ricercaPresetsCompleted;
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    if (e.Result.ricercaPresetsOUT != null && e.Result.ricercaPresetsOUT.presets != null && e.Result.ricercaPresetsOUT.presets.preset != null && e.Result.ricercaPresetsOUT.presets.preset.Count > 0)
                    {
                        PresetsReceived((ObservableCollection<ricercaPresetsOUTPresetsPreset>)e.Result.ricercaPresetsOUT.presets.preset);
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
                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
            }
            else
            {
                PresetsReceived(new ObservableCollection<ricercaPresetsOUTPresetsPreset>());
                l.error("Parametri not received");
            }
        }


        public event System.Action<preset> PresetReceived;

        public void GetPresetDetails(ricercaPresetsOUTPresetsPreset pres) 
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;
                dettaglioPresetsIN pars = new dettaglioPresetsIN();
                pars.campi = new campi();
                pars.campi.mandante = this.Settings["Mandante"];
                pars.campi.supertemplate = pres.campi.supertemplate;
                pars.campi.nome = pres.campi.nome;
               
                var request = new dettaglioPresetsRequest(pars);
                _presetsClient.dettaglioPresetsCompleted += _presetsClient_dettaglioPresetsCompleted;
                _presetsClient.dettaglioPresetsAsync(request);
            }
            catch (System.InvalidOperationException) { }
        }

        private void _presetsClient_dettaglioPresetsCompleted(object sender, dettaglioPresetsCompletedEventArgs e)
        {
            ((gestionePresetsPortTypeClient)sender).dettaglioPresetsCompleted -= _presetsClient_dettaglioPresetsCompleted;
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
                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
            }
            else
            {
                PresetReceived(new preset());
                l.error("Parametri not received");
            }
        }

        public event System.Action<string> PresetDeleted;

        public void DeletePreset(ricercaPresetsOUTPresetsPreset pres)
        {
            try
            {
                _presetsClient = new gestionePresetsPortTypeClient();
                _presetsClient.Endpoint.Address = Endpoint;
                cancellaPresetsIN pars = new cancellaPresetsIN();
                pars.campi = new campi();
                pars.campi.mandante = this.Settings["Mandante"];
                pars.campi.supertemplate = pres.campi.supertemplate;
                pars.campi.nome = pres.campi.nome;
             
                var request = new cancellaPresetsRequest(pars);
                _presetsClient.cancellaPresetsCompleted += _presetsClient_cancellaPresetsCompleted;
                _presetsClient.cancellaPresetsAsync(request);
            }
            catch (System.InvalidOperationException) { }
        }

        private void _presetsClient_cancellaPresetsCompleted(object sender, cancellaPresetsCompletedEventArgs e)
        {
            ((gestionePresetsPortTypeClient)sender).cancellaPresetsCompleted -= _presetsClient_cancellaPresetsCompleted;
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    if (e.Result.cancellaPresetsOUT != null && e.Result.cancellaPresetsOUT.stringa != null && !System.String.IsNullOrEmpty(e.Result.cancellaPresetsOUT.stringa.val))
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
                    string msg = e.Error.Message;
                    msg = msg.Replace("{", "{{").Replace("}", "}}");
                    l.error(msg);
                }
            }
            else
            {
                PresetDeleted("Preset non è stata cancellata.");
                l.error("Preset non è stata cancellata.");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ricercaPresetsRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaPresetsIN ricercaPresetsIN;
        
        public ricercaPresetsRequest()
        {
        }
        
        public ricercaPresetsRequest(ricercaPresetsIN ricercaPresetsIN)
        {
            this.ricercaPresetsIN = ricercaPresetsIN;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ricercaPresetsResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaPresetsOUT ricercaPresetsOUT;
        
        public ricercaPresetsResponse()
        {
        }
        
        public ricercaPresetsResponse(ricercaPresetsOUT ricercaPresetsOUT)
        {
            this.ricercaPresetsOUT = ricercaPresetsOUT;
        }
    }
}
