/*
 * Fetches the change history of a Unit from the server, in blocking and event-based forms. The
 * count of stored modifications comes back as plain text, and a single history entry comes back as
 * XML whose nested riferimento_oi object is what callers receive. Both forms treat a status of 0
 * or of 400 and above as failure. GetUnitLastHistory chains the two: it reads the count
 * synchronously, then requests the entry with that number asynchronously. The event-based calls
 * raise their results on the WPF dispatcher.
 */
using System;
using System.Windows;
using System.Net;
using ZALRANEX.Plugin.DI;
using ZALRANEX.Plugin.Api.Model;
using ZALVETIX.Services.Client;
using RestSharp;
using ZALVETIX.Rest.Serialization;

namespace ZALRANEX.Plugin.Api
{
    /// <summary>
    /// All the api entry points (.WS.DATI) regarding Oi are grouped in this class
    /// </summary>
    public class Oi
    {
        #region Properties
        private IZalvetixSettings _settings = null;
        private IZalvetixSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = EntryPoint.Instance.Container.GetInstance<IZalvetixSettings>();
                }

                return _settings;
            }
        }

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

        private JsonSerialization _jsonSerializer = null;
        private JsonSerialization JsonSerializer
        {
            get
            {
                if (_jsonSerializer == null)
                {
                    _jsonSerializer = JsonSerialization.Default;
                }
                return _jsonSerializer;
            }
        }

        private XmlSerialization _xmlSerializer = null;
        private XmlSerialization XmlSerializer
        {
            get
            {
                if (_xmlSerializer == null)
                {
                    _xmlSerializer = XmlSerialization.Default;
                }
                return _xmlSerializer;
            }
        }
        #endregion

        public event Action<int> UnitHistoryCountReceived;
        public event Action<ZALVETIX.Schema.OI.riferimento_oi> UnitHistoryReceived;
        public event Action<int> UnitHistoryNotFound;

        /// <summary>
        /// Blocks until the response arrives. A status of 0 (no HTTP status) or of 400 and above
        /// gives 0, and so does a body that is not an integer: "7" yields 7, while "abc" or a 500
        /// yields 0.
        /// </summary>
        public int GetUnitHistoryCountSync(string code)
        {

            IRestResponse res = RestApi.GetUnitHistoryCount(code, "text/plain");
            if ((int)res.StatusCode != 0 && (int)res.StatusCode < 400)
            {
                int history_count;
                if(!Int32.TryParse(res.Content, out history_count))
                {
                    history_count = 0;
                }
                return history_count;
            }
            return 0;
        }

        /// <summary>
        /// Invokes the WS.DATI API in order to retrieve how many times the Unit specified has been modified
        /// </summary>
        /// <param name="code"> the Unit code</param>
        public void GetUnitHistoryCount(string code)
        {

            // Unlike the synchronous version, this parses the body with Int32.Parse, so a
            // non-numeric body throws on the dispatcher. Failed statuses raise nothing.
            Action<IRestResponse> callback = delegate (IRestResponse res)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if ((int)res.StatusCode != 0 && (int)res.StatusCode < 400)
                    {
                        UnitHistoryCountReceived(Int32.Parse(res.Content));
                    }
                });
            };

            RestApi.GetUnitHistoryCount(callback, code);
        }

        public ZALVETIX.Schema.OI.riferimento_oi GetUnitHistory(string code, int version_history)
        {
            // Always requests Unit version "1".
            return GetUnitHistory(code, "1", version_history);
        }

        /// <summary>
        /// Invokes the WS.DATI API in order to retrieve the Unit specified
        /// </summary>
        /// <param name="code">the unit code</param>
        /// <param name="version">the unit version</param>
        /// <param name="version_history">the number of the Unit modification</param>
        public ZALVETIX.Schema.OI.riferimento_oi GetUnitHistory(string code, string version, int version_history)
        {
            // The synchronous request runs inside Dispatcher.Invoke, so the caller blocks until
            // the UI thread has completed it. A 204 and every failed status both return null.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                IRestResponse res = RestApi.GetUnitHistory(code, version, version_history, "application/xml");
                if(res.StatusCode == HttpStatusCode.NoContent)
                {
                    return null;
                }
                if ((int)res.StatusCode != 0 && (int)res.StatusCode < 400)
                {
                    ZALVETIX.Schema.OI.dettaglioOISOUT dettOiOut = XmlSerializer.Deserialize<ZALVETIX.Schema.OI.dettaglioOISOUT>(res);
                    return dettOiOut.OI.riferimento_oi;
                }
                return null;

            });
        }

        public void GetUnitHistoryAsync(string code, int version_history)
        {
            GetUnitHistoryAsync(code, "1", version_history);
        }

        public void GetUnitHistoryAsync(string code, string version, int version_history)
        {
            Action<IRestResponse> callback = delegate (IRestResponse res)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // A 204 raises UnitHistoryNotFound with the requested history number. Other
                    // failed statuses raise nothing.
                    if (res.StatusCode == HttpStatusCode.NoContent)
                    {
                        UnitHistoryNotFound(version_history);
                        return;
                    } 
                    if ((int)res.StatusCode != 0 && (int)res.StatusCode < 400)
                    {
                        ZALVETIX.Schema.OI.dettaglioOISOUT dettOiOut = XmlSerializer.Deserialize<ZALVETIX.Schema.OI.dettaglioOISOUT>(res);
                        UnitHistoryReceived(dettOiOut.OI.riferimento_oi);
                    }
                });

            };

            RestApi.GetUnitHistory(callback, code, version, version_history, "application/xml");
        }

        // explicits the process of retrieving the maximum amount of versions for a code
        // and then fetching its last history
        public void GetUnitLastHistory(string code)
        {
            // Queued with BeginInvoke, so this method returns at once, and the count request then
            // blocks the UI thread. The count becomes the history number: a count of 5 fetches
            // entry 5, while a failed count gives 0 and requests entry 0.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                int unitHistoryCount = GetUnitHistoryCountSync(code);

                GetUnitHistoryAsync(code, unitHistoryCount);
            }));
        }

    }

}
