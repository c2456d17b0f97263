// Stands in for the ZALVETIX back end (the axis2 SOAP services under /axis2-secure/): a small HTTP server on
// 127.0.0.1 that answers, as SOAP 1.1, the operations registered in Operations, keeping documents in a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ZalvetixServer
{
    public class Server : IDisposable
    {
        public static readonly XNamespace Ns = "http://new.webservice.namespace";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>SOAP operations by name: the request's body root (the "IN" element, with or without its namespace) in,
        /// the children of the "OUT" element out (or that whole root); the reply's body root is otherwise in Ns.</summary>
        public readonly Dictionary<string, Func<XElement, IEnumerable<XElement>>> Operations = new Dictionary<string, Func<XElement, IEnumerable<XElement>>>();
        public readonly DocumentStore Store;
        readonly HttpListener listener = new HttpListener();

        public Server(int port, string folder)
        {
            Store = new DocumentStore(folder);
            EkbOperations.Register(this);
            RicercaOperations.Register(this);
            PresetsOperations.Register(this);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                try { Handle(ctx); }
                catch (Exception ex) { Console.Error.WriteLine(ex); }
                finally { ctx.Response.Close(); }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string body;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string action = (ctx.Request.Headers["SOAPAction"] ?? "").Trim('"');
            Console.WriteLine("{0} {1} {2}", ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, action);
            XElement root = null;
            try { root = XDocument.Parse(body).Root.Element(Soap + "Body").Elements().First(); } catch (Exception) { }
            if (root == null) { Reply(ctx, 400, Fault("Client", "Not a SOAP 1.1 envelope")); return; }
            // The operation comes from the SOAPAction ("urn:#op"), else from the body root ("opIN").
            string op = action.Substring(Math.Max(action.LastIndexOf('#'), action.LastIndexOf(':')) + 1);
            if (op == "" && root.Name.LocalName.EndsWith("IN")) op = root.Name.LocalName.Substring(0, root.Name.LocalName.Length - 2);
            Func<XElement, IEnumerable<XElement>> handler;
            if (!Operations.TryGetValue(op, out handler)) { Reply(ctx, 500, Fault("Client", "Unknown operation " + op)); return; }
            XElement result;
            try { var items = handler(root).ToList(); result = items.Count == 1 && (items[0].Name == Ns + (op + "Response") || items[0].Name.LocalName == op + "OUT") ? items[0] : new XElement(Ns + (op + "OUT"), items); }
            catch (Exception ex) { Reply(ctx, 500, Fault("Server", ex.Message)); return; }
            Reply(ctx, 200, result);
        }

        static XElement Fault(string code, string text)
        {
            return new XElement(Soap + "Fault", new XElement("faultcode", "soapenv:" + code), new XElement("faultstring", text));
        }

        static void Reply(HttpListenerContext ctx, int status, XElement content)
        {
            var env = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap.NamespaceName),
                new XElement(Soap + "Body", content));
            byte[] bytes = Encoding.UTF8.GetBytes(env.ToString(SaveOptions.DisableFormatting));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Text of the first descendant with this local name, whatever its namespace.</summary>
        public static string Value(XElement e, string name)
        {
            var d = e.Descendants().FirstOrDefault(x => x.Name.LocalName == name);
            return d == null ? "" : d.Value.Trim();
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2) { Console.WriteLine("Usage: ZalvetixServer.exe <port> <folder>"); return; }
            using (var server = new Server(int.Parse(args[0]), args[1]))
            {
                server.Start();
                Console.WriteLine("Listening on http://127.0.0.1:{0}/, documents in {1}", args[0], Path.GetFullPath(args[1]));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }

    /// <summary>Documents as files: folder/kind/mandante/code.xml.</summary>
    public class DocumentStore
    {
        readonly string folder;

        public DocumentStore(string folder)
        {
            this.folder = folder;
        }

        public string PathOf(string kind, string mandante, string code)
        {
            return Path.Combine(folder, kind, Uri.EscapeDataString(mandante), Uri.EscapeDataString(code) + ".xml");
        }

        public XElement Load(string kind, string mandante, string code)
        {
            string p = PathOf(kind, mandante, code);
            return File.Exists(p) ? XElement.Load(p) : null;
        }

        public void Save(string kind, string mandante, string code, XElement doc)
        {
            string p = PathOf(kind, mandante, code);
            Directory.CreateDirectory(Path.GetDirectoryName(p));
            doc.Save(p);
        }
    }
}
