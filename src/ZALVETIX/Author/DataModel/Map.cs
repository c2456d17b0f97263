/*
 * Fetches map keys and map items over REST, asking for application/xml, deserializes the body with
 * XmlSerialization and publishes the result through the inherited Mediator as "MapKeysReceived" or
 * "MapItemsReceived". The RestApi and serializer are resolved from EntryPoint.Instance.Container
 * on first use and then reused. Each response callback runs on the WPF application dispatcher, so
 * deserializing, publishing and error reporting happen on the UI thread. Results are published
 * only when non-empty; a failed request publishes nothing and builds error text from the response
 * instead.
 */
using RestSharp;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using ZALVETIX.Rest.Serialization;
using ZALVETIX.Services.Client;
using ZALVETIX.Schema.Map;
using ZALVETIX.Schema.OI;
using ZALVETIX.Author.Presets.DataModel;

namespace ZALVETIX.Author.DataModel
{
    public class Map : AbstractServicesData
    {
        #region RestService Config
        /// <summary>
        /// Cached after the first container lookup, so both requests share one instance for the
        /// life of this object.
        /// </summary>
        RestApi _restApi;
        private RestApi RestApi
        {
            get
            {
                if (_restApi == null)
                    _restApi = EntryPoint.Instance.Container.GetInstance<RestApi>();
                return _restApi;
            }
        }

        XmlSerialization _serializer;
        private XmlSerialization Serializer
        {
            get
            {
                if (_serializer == null)
                    _serializer = EntryPoint.Instance.Container.GetInstance<XmlSerialization>();
                return _serializer;
            }
        }
        #endregion

        public Map()
        {
        }

        /// <summary>
        /// Publishes only a non-null, non-empty array, so the empty array passed on failure below
        /// reaches no colleague.
        /// </summary>
        private void NotifyMapKeys(String[] mapkeys)
        {
            if (mapkeys != null && mapkeys.Length > 0)
            {
                this.Mediator.NotifyColleagues<String[]>("MapKeysReceived", mapkeys);
            }
        }

        private void NotifyMapItems(map mapItems)
        {
            if (mapItems != null && mapItems.item.Count > 0)
            {
                this.Mediator.NotifyColleagues<map>("MapItemsReceived", mapItems);
            }
        }

#region REST services

        /// <summary>
        /// Starts the request and returns; the callback treats StatusCode 0, which RestSharp
        /// reports when no HTTP response arrived, and any status of 400 or more as failure, so 200
        /// or 304 count as success.
        /// </summary>
        public void RestGetMapKeys()
        {
            Action<IRestResponse> getMapKeyRequestPerformed = (el) =>
            {
                // Invoke blocks the calling thread until the delegate has run on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (el.StatusCode != 0 && (int)el.StatusCode < 400)
                    {
                        mapKeys keys = Serializer.Deserialize<mapKeys>(el);
                        NotifyMapKeys(keys.items.ToArray());
                        l.info("Map keys results received");
                    }else{
                        NotifyMapKeys(new String[0]);
                        string err = string.Empty;

                        // Picks the first available source: the exception message, then the raw
                        // body for statuses of 400 or more, then ErrorMessage or StatusDescription
                        // together with the request. For a 404 with no exception the UTF-8 body
                        // becomes the text; the formatted cases produce { "message" : request }.
                        if (el.ErrorException != null && el.ErrorException.Message != null)
                        {
                            err = el.ErrorException.Message;
                        }
                        else if ((int)el.StatusCode >= 400)
                        {
                            err = Encoding.UTF8.GetString(el.RawBytes, 0, el.RawBytes.Length);
                        }
                        else if (el.ErrorMessage != null)
                        {
                            err = String.Format("{{ \"{0}\" : {1} }}", el.ErrorMessage, el.Request.ToString());
                        }
                        else
                        {
                            err = String.Format("{{ \"{0}\" : {1} }}", el.StatusDescription, el.Request.ToString());
                        }
                        l.error(err);
                    }
                });
            };

            RestApi.GetMapKeys(getMapKeyRequestPerformed, "application/xml");
        }

        public void RestGetMapItems()
        {
            Action<IRestResponse> getMapItems = (el) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (el.StatusCode != 0 && (int)el.StatusCode < 400)
                    {
                        NotifyMapItems(Serializer.Deserialize<map>(el));
                        l.info("Map items results received");
                    }
                    else
                    {
                        // Unlike the key request, a failed item request does not call
                        // NotifyMapItems.
                        string err = string.Empty;

                        if (el.ErrorException != null && el.ErrorException.Message != null)
                        {
                            err = el.ErrorException.Message;
                        }
                        else if ((int)el.StatusCode >= 400)
                        {
                            err = Encoding.UTF8.GetString(el.RawBytes, 0, el.RawBytes.Length);
                        }
                        else if (el.ErrorMessage != null)
                        {
                            err = String.Format("{{ \"{0}\" : {1} }}", el.ErrorMessage, el.Request.ToString());
                        }
                        else
                        {
                            err = String.Format("{{ \"{0}\" : {1} }}", el.StatusDescription, el.Request.ToString());
                        }
                        l.error(err);
                    }
                });
            };

            RestApi.GetMapItems(getMapItems, "application/xml");
        }

#endregion
    }
}
