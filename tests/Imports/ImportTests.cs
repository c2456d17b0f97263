/*
 * Runs the importer executable as a child Mono process against an in-process Server on a free
 * loopback port, then inspects what the server stored. The constructor starts the server and
 * writes a settings file naming it, with mandante TEST, under a per-test temporary folder. Run
 * points the child's XDG_DATA_HOME and HOME at that folder, so this is the settings file the child
 * reads. The main fact imports table.xlsx into a new EKB, then a copy with a second OI code, then
 * one with two EKB codes. Dispose stops the server and removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using OfficeOpenXml;
using Xunit;
using ZalvetixServer;

namespace ZALVETIX.Tests.Imports
{
    /// <summary>The importer exe, run under Mono against the replacement server started here on a free port.</summary>
    public class ImportTests : IDisposable
    {
        static readonly XNamespace Ns = "http://new.webservice.namespace";
        /// <summary>
        /// Per-instance temporary root holding the server's docs, the child's settings and the
        /// extra workbooks.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "imports-" + Guid.NewGuid().ToString("N"));
        readonly Server server;

        public ImportTests()
        {
            // Port 0 lets the system pick a free port; the listener is stopped again so that
            // Server can bind the same port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new Server(port, Path.Combine(dir, "docs"));
            server.Start();
            Directory.CreateDirectory(Path.Combine(dir, "data", "ZALRANEX-PIM"));
            // The address carries the axis2-secure path, and TEST is the mandante later passed to
            // server.Store.PathOf.
            File.WriteAllText(Path.Combine(dir, "data", "ZALRANEX-PIM", "zalranex-pim.config"),
                "<settings><server><address>http://127.0.0.1:" + port + "/axis2-secure/</address></server>" +
                "<app name=\"author\"><add key=\"Mandante\" value=\"TEST\" /></app></settings>");
        }

        public void Dispose()
        {
            server.Dispose();
            // Cleanup failures are ignored so they don't replace the test's own result.
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        string Run(params string[] args)
        {
            // From its own build folder, as a user runs it (the tests' folder also holds the Author's registries).
            string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(global::ZALVETIX.Imports.Exports.Tabella.Import).Assembly.Location),
                "../../../../projects/ZALVETIX.Imports/bin/Debug/net48/ZALVETIX.Imports.exe"));
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = dir
            };
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(dir, "data");
            psi.EnvironmentVariables["HOME"] = dir;
            // MONO_IOMAP=all lets Mono match paths regardless of case and of the directory
            // separator used.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["TEMP"] = Path.GetTempPath();
            using (var p = Process.Start(psi))
            {
                // Stderr is drained asynchronously while stdout is read, so a full pipe on either
                // stream cannot stall the child.
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                // Waits two minutes at most; the returned text is stdout followed by stderr.
                Assert.True(p.WaitForExit(120000), "importer timed out");
                return output + err.Result;
            }
        }

        /// <summary>
        /// The table.xlsx beside this source file, found through the compile-time path.
        /// </summary>
        static string Table([CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "table.xlsx");
        }

        [Fact]
        public void ImportsTableIntoNewEkbAndASecondOiKeepsTheFirst()
        {
            string output = Run("-f", Table());
            // The first run finds no stored EKB, says so, and creates EKB1.
            Assert.True(output.Contains("EKB non esiste ancora."), output);
            string stored = server.Store.PathOf("EKB", "TEST", "EKB1");
            Assert.True(File.Exists(stored), output);
            XElement ekb = XElement.Load(stored);
            XElement gl = ekb.Element(Ns + "campo_GL").Element(Ns + "gruppo_logico");
            Assert.Equal("GL1", (string)gl.Attribute("id"));
            XElement oi = gl.Descendants(Ns + "riferimento_oi").Single();
            Assert.Equal("OI1", (string)oi.Element(Ns + "id"));
            XElement tab = oi.Descendants(Ns + "tabella").Single();
            Assert.Equal("TAB1", (string)tab.Attribute("id"));
            var rows = tab.Elements(Ns + "riga").ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal("intestazione", (string)rows[0].Attribute("extra_stile_riga"));
            var head = rows[0].Elements(Ns + "cella").Single();
            Assert.Equal("2", (string)head.Attribute("col_span"));
            Assert.Equal("Caratteristiche", head.Descendants(Ns + "UNI").Single().Value);
            Assert.Equal(new[] { "Peso", "12 kg" }, rows[1].Elements(Ns + "cella").Select(c => c.Descendants(Ns + "UNI").Single().Value));
            // The title block's text comes from the workbook along with the table.
            Assert.Equal("Dati tecnici", oi.Descendants(Ns + "blocco_testo").First(b => (string)b.Attribute("tipo") == "Titolo").Value);

            // A brace in the stored text, and a second code that does not exist yet.
            File.WriteAllText(stored, File.ReadAllText(stored).Replace("Dati tecnici", "Dati {tecnici}"));
            // second.xlsx changes B7, the OI code, to OI2; third.xlsx is saved from the same
            // package after B3 is also changed, so it carries every edit.
            string second = Path.Combine(dir, "second.xlsx");
            using (var p = new ExcelPackage(new FileInfo(Table())))
            {
                p.Workbook.Worksheets["INFO"].Cells["B7"].Value = "OI2";
                // A value beside no label is passed over.
                p.Workbook.Worksheets["INFO"].Cells["A16"].Value = null;
                p.Workbook.Worksheets["INFO"].Cells["B16"].Value = "nota";
                p.SaveAs(new FileInfo(second));
                p.Workbook.Worksheets["INFO"].Cells["B3"].Value = "EKB2|EKB3";
                p.SaveAs(new FileInfo(Path.Combine(dir, "third.xlsx")));
            }
            output = Run("-f", second);
            // The second run finds the EKB written by the first run, braces in its stored text
            // included, and appends OI2 after OI1.
            Assert.DoesNotContain("EKB non esiste ancora.", output);
            var ois = XElement.Load(stored).Descendants(Ns + "riferimento_oi").Select(o => (string)o.Element(Ns + "id"));
            Assert.Equal(new[] { "OI1", "OI2" }, ois);

            // With B3 holding EKB2|EKB3, the EKB stored under EKB3 carries that code in codice.
            Run("-f", Path.Combine(dir, "third.xlsx"));
            Assert.Equal("EKB3", (string)XElement.Load(server.Store.PathOf("EKB", "TEST", "EKB3")).Element(Ns + "codice"));
        }

        [Fact]
        public void MissingFilePrintsUsage()
        {
            // A path that does not exist and a missing path both print the usage line.
            Assert.Contains("Uso: -f percorso/nomeFile", Run("-f", Path.Combine(dir, "missing.xlsx")));
            Assert.Contains("Uso: -f percorso/nomeFile", Run("-f"));
        }
    }
}
