using System;
using System.Net;
using System.Windows;
using RestSharp;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.DataModel;
using ZALVETIX.Services.Client;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// Sends a pallet or a unit to the Unit Refiner, which answers with the id of the job it started.
    /// </summary>
    public class Glossary : AbstractServicesData
    {
        private RestApi _restApi;
        private RestApi RestApi
        {
            get
            {
                if (_restApi == null)
                    _restApi = EntryPoint.Instance.Container.GetInstance<RestApi>();
                return _restApi;
            }
        }

        /// <summary>
        /// Success and the job id (null on failure), raised on the UI thread.
        /// </summary>
        public event Action<bool, string> GenerateRuWbAsyncCompleted;

        /// <summary>
        /// Sends the pallet ekbCode, or the unit oiId when ekbCode is null.
        /// </summary>
        public void GenerateRuWbAsync(string ekbCode, string oiId)
        {
            RestApi.GenerateRuWb(res =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    bool ok = res.StatusCode == HttpStatusCode.OK;
                    if (!ok)
                        l.error(res.ErrorException != null ? res.ErrorException.Message : res.StatusDescription);
                    GenerateRuWbAsyncCompleted?.Invoke(ok, ok ? res.Content : null);
                });
            }, ekbCode, oiId);
        }
    }
}
