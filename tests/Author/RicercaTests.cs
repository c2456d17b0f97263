/*
 * Tests the search panel's two server calls against local endpoints on a free loopback port. The
 * full-text test starts an in-process Server with three EKB_piatto records in its store. It wraps
 * the server's "ricerca" operation to capture the request, then checks both the fields sent and
 * the rows that DataModel.Ricerca raises through RecercaResultsReceived. The pallet test puts a
 * bare HttpListener where the REST server would be and checks only the path and query string that
 * RestApi.SearchPallet sends. Both tests aim the shared settings' server address at that port
 * through AtServer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Schema.Ricerca;
using ZALVETIX.Services.Client;
using ZalvetixServer;

namespace ZALVETIX.Tests.Author
{
    /// <summary>The search panel's server calls: DataModel.Ricerca's full-text search and the REST pallet search.</summary>
    [Collection("SettaggiReader")]
    public class RicercaTests
    {
        /// <summary>
        /// Every element the full-text test saves to the server's store is built in this namespace,
        /// the same one the schema tests query with the "ns" prefix.
        /// </summary>
        static readonly XNamespace Ns = "http://new.webservice.namespace";

        static RicercaTests()
        {
            // Runs SettingsTests' static constructor first, so SettaggiReader.Instance is set up
            // as those tests arrange it before any test here reads Mandante or the server address.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::ZALVETIX.Tests.ZALVETIX.SettingsTests).TypeHandle);
        }

        static int FreePort()
        {
            // Binding to port 0 lets the operating system pick an unused port; the listener is
            // stopped at once so the test's own server can bind that number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Runs the action with the settings' server address on 127.0.0.1:port, then puts the address back.</summary>
        static void AtServer(int port, Action action)
        {
            IZalvetixSettings settings = global::ZALVETIX.SettaggiReader.Instance;
            // The current address is read before it is replaced, so the finally block can restore
            // it even when the action throws.
            string old = settings.GetServerRestAPIBase();
            // The "/axis2-secure/" path is kept, which is why the pallet request is expected at
            // "/axis2-secure/pallet/search".
            settings.SetServerAddress("http://127.0.0.1:" + port + "/axis2-secure/");
            try { action(); }
            finally { settings.SetServerAddress(old); }
        }

        [Fact]
        public void FullTextSearchSendsTextsAndPagingAndTheReplyBecomesRows()
        {
            int port = FreePort();
            // A fresh GUID gives each run its own temporary store folder, so records left by
            // earlier runs cannot change the hit count.
            using (var server = new Server(port, Path.Combine(Path.GetTempPath(), "ricerca-" + Guid.NewGuid().ToString("N"))))
            {
                string mandante = global::ZALVETIX.SettaggiReader.Instance["Mandante"];
                // "vite" matches P1 in its titolo and P3 in its nota, but not P2, so the expected
                // total is 2 hits; P1's "Vite" only counts if the match ignores case.
                server.Store.Save("EKB", mandante, "P1", new XElement(Ns + "EKB_piatto", new XElement(Ns + "codice", "P1"), new XElement(Ns + "titolo", "Vite di ferro")));
                server.Store.Save("EKB", mandante, "P2", new XElement(Ns + "EKB_piatto", new XElement(Ns + "codice", "P2"), new XElement(Ns + "titolo", "Dado")));
                server.Store.Save("EKB", mandante, "P3", new XElement(Ns + "EKB_piatto", new XElement(Ns + "codice", "P3"), new XElement(Ns + "nota", "altra vite")));
                XElement sent = null;
                var ricerca = server.Operations["ricerca"];
                // The original handler is kept and called from the wrapper, so the request is
                // recorded and the server still answers as usual.
                server.Operations["ricerca"] = req => { sent = req; return ricerca(req); };
                server.Start();
                // RestApiRegistry goes into the shared container before the Ricerca data model is
                // built.
                EntryPoint.Instance.Container.Configure(x => x.AddRegistry<RestApiRegistry>());

                var dm = new global::ZALVETIX.Author.DataModel.Ricerca();
                var done = new ManualResetEventSlim();
                ricercaResponseRicercaResultsRicercaResult[] rows = null;
                string sezione = null;
                int count = -1, start = -1;
                // The reply comes through this event rather than a return value, so the handler
                // copies each argument into a local and sets done for the waiting test.
                dm.RecercaResultsReceived += (r, s, c, st, e) => { rows = r; sezione = s; count = c; start = st; done.Set(); };
                // Off xunit's synchronization context, so the WCF completion is not queued behind this test.
                AtServer(port, () => Task.Run(() => dm.Search("ekb", new[] { new ricercheRicerca { testoRicerca = "vite" } }, 1, 1)).Wait());
                // The reply may only arrive after Search returns, so the test waits up to 30
                // seconds for the event before reading the captured values.
                Assert.True(done.Wait(30000), "no search reply");

                Assert.Equal("vite", sent.Descendants().Single(e => e.Name.LocalName == "testoRicerca").Value);
                // Search("ekb", ..., 1, 1) goes out as sezione "ekb", offset "1" and limit "1",
                // with mandante taken from the settings rather than passed by the caller.
                Assert.Equal(new[] { "ekb", mandante, "1", "1" }, new[] { "sezione", "mandante", "offset", "limit" }.Select(n => Server.Value(sent, n)));
                Assert.Equal("ekb", sezione);
                Assert.Equal(2, count);
                Assert.Equal(1, start);
                // With offset 1 and limit 1 over the two hits P1 and P3, only the second hit, P3,
                // comes back, while count still reports both hits.
                Assert.Equal(new[] { "P3" }, rows.Select(r => r.codice));
                // contesto holds the text where the match was found: P3's nota, "altra vite".
                Assert.Equal("altra vite", rows[0].contesto);
            }
        }

        [Fact]
        public void PalletSearchRequestCarriesTheFilters()
        {
            int port = FreePort();
            using (var listener = new HttpListener())
            {
                // The listener stands in for the server under the same port, so the test sees the
                // exact request SearchPallet builds.
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // The accept is started before the call, and the test later waits on it with a
                // 30-second bound.
                var got = listener.GetContextAsync();
                AtServer(port, () => new RestApi(global::ZALVETIX.SettaggiReader.Instance).SearchPallet(r => { }, "P1", 20, 10, "VITE", true,
                    "ATTIVO", "BOZZA", "2026-01-01", "2026-02-02", null, null, true, true, null));
                Assert.True(got.Wait(30000), "no request");
                var request = got.Result.Request;
                // Closing the response ends the exchange with an empty reply; the callback given
                // to SearchPallet does nothing with it.
                got.Result.Response.Close();

                Assert.Equal("/axis2-secure/pallet/search", request.Url.AbsolutePath);
                var q = request.QueryString;
                Assert.Equal(global::ZALVETIX.SettaggiReader.Instance["Mandante"], q["mandante"]);
                Assert.Equal(new[] { "P1", "20", "10", "VITE", "true", "ATTIVO", "BOZZA", "2026-01-01", "2026-02-02", "true", "true" },
                    new[] { "code", "offset", "limit", "type", "exactMatch", "sv", "sl", "date_modified_after", "date_modified_before", "typeExactMatch", "startPalletCode" }
                        .Select(n => q[n]));
                // Filters passed as null are left out of the query string entirely rather than
                // sent as empty values.
                Assert.Null(q["typeStartWith"]);
                Assert.Null(q["endPalletCode"]);
            }
        }
    }
}
