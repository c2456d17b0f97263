// Part of the stand-in for the ZALVETIX back end: the gestioneEKBS operations on pallet (EKB) documents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZalvetixServer
{
    static class EkbOperations
    {
        const string NotFound = "Nessuno EKB trovato.";

        public static void Register(Server server)
        {
            server.Operations["dettaglioFormEKBS"] = req => Dettaglio(server.Store, req);
            server.Operations["aggiornaFormEKBS"] = req => Aggiorna(server.Store, req);
        }

        static IEnumerable<XElement> Dettaglio(DocumentStore store, XElement req)
        {
            XElement ekb = store.Load("EKB", Server.Value(req, "mandante"), Server.Value(req, "codice"));
            yield return ekb ?? new XElement(Server.Ns + "EKB_piatto", new XElement(Server.Ns + "codice", NotFound));
        }

        static IEnumerable<XElement> Aggiorna(DocumentStore store, XElement req)
        {
            XElement ekb = req.Elements().FirstOrDefault(e => e.Name.LocalName == "EKB_piatto");
            if (ekb == null) throw new ArgumentException("EKB_piatto missing");
            string codice = ekb.Elements().Where(e => e.Name.LocalName == "codice").Select(e => e.Value.Trim()).FirstOrDefault();
            string mandante = ekb.Elements().Where(e => e.Name.LocalName == "mandante").Select(e => e.Value.Trim()).FirstOrDefault() ?? "";
            if (string.IsNullOrEmpty(codice)) throw new ArgumentException("EKB_piatto/codice missing");
            store.Save("EKB", mandante, codice, new XElement(Server.Ns + "EKB_piatto", ekb.Attributes().Where(a => !a.IsNamespaceDeclaration), ekb.Nodes()));
            yield return new XElement(Server.Ns + "stringa", new XElement(Server.Ns + "val", "EKB " + codice + " salvato."));
        }
    }
}
