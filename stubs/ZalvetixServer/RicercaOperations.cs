// Part of the stand-in for the ZALVETIX back end: the full-text "ricerca" operation over the stored EKB and OI documents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ZalvetixServer
{
    static class RicercaOperations
    {
        public static void Register(Server server)
        {
            server.Operations["ricerca"] = req => Ricerca(server.Store, req);
        }

        /// <summary>
        /// Hits are the documents of the section ("ekb" or "ois") that contain every search text (case-insensitive);
        /// each names the first element holding the first text (parametro) and that element's text (contesto).
        /// start/end give the requested window (offset to offset + limit - 1), count all hits.
        /// </summary>
        static IEnumerable<XElement> Ricerca(DocumentStore store, XElement req)
        {
            bool ois = Server.Value(req, "sezione") == "ois";
            string mandante = Server.Value(req, "mandante");
            var texts = req.Descendants().Where(e => e.Name.LocalName == "testoRicerca")
                .Select(e => Regex.Replace(e.Value.Trim(), @"\\(.)", "$1")).Where(t => t != "").ToList();
            int offset = int.Parse(Server.Value(req, "offset")), limit = int.Parse(Server.Value(req, "limit"));
            string dir = Path.GetDirectoryName(store.PathOf(ois ? "OI" : "EKB", mandante, "x"));
            var hits = new List<XElement>();
            foreach (string file in (Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0]).OrderBy(f => f, StringComparer.Ordinal))
            {
                XElement doc = XElement.Load(file);
                if (texts.Count == 0 || !texts.All(t => doc.Value.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0)) continue;
                XElement where = doc.DescendantsAndSelf().Where(e => !e.HasElements)
                    .FirstOrDefault(e => e.Value.IndexOf(texts[0], StringComparison.OrdinalIgnoreCase) >= 0) ?? doc;
                string codice = Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(file));
                if (ois && !codice.Contains("-|_|-"))
                    codice += "-|_|-" + (doc.Descendants().Where(e => e.Name.LocalName == "versione").Select(e => e.Value.Trim()).FirstOrDefault() ?? "1");
                hits.Add(new XElement(Server.Ns + "ricercaResult", new XElement(Server.Ns + "codice", codice),
                    new XElement(Server.Ns + "mandante", mandante), new XElement(Server.Ns + "parametro", where.Name.LocalName),
                    new XElement(Server.Ns + "contesto", where.Value.Trim())));
            }
            yield return new XElement(Server.Ns + "ricercaResponse", new XAttribute("count", hits.Count),
                new XAttribute("start", offset), new XAttribute("end", offset + limit - 1),
                new XElement(Server.Ns + "ricercaResults", hits.Skip(offset).Take(limit)));
        }
    }
}
