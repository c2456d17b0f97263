using System.Net;
using RestSharp;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.DataModel;
using ZALVETIX.Services.Client;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// Asks the server's translation service for a text's translation.
    /// </summary>
    public class Translator : AbstractServicesData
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
        /// Blocking call; returns null when the server has no translation or the call fails.
        /// </summary>
        public string GetTranslation(string text, string context, string sourceLang, string targetLang)
        {
            IRestResponse res = RestApi.GetTranslation(text, context, sourceLang, targetLang);
            if (res.StatusCode == HttpStatusCode.OK)
                return res.Content;
            if ((int)res.StatusCode == 0 || (int)res.StatusCode >= 400)
                l.error(res.ErrorException != null ? res.ErrorException.Message : res.StatusDescription);
            return null;
        }
    }
}
