/*
 * Checks that a table in unit XML survives a round trip through an xlsx package. The tabella node
 * is deserialized and exported with TabellaToExcel.OIToExcel, then imported back into the same
 * XmlDocument with ExcelToTabella.ImportOISTabella, and its rows, row styles and spans are
 * compared. A second fact opens the shared table.xlsx in memory and reads its codes through both
 * SpreadsheetControl and ExcelToTabella. It then imports that same package, so reading the codes
 * must leave the package usable. The constructor runs SettingsTests' static setup and registers
 * RestApiRegistry first, and the shared collection keeps these facts from running alongside
 * SettingsTests.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;
using OfficeOpenXml;
using Xunit;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Imports.Exports.Tabella;
using ZALVETIX.Services.Client;

namespace ZALVETIX.Tests.Author
{
    /// <summary>A unit's table exported to xlsx and imported back into the unit, as the Author's table commands do.</summary>
    [Collection("SettaggiReader")]
    public class TableExcelTests
    {
        /// <summary>
        /// Namespace URI of every element built here; the ns prefix is bound to it both in the
        /// literal markup and in the XmlNamespaceManager used for XPath.
        /// </summary>
        const string Ns = "http://new.webservice.namespace";

        /// <summary>
        /// Builds one cella with its text at the end of the nested
        /// flusso/componente/blocco_testo/paragrafo/elemento/testo/UNI chain. spans is pasted into
        /// the start tag as raw attributes, e.g. "col_span='2'", and text goes in as written, so it
        /// must already be valid XML content.
        /// </summary>
        static string Cell(string text, string spans = "")
        {
            return "<ns:cella " + spans + "><ns:flusso><ns:componente><ns:blocco_testo tipo='None'><ns:paragrafo tipo='None'><ns:elemento tipo='None'><ns:testo><ns:UNI>"
                + text + "</ns:UNI></ns:testo></ns:elemento></ns:paragrafo></ns:blocco_testo></ns:componente></ns:flusso></ns:cella>";
        }

        public TableExcelTests()
        {
            // Runs SettingsTests' static constructor, which points XDG_DATA_HOME and LOCALAPPDATA
            // at a temporary settings file, before anything here can first reach SettaggiReader.
            RuntimeHelpers.RunClassConstructor(typeof(global::ZALVETIX.Tests.ZALVETIX.SettingsTests).TypeHandle);
            EntryPoint.Instance.Container.Configure(x => x.AddRegistry<RestApiRegistry>());
        }

        /// <summary>
        /// The compile-time path of this source file, used to find the test workbook in the sibling
        /// Imports folder.
        /// </summary>
        static string Here([CallerFilePath] string here = "") { return here; }

        [Fact]
        public void ExportedTableComesBackWithTheSameRowsAndSpans()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<ns:riferimento_oi xmlns:ns='" + Ns + "'><ns:id>OI1</ns:id><ns:tipo>TABELLA</ns:tipo><ns:natura_OI><ns:flusso><ns:componente>"
                + "<ns:tabella id='T1' tipo='STANDARD'>"
                + "<ns:riga extra_stile_riga='intestazione'>" + Cell("Caratteristiche", "col_span='2'") + "</ns:riga>"
                + "<ns:riga extra_stile_riga='None'>" + Cell("Peso", "row_span='2'") + Cell("12 kg") + "</ns:riga>"
                + "<ns:riga extra_stile_riga='None'>" + Cell("13 kg") + "</ns:riga>"
                + "</ns:tabella></ns:componente></ns:flusso></ns:natura_OI></ns:riferimento_oi>");
            var nm = new XmlNamespaceManager(doc.NameTable);
            nm.AddNamespace("ns", Ns);
            var tab = (global::ZALVETIX.Schema.OI.tabella)ZALRANEX.Utils.Deserialize(doc.SelectSingleNode("//ns:tabella", nm).OuterXml, typeof(global::ZALVETIX.Schema.OI.tabella), Ns);

            var package = TabellaToExcel.OIToExcel(tab, doc);
            // Removing the third row after the export shows that the import rebuilds the rows from
            // the package rather than keeping those already in doc.
            doc.SelectSingleNode("//ns:riga[3]", nm).ParentNode.RemoveChild(doc.SelectSingleNode("//ns:riga[3]", nm));
            doc = ExcelToTabella.ImportOISTabella(package, doc, false);

            var rows = XElement.Parse(doc.OuterXml).Descendants(XName.Get("tabella", Ns)).Single(t => (string)t.Attribute("id") == "T1").Elements(XName.Get("riga", Ns)).ToList();
            Assert.Equal(new[] { "intestazione", "None", "None" }, rows.Select(r => (string)r.Attribute("extra_stile_riga")));
            // Each cell reads as text|col_span|row_span; both spans are written on every cell, so
            // a cell exported without a span comes back with "1".
            Assert.Equal(new[] { "Caratteristiche|2|1", "Peso|1|2", "12 kg|1|1", "13 kg|1|1" }, rows.SelectMany(r => r.Elements(XName.Get("cella", Ns)))
                .Select(c => c.Descendants(XName.Get("UNI", Ns)).Single().Value + "|" + (string)c.Attribute("col_span") + "|" + (string)c.Attribute("row_span")));
        }

        /// <summary>"To pallet" (EKB.GetExcelPackage): the table's codes are read, then the same package is imported;
        /// "To unit" reads them in the spreadsheet panel. A value beside no label is passed over.</summary>
        [Fact]
        public void CodesReadBeforeTheImportLeaveThePackageOpen()
        {
            // Loading through a MemoryStream keeps the edits below in memory; the workbook on disk
            // is not changed.
            var package = new ExcelPackage(new MemoryStream(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Here()), "..", "Imports", "table.xlsx"))));
            package.Workbook.Worksheets["INFO"].Cells["A16"].Value = null;
            package.Workbook.Worksheets["INFO"].Cells["B16"].Value = "nota";
            // Both code readers must pass over the value in B16, which has no label in A16; the
            // panel's reader runs first on the same package.
            Assert.Equal("OI1", new global::ZALVETIX.Author.ViewModel.SpreadsheetControl().GetGLAndOIFromTabella(package)["COD. OI:"]);
            var codes = ExcelToTabella.GetGLAndOIFromTabella(package);
            Assert.Equal("OI1", codes["COD. OI:"]);
            var doc = new XmlDocument();
            // The table id comes from the codes just read, so the import finds this tabella and
            // replaces its single "old" row.
            doc.LoadXml("<ns:riferimento_oi xmlns:ns='" + Ns + "'><ns:id>OI1</ns:id><ns:tipo>TABELLA</ns:tipo><ns:natura_OI><ns:flusso><ns:componente>"
                + "<ns:tabella id='" + codes["COD. TABELLA:"] + "' tipo='STANDARD'><ns:riga extra_stile_riga='None'>" + Cell("old") + "</ns:riga></ns:tabella>"
                + "</ns:componente></ns:flusso></ns:natura_OI></ns:riferimento_oi>");

            doc = ExcelToTabella.ImportOISTabella(package, doc, true);

            // Only the workbook's cell texts remain, in row order.
            Assert.Equal(new[] { "Caratteristiche", "Peso", "12 kg" }, XElement.Parse(doc.OuterXml).Descendants(XName.Get("tabella", Ns)).Single()
                .Descendants(XName.Get("UNI", Ns)).Select(u => u.Value));
        }
    }
}
