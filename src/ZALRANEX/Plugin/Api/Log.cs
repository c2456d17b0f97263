/*
 * Sends log entries to the server and reads them back, reporting outcomes through events.
 * Log_Write posts one entry and raises LogSaved or LogSavingError with the raw response body.
 * GetLog fetches a filtered, paged list, deserializes the XML on the UI dispatcher, and raises
 * LogsResultReceived in every case, with an empty collection when the request fails. The RestApi
 * instance and the XML serializer are resolved lazily on first use.
 */
using ZALRANEX.Plugin.DI;
using ZALVETIX.Rest.Serialization;
using ZALVETIX.Services.Client;
using RestSharp;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Text;
using System.Windows;

namespace ZALRANEX.Plugin.Api
{
    /// <summary>
    /// All the api entry points (.DATI) regarding Logs are grouped in this class
    /// </summary>
    public class Log : ZALVETIX.Author.Presets.DataModel.AbstractServicesData
    {
        private RestApi _restApi = null;
        private RestApi RestApi
        {
            get
            {
                if (_restApi == null)
                {
                    _restApi = EntryPoint.Instance.Container.GetInstance<RestApi>();
                }

                return _restApi;
            }
        }
                

        private XmlSerialization _serializer = null;
        private XmlSerialization Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = XmlSerialization.Default;
                }
                return _serializer;
            }
        }


        public event Action<ObservableCollection<ZALVETIX.Schema.Log.log>> LogsResultReceived;
        public event Action<string> LogSaved;
        public event Action<string> LogSavingError;

        public void Log_Write(string table, string code, string user, string action)
        {
            // Both events are raised with ?., so a log can be written with no subscribers
            // attached. Either event receives res.Content unchanged.
            RestApi.SaveLog(
                delegate (IRestResponse res)
                {
                    if (res.StatusCode == HttpStatusCode.OK)
                    {
                        LogSaved?.Invoke(res.Content);
                    }
                    else
                    {
                        LogSavingError?.Invoke(res.Content);
                    }
                },
                table,
                code,
                user,
                action,
                "application/xml"
               );
        }

        /// <summary>
        /// Invokes the .DATI API in order to retrieve log info
        /// </summary>
        /// <param name="code">(optional) filter by code</param>
        /// <param name="action">(optional) filter by action</param>
        /// <param name="table">(optional) filter by table</param>
        /// <param name="user">(optional) filter by user</param>
        /// <param name="limit">(optional) the maximum amount of results to be returned</param>
        /// <param name="offset">(optional) the index of the paging that you need to retrieve </param>
        public void GetLog(
            string code = null,
            string action = null,
            string table = null,
            string user = null,
            int? limit = null,
            int? offset = null
            )
        {

            // Runs on the dispatcher, so LogsResultReceived handlers can update bound collections
            // directly.
            Action<IRestResponse> callback = delegate (IRestResponse res)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                if (res.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // On a 200 the body is read as an items document, and only its logs
                        // collection is raised.
                        ZALVETIX.Schema.Log.items response = Serializer.Deserialize<ZALVETIX.Schema.Log.items>(res);
                        LogsResultReceived(response.logs);
                    } else
                    {
                        // The message source is chosen in this order: the transport exception's
                        // message; otherwise, for a status of 400 or more, the raw body decoded as
                        // UTF-8; otherwise the client error message; otherwise the status
                        // description. The last two are paired with the request text. For example,
                        // a 404 with no exception yields the body text.
                        string msg = string.Empty;
                        if (res.ErrorException != null && res.ErrorException.Message != null)
                            //Stop Service error
                            msg = res.ErrorException.Message;
                        else if ((int)res.StatusCode >= 400)
                            // HTTPException
                            msg = Encoding.UTF8.GetString(res.RawBytes);
                        else if (res.ErrorMessage != null)
                        // Request Error
                            msg = $"{{ \"{res.ErrorMessage}\" : {res.Request.ToString()} }}";
                        else
                        // Response Error
                            msg = $"{{ \"{res.StatusDescription}\" : {res.Request.ToString()} }}";

                        l.error(msg);
                        // An empty collection is still raised so subscribers always receive a
                        // result and can clear their view. To them, a failure looks the same as an
                        // empty list.
                        ObservableCollection<ZALVETIX.Schema.Log.log> obscol = new ObservableCollection<ZALVETIX.Schema.Log.log>();
                        LogsResultReceived(obscol);
                    }
                });
            };

            RestApi.GetLog(callback, code, action, table, user, limit, offset, "application/xml");
        }
    }
}
