/*
 * Base class for objects that call remote services through a client held in Client. It resolves
 * translations, settings and a logger from the DI container and registers itself with the Mediator
 * singleton at construction. Reading Endpoint rewrites the client's address using the configured
 * server, so a subclass must set Client before it reads Endpoint. ReplaceServerAddress is a static
 * helper that swaps the host part of a URI string.
 */
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using MVVm.Core;
using System;
using System.Resources;
using System.Windows;
using System.ServiceModel;

namespace ZALVETIX.Author.Presets.DataModel
{
    public abstract class AbstractServicesData
    {
        /// <summary>
        /// Static, so all instances share one cached value. If resolution throws, the error is
        /// swallowed and null is returned, and the next read tries again because the field is still
        /// null.
        /// </summary>
        private static ITranslationItems _t;
        public ITranslationItems T
        {
            get
            {
                if (_t == null)
                {
                    try
                    {
                        _t = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ITranslationItems>();
                    }
                    catch (Exception)
                    {
                    }
                }
                return _t;
            }
        }
        internal static IZalvetixSettings SettingsStatic
        {
            get
            {
                // Yields null when the registered settings do not implement IZalvetixSettings.
                return ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ISettings>() as IZalvetixSettings;
            }
        }
        /// <summary>
        /// Unlike T and l, this asks the container again on every read and caches nothing.
        /// </summary>
        internal IZalvetixSettings Settings
        {
            get
            {
                return ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ISettings>() as IZalvetixSettings;
            }
        }
        /// <summary>
        /// Per-instance cache, unlike the static _t; it follows the same lazy, swallow-and-retry
        /// rule.
        /// </summary>
        private ILogWrapper _l;
        public ILogWrapper l
        {
            get
            {
                if (_l == null)
                {
                    try
                    {
                        _l = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ILogWrapper>();
                    }
                    catch (Exception)
                    {
                    }
                }
                return _l;
            }
        }
        private EndpointContainer _client;
        public Mediator Mediator
        {
            get
            {
                return Mediator.Instance;
            }
        }
        protected EndpointContainer Client
        {
            get
            {
                return _client;
            }
            set
            {
                _client = value;
            }
        }
        /// <summary>
        /// Builds a new EndpointAddress on every read from the client's current URI passed through
        /// the settings object, so it needs both Client and Settings to be non-null.
        /// </summary>
        private EndpointAddress _endpoint { get { return new EndpointAddress(Settings.ReplaceServerAddress(Client.Endpoint.Address.Uri)); } }
        protected EndpointAddress Endpoint
        {
            get
            {
                // The client's address is replaced only when it differs from the rewritten one,
                // and the current address is then returned.
                if (!Client.Endpoint.Address.Equals(_endpoint))
                {
                    Client.Endpoint.Address = _endpoint;
                }
                return Client.Endpoint.Address;
            }
        }
        /// <summary>
        /// Requires the container's ISettings to implement IZalvetixSettings, because Settings is
        /// null otherwise and the subscription throws.
        /// </summary>
        public AbstractServicesData()
        {
            Mediator.Register(this);
            Settings.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals("Server"))
                {
                }
            };
        }

        protected static string ReplaceServerAddress(Uri address, string newServerAddress)
        {
            string addressString = address.ToString();
            string[] addressSplitted = addressString.Split(new string[] { "//" }, StringSplitOptions.None);
            if (addressSplitted.Length > 1)
            {
                string[] fragmentSplitted = addressSplitted[1].Split('/');
                if (fragmentSplitted.Length > 1)
                {
                    string urlToBeReplaced = fragmentSplitted[0];
                    addressString = addressString.Replace(urlToBeReplaced, newServerAddress);
                }
            }
            return addressString;
        }
    }
}
