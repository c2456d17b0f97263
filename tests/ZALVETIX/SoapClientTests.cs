/*
 * A test stands up a local HttpListener as a fake SOAP endpoint and calls the dettaglioFormEKBS
 * operation of the client under test against it. A background task captures the request's
 * SOAPAction header, body root name and codice, then answers with a canned envelope echoing that
 * codice. The test thread reads the captured values only after waiting for that task, then checks
 * both the request and the deserialized reply.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;
using ZALVETIX.WS.EKB;

namespace ZALVETIX.Tests.ZALVETIX
{
    public class SoapClientTests
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://new.webservice.namespace";

        [Fact]
        public void DettaglioFormEKBSReachesTheServerAndReadsTheReply()
        {
            // Port 0 lets the OS choose a free port; the probe is stopped so HttpListener can bind
            // the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/axis2-secure/gestioneEKBS/";
            // Written by the server task and read here only after the Wait below.
            string action = null, root = null, codice = null;
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var server = Task.Run(() =>
                {
                    // Blocks until the client's single request arrives; only that one request is
                    // served.
                    var ctx = listener.GetContext();
                    action = ctx.Request.Headers["SOAPAction"];
                    XDocument req;
                    using (var reader = new StreamReader(ctx.Request.InputStream)) req = XDocument.Parse(reader.ReadToEnd());
                    // Assumes the Body's first node is the operation element.
                    var bodyRoot = (XElement)req.Root.Element(Soap + "Body").FirstNode;
                    codice = (string)bodyRoot.Element(Ns + "codice");
                    root = bodyRoot.Name.LocalName;
                    // Mono sends the body root without its namespace but reads the reply root only in it.
                    var reply = new XElement(Ns + "dettaglioFormEKBSOUT",
                        new XElement(Ns + "EKB_piatto", new XElement(Ns + "mandante", "M1"), new XElement(Ns + "codice", codice),
                            new XElement(Ns + "campo_GL", new XElement(Ns + "gruppo_logico", new XAttribute("id", "G1")))));
                    byte[] bytes = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope", new XElement(Soap + "Body", reply))).ToString());
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    // Closing completes the response, letting the blocked client call return.
                    ctx.Response.Close();
                });

                var client = new gestioneEKBSPortTypeClient(new BasicHttpBinding(), new EndpointAddress(url));
                var response = client.dettaglioFormEKBS(new dettaglioFormEKBSRequest(new dettaglioFormEKBSIN { mandante = "M1", codice = "E7" }));
                // A hung server fails the test after ten seconds instead of blocking it.
                Assert.True(server.Wait(10000));

                // SOAP 1.1 may send the action quoted, so quotes are trimmed first.
                Assert.Equal("urn:#dettaglioFormEKBS", action.Trim('"'));
                Assert.Equal("dettaglioFormEKBSIN", root);
                Assert.Equal("E7", codice);
                Assert.Equal("E7", response.dettaglioFormEKBSOUT.EKB_piatto.codice);
                // Proves the nested id attribute reached the first campo_GL entry.
                Assert.Equal("G1", response.dettaglioFormEKBSOUT.EKB_piatto.campo_GL[0].id);
            }
        }
    }
}
