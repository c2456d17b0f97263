// Part of the stand-in for the ZALVETIX back end: the gestionePresets operations on presets, stored per mandante and name
// (tipo_presets/@mandante, tipo_presets/@codice), each listing its supertemplates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZalvetixServer
{
    static class PresetsOperations
    {
        const string Kind = "PRESET";

        public static void Register(Server server)
        {
            server.Operations["ricercaPresets"] = req => Out(req, Ricerca(server.Store, req));
            server.Operations["dettaglioPresets"] = req => Out(req, new[] { Load(server.Store, req) });
            server.Operations["aggiornaPresets"] = req => Out(req, Aggiorna(server.Store, req));
            server.Operations["cancellaPresets"] = req => Out(req, Cancella(server.Store, req));
        }

        /// <summary>
        /// The reply root in the request root's namespace: the presets client (its messages carry no XmlRoot) sends the
        /// root without namespace under Mono and reads the reply root only in that same form.
        /// </summary>
        static IEnumerable<XElement> Out(XElement req, IEnumerable<XElement> items)
        {
            string name = req.Name.LocalName;
            return new[] { new XElement(req.Name.Namespace + (name.Substring(0, name.Length - 2) + "OUT"), items) };
        }

        static List<string> Supertemplates(XElement preset)
        {
            return preset.Descendants().Where(e => e.Name.LocalName == "supertemplate").Select(e => e.Value.Trim()).ToList();
        }

        /// <summary>The presets of the mandante listing the supertemplate (when given) whose name contains the asked one.</summary>
        static IEnumerable<XElement> Ricerca(DocumentStore store, XElement req)
        {
            string mandante = Server.Value(req, "mandante"), supertemplate = Server.Value(req, "supertemplate"), nome = Server.Value(req, "nome");
            string dir = Path.GetDirectoryName(store.PathOf(Kind, mandante, "x"));
            var presets = new XElement(Server.Ns + "presets");
            foreach (string file in (Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0]).OrderBy(f => f, StringComparer.Ordinal))
            {
                string codice = Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(file));
                List<string> supertemplates = Supertemplates(XElement.Load(file));
                if ((supertemplate != "" && !supertemplates.Contains(supertemplate)) || codice.IndexOf(nome, StringComparison.OrdinalIgnoreCase) < 0) continue;
                presets.Add(new XElement(Server.Ns + "preset", new XElement(Server.Ns + "campi",
                    new XElement(Server.Ns + "mandante", mandante),
                    new XElement(Server.Ns + "supertemplate", supertemplate != "" ? supertemplate : supertemplates.FirstOrDefault()),
                    new XElement(Server.Ns + "nome", codice))));
            }
            return new[] { presets };
        }

        static XElement Load(DocumentStore store, XElement req)
        {
            string supertemplate = Server.Value(req, "supertemplate"), nome = Server.Value(req, "nome");
            XElement preset = store.Load(Kind, Server.Value(req, "mandante"), nome);
            if (preset == null || (supertemplate != "" && !Supertemplates(preset).Contains(supertemplate)))
                throw new ArgumentException("Preset " + nome + " non trovato.");
            return preset;
        }

        static IEnumerable<XElement> Aggiorna(DocumentStore store, XElement req)
        {
            XElement preset = req.Elements().FirstOrDefault(e => e.Name.LocalName == "preset");
            XElement tipo = preset == null ? null : preset.Elements().FirstOrDefault(e => e.Name.LocalName == "tipo_presets");
            string codice = tipo == null ? null : (string)tipo.Attribute("codice");
            if (string.IsNullOrEmpty(codice)) throw new ArgumentException("preset/tipo_presets/@codice missing");
            store.Save(Kind, (string)tipo.Attribute("mandante") ?? "", codice,
                new XElement(Server.Ns + "preset", preset.Attributes().Where(a => !a.IsNamespaceDeclaration), preset.Nodes()));
            return new[] { new XElement(Server.Ns + "stringa", new XElement(Server.Ns + "val", "Preset " + codice + " salvato.")) };
        }

        static IEnumerable<XElement> Cancella(DocumentStore store, XElement req)
        {
            Load(store, req);
            string nome = Server.Value(req, "nome");
            File.Delete(store.PathOf(Kind, Server.Value(req, "mandante"), nome));
            return new[] { new XElement(Server.Ns + "stringa", new XElement(Server.Ns + "val", "Preset " + nome + " cancellato.")) };
        }
    }
}
