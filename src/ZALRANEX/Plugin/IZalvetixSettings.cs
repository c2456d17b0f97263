using System;
using System.Collections.Generic;
using MVVm.Core;

namespace ZALRANEX.Plugin
{
    /// <summary>
    /// Settings of the ZALVETIX programs: server address, credentials, folders and the
    /// configuration pallets read from the server.
    /// </summary>
    public interface IZalvetixSettings : ISettings
    {
        ZALRANEX.Pim.Config.settings PimSettings { get; }

        string Username { get; }

        bool UseAuthorization { get; }

        Dictionary<string, IConfigurationPalletObject> ConfigurationPallets { get; }

        ObservableDictionary<string, string> ServerConfig { get; }

        bool TestConnection();

        void GetConfigurationPallets();

        string GetServerRestAPIBase();

        string ReplaceServerAddress(string uri);

        string ReplaceServerAddress(Uri address);

        bool SetServerAddress(string url);
    }
}
