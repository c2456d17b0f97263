/*
 * Checks the editor's string resources and the drop handling built on them. Each resource template
 * is filled with ten placeholder arguments and parsed, and every public string property of
 * Resources must have an entry in the resource set. The drop facts build a pallet from the ekb
 * template and call Handler's non-public CopyTo and getGenericElementNode through reflection. They
 * then deserialize or validate the result. Validate combines the xsd files beside the assembly
 * with those Manager.CreateEkbsSchema writes into a temporary folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Xunit;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using ZALVETIX.Author.ViewModel.DragDrop;
using ZALVETIX.Schema.EKB;

namespace ZALVETIX.Tests.Author
{
    /// <summary>The node templates of the editor (Plugin/Artifacts/XML/Resources) and the schemas validation loads.</summary>
    public class TemplatesTests
    {
        private const string Ns = "http://new.webservice.namespace";
        /// <summary>
        /// Ten strings, a0 to a9, fill placeholders {0} to {9} of each template through
        /// string.Format; a template using a higher index would throw FormatException.
        /// </summary>
        private static readonly object[] Args = Enumerable.Range(0, 10).Select(i => (object)("a" + i)).ToArray();

        [Fact]
        public void EveryTemplateParsesInTheSchemaNamespace()
        {
            // Invariant culture, creating the set if it is not loaded yet and falling back to
            // parent cultures.
            var set = Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            var names = new List<string>();
            foreach (DictionaryEntry e in set)
            {
                string name = (string)e.Key;
                names.Add(name);
                // LangCodes is recorded as present but is not parsed as XML.
                if (name == "LangCodes")
                    continue;
                var doc = new XmlDocument();
                // The zalvetix_xsd schema is loaded as stored, without formatting; every other
                // template has its placeholders filled first.
                doc.LoadXml(name == "zalvetix_xsd" ? (string)e.Value : string.Format((string)e.Value, Args));
                // The resource name is the failure message, so a failing template is named in the
                // output.
                Assert.True(name == "zalvetix_xsd" ? doc.DocumentElement.GetAttribute("targetNamespace") == Ns : doc.DocumentElement.NamespaceURI == Ns, name);
            }
            // Only public static string properties, which leaves out ResourceManager and Culture;
            // each one must match a key in the set.
            var named = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)).Select(p => p.Name);
            Assert.Empty(named.Except(names));
        }

        [Fact]
        public void ParagraphDroppedAfterParagraphGivesAValidPallet()
        {
            XmlNamespaceManager nsm;
            var doc = NewPallet(out nsm);
            var target = doc.SelectSingleNode("//ns:paragrafo", nsm);
            var dropped = ZALRANEX.Utils.NodeFromString(Resources.paragrafo);
            // CopyTo reports through its bool result whether it placed the node; here a paragraph
            // is dropped onto the pallet's first paragrafo.
            Assert.True((bool)CopyTo.Invoke(null, new object[] { dropped, target }));

            var ekb = (EKB_piatto)new XmlSerializer(typeof(EKB_piatto)).Deserialize(new XmlNodeReader(doc));
            var unit = ekb.campo_GL[0].versione[0].contenuto[0].riferimento_oi;
            // Two paragraphs in one text block means the drop added a sibling rather than nesting
            // the node inside the target.
            Assert.Equal(2, unit.natura_OI.flusso.componente[0].blocco_testo.paragrafo.Count);
            // M1 is the first value NewPallet formats into the ekb template.
            Assert.Equal("M1", ekb.mandante);

            Assert.Empty(Validate(doc));
            // the same schemas reject a paragraph outside its text block
            doc.SelectSingleNode("//ns:componente", nsm).AppendChild(doc.ImportNode(dropped, true));
            // Appending a paragrafo straight under componente must produce at least one validation
            // message.
            Assert.NotEmpty(Validate(doc));
        }

        /// <summary>Plain text dropped on an element (Handler.Drop): wrapped in the element template and copied in as it is.</summary>
        [Fact]
        public void PlainTextDroppedOnAnElementKeepsItsSigns()
        {
            XmlNamespaceManager nsm;
            var doc = NewPallet(out nsm);
            var target = doc.SelectSingleNode("//ns:elemento", nsm);
            var wrap = typeof(Handler).GetMethod("getGenericElementNode", BindingFlags.NonPublic | BindingFlags.Static);

            // The text is wrapped in the element template, and the result is dropped on the
            // pallet's elemento.
            Assert.True((bool)CopyTo.Invoke(null, new[] { wrap.Invoke(null, new object[] { "R&D <10 kg>" }), target }));

            // The copy lands right after the target, and its text equals the input, so &, < and >
            // stay characters and are not read as markup.
            Assert.Equal("R&D <10 kg>", target.NextSibling.SelectSingleNode("ns:testo/ns:UNI", nsm).InnerText);
        }

        private static readonly MethodInfo CopyTo = typeof(Handler).GetMethod("CopyTo", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>A new pallet from the editor's template, and its namespace manager.</summary>
        private static XmlDocument NewPallet(out XmlNamespaceManager nsm)
        {
            var doc = new XmlDocument();
            // Nine values fill the ekb template, including two fresh Guids on every call.
            doc.LoadXml(string.Format(Resources.ekb, "M1", "2024-05-01T10:00:00", Guid.NewGuid(), Guid.NewGuid(), "GL", "OI", "PALLET", "None", "None"));
            nsm = new XmlNamespaceManager(doc.NameTable);
            nsm.AddNamespace("ns", Ns);
            return doc;
        }

        /// <summary>Validates as the editor does: the schemas beside the program, then the one Manager writes.</summary>
        private static List<string> Validate(XmlDocument doc)
        {
            var set = new XmlSchemaSet();
            // Each call writes to its own folder, which is deleted once its schemas have been read
            // into the set.
            string dir = Path.Combine(Path.GetTempPath(), "views-schema-" + Guid.NewGuid());
            Manager.CreateEkbsSchema(dir);
            var files = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "schema"), "*.xsd")
                .Concat(Directory.GetFiles(dir, "*.xsd"));
            // Every schema file is added under the one target namespace Ns.
            foreach (string file in files)
                using (var reader = XmlReader.Create(file))
                    set.Add(Ns, reader);
            Directory.Delete(dir, true);
            var errors = new List<string>();
            doc.Schemas = set;
            // With a handler given, problems are collected rather than thrown; warnings and errors
            // both land in the list, and an empty list means the document passed.
            doc.Validate((s, e) => errors.Add(e.Message));
            return errors;
        }
    }
}
