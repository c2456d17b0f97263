using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Xunit;
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.PIM.Config.ViewModel;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Presets.ViewModel;
using ZALVETIX.WS.Utils.Presets;
using ZalvetixServer;
using PresetsDM = ZALVETIX.Author.Presets.DataModel.Presets;

namespace ZALVETIX.Tests.Author
{
    /// <summary>The presets and PIM configuration panels, on the process-wide SettaggiReader that SettingsTests seeds.</summary>
    [Collection("SettaggiReader")]
    public class PresetsTests : IDisposable
    {
        static readonly XNamespace Ns = "http://new.webservice.namespace";
        readonly string dir = Path.Combine(Path.GetTempPath(), "presets-" + Guid.NewGuid().ToString("N"));
        readonly SettaggiReader reader;
        readonly string address, username;

        public PresetsTests()
        {
            // Runs SettingsTests' static constructor, at most once per process, so the reader is
            // seeded before its values are read below.
            RuntimeHelpers.RunClassConstructor(typeof(ZALVETIX.SettingsTests).TypeHandle);
            Directory.CreateDirectory(dir);
            reader = SettaggiReader.Instance;
            // Saved for Dispose, since StartServer overwrites the address on this process-wide
            // reader.
            address = reader.PimSettings.server.address;
            username = reader.PimSettings.authentication.credentials.username;
            EntryPoint.Instance.Container.Configure(x =>
            {
                // Both interfaces map to the one reader, so the address StartServer writes on it
                // is seen by code resolving either interface.
                x.For<ISettings>().Use(reader);
                x.For<IZalvetixSettings>().Use(reader);
                x.For<ILogWrapper>().Use(new LogWrapper("presets-tests", Path.Combine(dir, "log.txt"), LogLevel.Info, false, false));
                x.For<IDropdownTexts>().Use(new DropdownTexts());
                // One instance for every resolution, so the data model the detail test resolves is
                // shared with anything else that resolves it.
                x.For<PresetsDM>().Singleton();
            });
        }

        public void Dispose()
        {
            reader.PimSettings.server.address = address;
            reader.PimSettings.authentication.credentials.username = username;
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        /// <summary>
        /// Preset P1 of mandante M1 listing ST1, with one row preset (range 1-3, row style S1), two
        /// contents and a label; the other lists are set empty because the round-trip test finds
        /// their elements in the serialized form and adds children to them.
        /// </summary>
        static preset Sample()
        {
            var righe = new presets_righePreset { nome = "R1", ranges = new presets_righePresetRanges() };
            righe.ranges.range = new ObservableCollection<presets_righePresetRangesRange> { new presets_righePresetRangesRange { intervalli = "1-3", stile_riga = "S1" } };
            var p = new preset { supertemplates = new presetSupertemplates(), tipo_presets = new tipo_presets { mandante = "M1", codice = "P1" } };
            p.supertemplates.supertemplate.Add("ST1");
            p.tipo_presets.Item = new tabelle
            {
                presets_righe = new ObservableCollection<presets_righePreset> { righe },
                presets_contenuti_colonne = new ObservableCollection<presets_contenuti_colonnePreset>(),
                presets_precentuali_colonne = new ObservableCollection<presets_precentuali_colonnePreset>(),
                elenco_stili_tabella = new ObservableCollection<elenco_stili_tabellaStile>(),
                elenco_stili_riga = new ObservableCollection<elenco_stili_rigaStile_riga>(),
                elenco_stili_cella = new ObservableCollection<elenco_stili_cellaStile>(),
                elenco_stili_paragrafo = new ObservableCollection<elenco_stili_paragrafoStile>(),
                elenco_stili_carattere = new ObservableCollection<elenco_stili_carattereStile>(),
                elenco_contenuti = new ObservableCollection<string> { "C1", "C2" },
                elenco_etichette = new ObservableCollection<string> { "E1" }
            };
            return p;
        }

        /// <summary>The stand-in server on a free port, with the settings pointing at it.</summary>
        Server StartServer()
        {
            // Port 0 lets the OS pick a free loopback port; the probe releases it at once for the
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new Server(port, Path.Combine(dir, "docs"));
            server.Start();
            reader.PimSettings.server.address = "http://127.0.0.1:" + port + "/axis2-secure/";
            return server;
        }

        static string Xml(preset p)
        {
            return ZALRANEX.Utils.xmlObjectToString(typeof(preset), p);
        }

        [Fact]
        public void SearchSendsMandanteSupertemplateAndNameAndTheReplyFillsTheList()
        {
            using (var server = StartServer())
            {
                // Stores the sample without HTTP: the save handler takes the child named preset
                // and files it under tipo_presets' mandante and codice, here M1 and P1.
                server.Operations["aggiornaPresets"](new XElement(Ns + "aggiornaPresetsIN", XElement.Parse(Xml(Sample()))));
                XElement asked = null;
                var search = server.Operations["ricercaPresets"];
                // Wraps the search handler to capture the request while still answering it; Handle
                // looks the operation up on each request, so the wrapper runs.
                server.Operations["ricercaPresets"] = r => { asked = r; return search(r); };

                var vm = new GestionePresetsStart { Supertemplate = "ST1", Tipologia = "P1" };
                var filled = new ManualResetEventSlim();
                // Signals only when the list is non-empty, so a change that leaves it empty does
                // not end the wait.
                vm.Presets.CollectionChanged += (o, e) => { if (vm.Presets.Count > 0) filled.Set(); };
                vm.RicercaPresetsCommand.Execute(null);
                Assert.True(filled.Wait(30000), "the list was not filled");

                // Trace: the search reads the sent mandante's folder, which holds P1.xml only if
                // that mandante is M1; P1 lists ST1 and its name contains P1, so one hit returns
                // with supertemplate ST1.
                Assert.Equal(reader["Mandante"], Server.Value(asked, "mandante"));
                Assert.Equal("ST1", Server.Value(asked, "supertemplate"));
                Assert.Equal("P1", Server.Value(asked, "nome"));
                var found = Assert.Single(vm.Presets);
                Assert.Equal("P1", found.campi.nome);
                Assert.Equal("ST1", found.campi.supertemplate);
            }
        }

        [Fact]
        public void StylesPercentagesAndRangesComeBackUnchangedThroughDetailAndSave()
        {
            using (var server = StartServer())
            {
                var doc = XElement.Parse(Xml(Sample()));
                var tab = doc.Descendants(Ns + "tabelle").Single();
                // Adds a contents column with a range, a percentage column, a style to each of the
                // four style lists and a row style, so every list takes part in the round trip.
                tab.Element(Ns + "presets_contenuti_colonne").Add(new XElement(Ns + "preset", new XAttribute("nome", "CC1"),
                    new XElement(Ns + "ranges", new XElement(Ns + "range", new XAttribute("intervalli", "1-2"), new XAttribute("contenuto", "C1")))));
                tab.Element(Ns + "presets_precentuali_colonne").Add(new XElement(Ns + "preset", new XAttribute("nome", "PC1"), new XElement(Ns + "percentuale", "40")));
                foreach (var name in new[] { "elenco_stili_tabella", "elenco_stili_cella", "elenco_stili_paragrafo", "elenco_stili_carattere" })
                    tab.Element(Ns + name).Add(new XElement(Ns + "stile", new XAttribute("nome", name), new XElement(Ns + "bordo", new XAttribute("spessore", "1"))));
                tab.Element(Ns + "elenco_stili_riga").Add(new XElement(Ns + "stile_riga", new XAttribute("nome", "SR1"), new XElement(Ns + "altezza", "5")));
                server.Operations["aggiornaPresets"](new XElement(Ns + "aggiornaPresetsIN", doc));
                string file = server.Store.PathOf("PRESET", "M1", "P1"), before = File.ReadAllText(file);

                var dm = EntryPoint.Instance.Container.GetInstance<PresetsDM>();
                var vm = new GestionePresetsDettaglio();
                var received = new ManualResetEventSlim();
                // The first property change on the view model is taken as the detail having
                // arrived.
                vm.PropertyChanged += (o, e) => received.Set();
                dm.GetPresetDetails(new ricercaPresetsOUTPresetsPreset { campi = new campi { nome = "P1", supertemplate = "ST1" } });
                Assert.True(received.Wait(30000), "no detail");
                // Esporta then Importa (GestionePresets' commands, past their file dialogs): the detail panels' text of an imported preset.
                var exported = new XmlDocument();
                // Export wraps the view model's preset, serialized with prefix ns, in a presets
                // root in the service namespace; import takes its first preset element back.
                exported.LoadXml("<presets xmlns=\"" + Ns.NamespaceName + "\">" + ZALRANEX.Utils.xmlObjectToString(typeof(preset), vm.Preset, true, "ns", Ns.NamespaceName) + "</presets>");
                var imported = (preset)ZALRANEX.Utils.DeserializeObject(exported.DocumentElement.GetElementsByTagName("preset", Ns.NamespaceName)[0].OuterXml, typeof(preset), Ns.NamespaceName);
                Assert.Equal("nome=PC1 percentuale=40", ((tabelle)imported.tipo_presets.Item).presets_precentuali_colonne.Single().ToString());
                var saved = new ManualResetEventSlim();
                Action<string> done = s => saved.Set();
                dm.PresetAggiornato += done;
                // Deleted first so the text read at the end can only come from this save.
                File.Delete(file);
                dm.AggiornaPreset(vm.Preset);
                Assert.True(saved.Wait(30000), "no save");
                dm.PresetAggiornato -= done;
                Assert.Equal(before, File.ReadAllText(file));
            }
        }

        /// <summary>Drops the completion the save posts back (it shows WPF message boxes).</summary>
        class NoPostContext : SynchronizationContext
        {
            /// <summary>
            /// Posted callbacks are dropped; Send is not overridden, so synchronous sends still run
            /// inline as in the base class.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) { }
        }

        [Fact]
        public void ConfigSaveWritesServerAddressAndUserIntoTheSettingsFile()
        {
            var before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new NoPostContext());
            try
            {
                var vm = new ConfigVM();
                // As the panel does: it clears its password box, and its proxy check box reads the proxy section.
                vm.ClearPassword += delegate { };
                _ = vm.ProxyUseDefaultCredentials;
                vm.ServerAddress = "http://127.0.0.1:8123/pim/";
                vm.Username = "U7";
                // The save proper; the command also writes the proxy section, whose error path shows a WPF message box.
                typeof(ConfigVM).GetMethod("_saveCommandCmd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
                XElement saved = null;
                // Polls up to 100 times, 100 ms apart (about 10 seconds), until the file holds the
                // new address; loads that fail while the file is being written are ignored and
                // retried.
                for (int i = 0; i < 100 && (saved == null || (string)saved.Element("server").Element("address") != vm.ServerAddress); i++)
                {
                    Thread.Sleep(100);
                    try { saved = XElement.Load(reader.SettingsFile); } catch (Exception) { }
                }
                Assert.Equal("http://127.0.0.1:8123/pim/", (string)saved.Element("server").Element("address"));
                Assert.Equal("U7", saved.Descendants("username").Single().Value);
            }
            finally { SynchronizationContext.SetSynchronizationContext(before); }
        }
    }
}
