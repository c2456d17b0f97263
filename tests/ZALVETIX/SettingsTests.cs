using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ZALVETIX.Tests.ZALVETIX
{
    /// <summary>SettaggiReader is a process-wide singleton: both facts share one settings file, written
    /// before its first use under a temporary LOCALAPPDATA / XDG_DATA_HOME.</summary>
    [Collection("SettaggiReader")]
    public class SettingsTests
    {
        /// <summary>
        /// Full path of the written config, compared with the path the reader reports.
        /// </summary>
        static readonly string SettingsFile;

        static SettingsTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
            // Both variables name the same folder, so whichever one the reader consults leads to
            // this file.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", dir);
            Directory.CreateDirectory(Path.Combine(dir, "ZALRANEX-PIM"));
            SettingsFile = Path.Combine(dir, "ZALRANEX-PIM", "zalranex-pim.config");
            File.WriteAllText(SettingsFile,
                "<settings><server><address>http://127.0.0.1:8099/base</address></server>" +
                "<app name=\"author\"><add key=\"Mandante\" value=\"M1\" /><add key=\"SearchResultsSize\" value=\"5\" /></app></settings>");
        }

        [Fact]
        public void LoadsTheFileFillsDefaultsAndSavesThemBack()
        {
            var reader = global::ZALVETIX.SettaggiReader.Instance;
            Assert.Equal(SettingsFile, reader.SettingsFile);
            Assert.Equal("M1", reader["Mandante"]);
            Assert.Equal("5", reader["SearchResultsSize"]);
            // Tipo_Pallet_Default is not in the file, so PALLET is a filled-in default.
            Assert.Equal("PALLET", reader["Tipo_Pallet_Default"]);

            // Reading the file again from disk shows the stored 5 kept and the default written
            // back.
            var adds = XDocument.Load(SettingsFile).Descendants("add").ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));
            Assert.Equal("5", adds["SearchResultsSize"]);
            Assert.Equal("PALLET", adds["Tipo_Pallet_Default"]);
        }

        [Fact]
        public void ReplaceServerAddressSwapsTheConfiguredPrefix()
        {
            var reader = global::ZALVETIX.SettaggiReader.Instance;
            Assert.Equal("http://127.0.0.1:8099/base/gestioneEKBS",
                reader.ReplaceServerAddress("http://localhost:8080/axis2-secure/gestioneEKBS"));
            // The REST base is the configured address with a trailing slash.
            Assert.Equal("http://127.0.0.1:8099/base/", reader.GetServerRestAPIBase());
        }

        [Fact]
        public void ServerAddressSetBeforeAnyLookupIsKept()
        {
            // A separate instance through the non-public constructor, so the shared singleton is
            // not touched.
            var reader = (global::ZALVETIX.SettaggiReader)Activator.CreateInstance(typeof(global::ZALVETIX.SettaggiReader), true);
            Assert.True(((ZALRANEX.Plugin.IZalvetixSettings)reader).SetServerAddress("http://127.0.0.1:8099/base"));
            // Lookups made after the early set return that address under the Server key.
            Assert.Equal("http://127.0.0.1:8099/base", reader["Server"]);
        }

        /// <summary>Nothing answers at the settings' server: the list of configuration pallets is still reported, with no data.</summary>
        [Fact]
        public void ConfigurationPalletListIsReportedWhenItsRequestsFail()
        {
            // Registers RestApiRegistry in the shared container before the requests are made.
            ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.Configure(x => x.AddRegistry<global::ZALVETIX.Services.Client.RestApiRegistry>());
            var received = new System.Threading.ManualResetEventSlim();
            System.Collections.Generic.Dictionary<string, System.Xml.XmlNode> list = null;
            var pallets = new global::ZALVETIX.ConfigurationPallet();
            // The handler keeps the dictionary and releases the wait.
            pallets.ConfigurationPalletXmlListReceived += d => { list = d; received.Set(); };

            pallets.GetConfigurationPalletListAsync(new[] { "ZALRANEX-PIM_Settings_Translations", "ZALRANEX-PIM_Settings_Lang" });

            // Waits up to 20 seconds for the event.
            Assert.True(received.Wait(20000));
            // The indexer throws on a missing key, so the Lang entry must be present, with a null
            // node after its failed request.
            Assert.Null(list["ZALRANEX-PIM_Settings_Lang"]);
        }
    }
}
