using System.Collections.Generic;
using System.IO;

namespace ZALVETIX.Author.Plugin.Artifacts.XML
{
    /// <summary>
    /// The in-app clipboards: copies of nodes as XML, newest first, one list per kind of node.
    /// </summary>
    public static class Manager
    {
        public static readonly LinkedList<string> GLClipboard = new LinkedList<string>();
        public static readonly LinkedList<string> OIClipboard = new LinkedList<string>();
        public static readonly LinkedList<string> BloccoTestoClipboard = new LinkedList<string>();
        public static readonly LinkedList<string> ParagrafoClipboard = new LinkedList<string>();
        public static readonly LinkedList<string> BoxAncoratoClipboard = new LinkedList<string>();

        /// <summary>
        /// The clipboards by element local name; the named ones above are shared.
        /// </summary>
        public static readonly Dictionary<string, LinkedList<string>> Clipboards = new Dictionary<string, LinkedList<string>>
        {
            { "gruppo_logico", GLClipboard },
            { "riferimento_oi", OIClipboard },
            { "blocco_testo", BloccoTestoClipboard },
            { "paragrafo", ParagrafoClipboard },
            { "box_ancorato", BoxAncoratoClipboard },
            { "item", new LinkedList<string>() },
            { "value", new LinkedList<string>() }
        };

        /// <summary>
        /// Writes the bundled schema (Resources.zalvetix_xsd) into dir as zalvetix.xsd.
        /// </summary>
        public static void CreateEkbsSchema(string dir)
        {
            string xsd = Resources.zalvetix_xsd;
            if (string.IsNullOrEmpty(xsd))
                return;
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "zalvetix.xsd"), xsd);
        }
    }
}
