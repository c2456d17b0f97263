/*
 * Runs the parts of the Author's start-up that work without WPF. The bootstrap test fills the
 * EntryPoint container with the plugin registry and the File menu items, found by hand. It then
 * checks the settings, two sets of Italian translations, and the single menu a WindowBase builds
 * from the container's menu items. The bridge tests build ExternalCommunicator from a small
 * container that supplies only a port and a log file. They send XML messages to that port over TCP
 * and watch either the Mediator for LoadEkb or the log file for the error. The last test drives
 * the Clipboard view model through the Mediator and checks the XML it exports.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using MVVm.Core;
using StructureMap;
using StructureMap.Graph.Scanning;
using Xunit;
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Plugin.DI.RegistrationConventions;
using ZALVETIX.Author.Plugin.DI.Registry;
using ZALVETIX.Author.ViewModel.Mediator;

namespace ZALVETIX.Tests.Author
{
    /// <summary>The start of the Author as far as it runs without WPF: the container and the TCP bridge.</summary>
    [Collection("SettaggiReader")]
    public class StartTests
    {
        static StartTests()
        {
            // The container's ISettings is the process-wide SettaggiReader: let it start in the settings tests' folder.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::ZALVETIX.Tests.ZALVETIX.SettingsTests).TypeHandle);
        }

        /// <summary>Mono can't load the Author's WPF types, so its scan of ZALVETIX.Author.exe fails as a whole: the
        /// registry is added by hand and the menu convention is given the File menu's types (picked by name, as
        /// touching a type with WPF-typed fields throws).</summary>
        static IEnumerable<Type> FileMenuTypes()
        {
            Type[] types;
            // When some types fail to load, GetTypes throws ReflectionTypeLoadException. Its Types
            // array still holds the types that did load, with null entries where loading failed,
            // hence the null check below.
            try { types = typeof(FileMenuEkbNew).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            return types.Where(t => t != null && t.Namespace == "ZALVETIX.Author" && t.Name.StartsWith("FileMenu")).ToList();
        }

        [Fact]
        public void BootstrapGivesSettingsTranslationsAndTheFileMenu()
        {
            // The container is initialized before anything is configured on it or resolved from
            // it.
            EntryPoint.Instance.Initialize();
            var c = EntryPoint.Instance.Container;
            c.Configure(x =>
            {
                x.AddRegistry<PluginBaseRegistry>();
                var menus = new StructureMap.Registry();
                // The convention scans only the File menu types handed to AssemblyTypes, and its
                // registrations go into a separate registry that is then added to the container.
                new MenuItemSingletonConvention().ScanTypes(new TypeSet(new[] { new AssemblyTypes("ZALVETIX.Author", FileMenuTypes) }), menus);
                x.AddRegistry(menus);
            });
            var culture = Thread.CurrentThread.CurrentCulture;
            // Translations follow the thread culture, so it is set to it-IT for the Italian labels
            // and restored in the finally block for later tests on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
            try
            {
                Assert.NotNull(c.GetInstance<ISettings>());
                Assert.Equal("Duplica EKB", c.GetInstance<ITranslationItems>()["MF_MENU_FILE_EKB_DUPLICA"].CurrentValue);
                // Two translation sets are checked: the default ITranslationItems and the instance
                // named "i18n-xml".
                Assert.Equal("Codice", c.GetInstance<ITranslationItems>("i18n-xml")["RIC_TX_CODICE"].CurrentValue);

                var window = new WindowBase();
                window.Load(c.GetAllInstances<IPluginMenuItem>());
                var file = window.Menus.Single();
                Assert.Equal("File", file.Label);
                // The keys are sorted before comparing, so the order in which the container
                // returns the menu items does not matter.
                Assert.Equal(new[] { "MF_MENU_FILE_EKB_DUPLICA", "MF_MENU_FILE_EKB_DUPLICA_C", "MF_MENU_FILE_EKB_NUOVO", "MF_MENU_FILE_EKB_OPEN",
                    "MF_MENU_FILE_EKB_OPEN_BACKUP", "MF_MENU_FILE_EKB_SALVA", "MF_MENU_FILE_OI_NUOVO", "MF_MENU_FILE_OI_OPEN_BACKUP" },
                    file.MenuItems.Where(i => !i.IsSeparator).Select(i => i.MenuKey).OrderBy(k => k));
                // Separators carry no key in this check, so they are counted on their own: the
                // File menu is expected to hold exactly two.
                Assert.Equal(2, file.MenuItems.Count(i => i.IsSeparator));
                Assert.Equal("Nuovo OI", file.MenuItems.Single(i => i.MenuKey == "MF_MENU_FILE_OI_NUOVO").Label);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// A minimal ISettings that holds only AuthorTcpPort. Its indexer reads the dictionary
        /// directly, so a key that was never set throws KeyNotFoundException, and
        /// SpecialFoldersProperty is always null.
        /// </summary>
        class PortSettings : ISettings
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public PortSettings(int port) { Settings["AuthorTcpPort"] = new StringWrapper(port.ToString()); }
            public string this[string index] { get { return Settings[index].Value; } set { Settings[index] = new StringWrapper(value); } }
            public IDictionary<string, StringWrapper> Settings { get; set; } = new Dictionary<string, StringWrapper>();
            public ISettaggiSpecialFolders SpecialFoldersProperty { get { return null; } }
            public bool ContainsKey(string key) { return Settings.ContainsKey(key); }
            public int GetSettaggi() { return Settings.Count; }
            public bool SaveAllSettings() { return true; }
        }

        /// <summary>The bridge as the container builds it (settings and logger set by setter injection), listening on a free port.</summary>
        static int StartBridge(string logFile)
        {
            // Same free-port probe as in the search tests: the OS picks the port, and the probe
            // releases it for the bridge.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var c = new StructureMap.Container(x =>
            {
                x.For<ISettings>().Use(new PortSettings(port));
                // Each bridge gets a logger with a GUID-based name, writing to the file given by
                // the caller.
                x.For<ILogWrapper>().Use(new LogWrapper("tests.author." + Guid.NewGuid(), logFile, LogLevel.Info, false, false));
            });
            // Built on a thread of its own, with no synchronization context: the test's would wait for the listener's
            // never-ending async operation, and a pool thread may hold the WinForms one of an earlier test.
            var t = new Thread(() => c.GetInstance<ExternalCommunicator>());
            t.Start();
            // Join returns once the constructor has run; the bridge's listener keeps running after
            // the thread ends.
            t.Join();
            return port;
        }

        /// <summary>
        /// Retries the connection every 100 ms while the bridge is not yet listening: failures 0 to
        /// 49 are caught, and the 51st attempt's SocketException propagates, so the bridge gets
        /// about 5 seconds to start. The read then waits up to 10 seconds for a reply, or for the
        /// bridge to close, before the client is disposed.
        /// </summary>
        static void Send(int port, string message)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 10000 })
                    {
                        var bytes = Encoding.UTF8.GetBytes(message);
                        client.GetStream().Write(bytes, 0, bytes.Length);
                        client.GetStream().Read(new byte[256], 0, 256);
                        return;
                    }
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        [Fact]
        public void LoadPalletOnTheTcpPortAsksToLoadTheEkb()
        {
            var received = new BlockingCollection<object>();
            // The handler is registered before the bridge starts, and the BlockingCollection lets
            // the test wait for a LoadEkb raised on the bridge's thread.
            Mediator.Instance.RegisterHandler("ZALVETIX.Author.Communication.LoadEkb", new Action<object>(received.Add));
            int port = StartBridge(Path.GetTempFileName());
            Send(port, "<ekrpemsg><sender>selector</sender><receiver>author</receiver><command name=\"load_pallet\"><parameter name=\"code\" value=\" EKB-42 \"/></command></ekrpemsg>");
            object code;
            Assert.True(received.TryTake(out code, 10000));
            // The code was sent as " EKB-42 " and is expected trimmed.
            Assert.Equal("EKB-42", code);

            // Padded so that the end tag, then the "è", falls across the server's 256-byte reads.
            string head = "<ekrpemsg><sender>selector</sender><receiver>author</receiver><command name=\"load_pallet\"><parameter name=\"code\" value=\"";
            Func<int, string> padded = n => head + new string(' ', n) + "EKB-è\"/></command></ekrpemsg>";
            // The first message is exactly 261 bytes, so the first 256-byte read stops inside
            // "</ekrpemsg>" and the last 5 bytes, "emsg>", come in a second read. In the second
            // message, head plus padding plus "EKB-" takes 255 bytes, so the two UTF-8 bytes of
            // "è" fall at bytes 256 and 257 and are split between the two reads.
            foreach (string message in new[] { padded(261 - Encoding.UTF8.GetByteCount(padded(0))), padded(255 - Encoding.UTF8.GetByteCount(head + "EKB-")) })
            {
                Send(port, message);
                Assert.True(received.TryTake(out code, 10000));
                Assert.Equal("EKB-è", code);
            }
        }

        [Fact]
        public void MalformedMessageIsLoggedThroughTheInjectedLogger()
        {
            string log = Path.GetTempFileName();
            int port = StartBridge(log);
            // The "<broken>" element is never closed, so the message is not well-formed XML; the
            // log is expected to mention "broken".
            Send(port, "<ekrpemsg><receiver>author</receiver><broken></ekrpemsg>");
            // The bridge logs on its own thread, so the file is polled up to 100 times at 100 ms
            // intervals.
            for (int i = 0; i < 100 && !File.ReadAllText(log).Contains("broken"); i++)
                Thread.Sleep(100);
            Assert.Contains("broken", File.ReadAllText(log));
        }

        [Fact]
        public void ClipboardSketchExportsParagraphsWithTheirElements()
        {
            var imported = new BlockingCollection<object>();
            Mediator.Instance.RegisterHandler("ZALVETIX.Author.ViewModel.SharedEkbsOis.Clipboard.Import", new Action<object>(imported.Add));
            // Following the assertions below, "__PARA__::Titolo:" starts a paragraph of tipo
            // Titolo. "__ELEM__::Nota: due\nrighe" becomes an element of tipo Nota whose text
            // keeps the newline. "__ELEM__ tre", which has no "::", becomes tipo None with text
            // "tre".
            var clipboard = new global::ZALVETIX.Author.ViewModel.Clipboard { ClipboardOISketch = "__PARA__::Titolo:\n__ELEM__::Nota: due\nrighe\n__ELEM__ tre" };
            // The export is triggered only through the Mediator; the view model answers by
            // notifying the Import key with an XmlNode, which the handler above collects.
            Mediator.Instance.NotifyColleagues("ZALVETIX.Author.ViewModel.Clipboard.ExportCurrent", new object());
            object node;
            Assert.True(imported.TryTake(out node, 1000));
            var ns = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
            ns.AddNamespace("ns", "http://new.webservice.namespace");
            var paragraphs = ((System.Xml.XmlNode)node).SelectNodes("descendant::ns:paragrafo", ns);
            Assert.Equal(1, paragraphs.Count);
            Assert.Equal("Titolo", ((System.Xml.XmlElement)paragraphs[0]).GetAttribute("tipo"));
            Assert.Equal(new[] { "Nota|due\nrighe", "None|tre" }, paragraphs[0].SelectNodes("ns:elemento", ns).Cast<System.Xml.XmlElement>()
                .Select(e => e.GetAttribute("tipo") + "|" + e.SelectSingleNode("ns:testo/ns:UNI", ns).InnerText));
            // The clipboard is not used after it is built, so KeepAlive keeps it reachable until
            // after the export has been delivered and checked.
            GC.KeepAlive(clipboard);
        }
    }
}
