using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using MVVm.Core;
using Xunit;
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Plugin.DI.Registry;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Services.Client;
using ZalvetixServer;

namespace ZALVETIX.Tests.Author
{
    /// <summary>The Author's data models against the replacement server, through the shared settings pointed at it.</summary>
    [Collection("SettaggiReader")]
    public class DataModelTests : IDisposable
    {
        static readonly XNamespace Ns = "http://new.webservice.namespace";
        readonly string dir = Path.Combine(Path.GetTempPath(), "datamodel-" + Guid.NewGuid().ToString("N"));
        readonly Server server;
        readonly IZalvetixSettings settings;
        readonly string oldServer;

        static DataModelTests()
        {
            // Forces SettingsTests' static constructor to run, at most once per process, so the
            // settings it seeds exist before the constructor below resolves them.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::ZALVETIX.Tests.ZALVETIX.SettingsTests).TypeHandle);
        }

        public DataModelTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new Server(port, dir);
            server.Start();
            EntryPoint.Instance.Container.Configure(x =>
            {
                x.AddRegistry<RestApiRegistry>();
                x.AddRegistry<PluginBaseRegistry>();
                x.For<ILogWrapper>().Use(new LogWrapper("tests.datamodel", Path.Combine(dir, "log.txt"), LogLevel.Info, false, false));
            });
            settings = (IZalvetixSettings)EntryPoint.Instance.Container.GetInstance<ISettings>();
            // Kept so Dispose can point the process-wide settings back at the previous server.
            oldServer = settings["Server"];
            settings.SetServerAddress("http://127.0.0.1:" + port + "/axis2-secure/");
        }

        public void Dispose()
        {
            settings.SetServerAddress(oldServer);
            server.Dispose();
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        [Fact]
        public void SavedEkbIsStoredOnTheServerAndItsDetailComesBack()
        {
            var ekbDM = new global::ZALVETIX.Author.DataModel.EKB();
            var saved = new BlockingCollection<bool>();
            ekbDM.UpdateEKBCompleted += (ok, code, refresh) => saved.Add(ok);
            var gl = new gruppo_logico { id = "GL1" };
            ekbDM.UpdateEKB(new EKB_piatto { codice = "EKB-DM", campo_GL = new ObservableCollection<gruppo_logico> { gl } });
            bool ok1;
            Assert.True(saved.TryTake(out ok1, 20000));
            Assert.True(ok1);
            XElement stored = XElement.Load(server.Store.PathOf("EKB", "M1", "EKB-DM"));
            Assert.Equal("GL1", (string)stored.Element(Ns + "campo_GL").Element(Ns + "gruppo_logico").Attribute("id"));

            var details = new BlockingCollection<EKB_piatto>();
            // The detail comes back as the Mediator message EKB.Received.Detail rather than as an
            // event of the data model.
            Mediator.Instance.RegisterHandler("EKB.Received.Detail", new Action<EKB_piatto>(details.Add));
            ekbDM.GetEKBDetails("EKB-DM");
            EKB_piatto got;
            Assert.True(details.TryTake(out got, 20000));
            Assert.Equal("EKB-DM", got.codice);
            Assert.Equal("GL1", got.campo_GL[0].id);
        }
        [Fact]
        public void ExistenceCheckTellsAStoredEkbFromAMissingOne()
        {
            var ekbDM = new global::ZALVETIX.Author.DataModel.EKB();
            var answers = new BlockingCollection<bool?>();
            // Held in a variable so the finally block removes this very delegate from the static
            // event, which later tests would otherwise keep feeding.
            Action<bool?> handler = answers.Add;
            global::ZALVETIX.Author.DataModel.EKB.EKBExistsReceived += handler;
            try
            {
                bool? exists;
                ekbDM.GetEKBExists("EKB-MISSING");
                Assert.True(answers.TryTake(out exists, 20000));
                Assert.False(exists);
                // Written straight into the store under M1, bypassing the data model, so the
                // second check finds a stored EKB while the first found none.
                server.Store.Save("EKB", "M1", "EKB-HERE", new XElement(Ns + "EKB_piatto", new XElement(Ns + "codice", "EKB-HERE")));
                ekbDM.GetEKBExists("EKB-HERE");
                Assert.True(answers.TryTake(out exists, 20000));
                Assert.True(exists);
            }
            finally
            {
                global::ZALVETIX.Author.DataModel.EKB.EKBExistsReceived -= handler;
            }
        }
    }
}
