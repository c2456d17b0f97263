/*
 * Runs a TCP listener that accepts XML messages wrapped in an ekrpemsg element, acknowledges each
 * one, and turns commands addressed to author into mediator notifications; it also sends unit
 * update lists to a selector endpoint. Assigning a non-null Settings starts the listener on a
 * background worker, which reads each client until the closing tag arrives. The worker then posts
 * the text through an AsyncOperation captured at start, so ProcessMessage runs in that caller's
 * synchronization context and dispatches by command name to handlers that extract a parameter and
 * notify colleagues. Outgoing updates arrive through a mediator sink and are sent from their own
 * background worker.
 */
using System;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Windows;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MVVm.Core;
using ZALRANEX.Plugin;
using ZALRANEX.Logger;

namespace ZALVETIX.Author.ViewModel.Mediator
{
    public class ExternalCommunicator : MVVm.Core.MediatorEnabledViewModelBase<object>
    {
        /// <summary>
        /// Static, so a value assigned through any instance is shared by all instances.
        /// </summary>
        private static ZALRANEX.Plugin.ISettings _settings;
        [StructureMap.Attributes.SetterProperty]
        public ZALRANEX.Plugin.ISettings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                // The listener starts as soon as settings are injected, because the port lookup it
                // needs reads from them.
                if (_settings != null)
                {
                    StartListener();
                }
            }
        }

        private ZALRANEX.Logger.ILogWrapper _l;
        [StructureMap.Attributes.SetterProperty]
        public ZALRANEX.Logger.ILogWrapper l
        {
            get { return _l; }
            set { _l = value; }
        }
        /// <summary>
        /// Set by StartListener; posting through it runs callbacks in the synchronization context
        /// of the thread that called StartListener.
        /// </summary>
        protected AsyncOperation AsyncOp;
        private BackgroundWorker _bw_tcpServer;
        /// <summary>
        /// Created lazily on first access, with TcpServer attached when it is created.
        /// </summary>
        private BackgroundWorker TcpServer_Worker
        {
            get
            {
                if (_bw_tcpServer == null)
                {
                    _bw_tcpServer = new BackgroundWorker();
                    _bw_tcpServer.DoWork += new DoWorkEventHandler(TcpServer);
                }
                return _bw_tcpServer;
            }
        }

        private static readonly int AuthorDefaultTcpPort = 36512;
        private static readonly int SelectorDefaultTcpPort = 36521;

        private int _authorTcpPort = 0;
        public int AuthorTcpPort
        {
            get
            {
                // Zero means not yet resolved: the default is taken first and replaced only when
                // the AuthorTcpPort setting parses as an integer; a setting of 0 leaves the field
                // at 0, so the lookup repeats on every read.
                if (_authorTcpPort == 0)
                {
                    int tmp = 0;
                    _authorTcpPort = AuthorDefaultTcpPort;
                    if (Settings.Settings.ContainsKey("AuthorTcpPort"))
                        if (int.TryParse(Settings.Settings["AuthorTcpPort"].Value, out tmp))
                        {
                            _authorTcpPort = tmp;
                        }
                }
                return _authorTcpPort;
            }
        }

        private int _selectorTcpPort = 0;
        public int SelectorTcpPort
        {
            get
            {
                if (_selectorTcpPort == 0)
                {
                    int tmp = 0;
                    _selectorTcpPort = SelectorDefaultTcpPort;
                    if (Settings.Settings.ContainsKey("SelectorAddress"))
                    {
                        // SelectorAddress is split on colons; for "hostA:4000" the port becomes
                        // 4000, while a value without a colon or with a non-numeric second part
                        // keeps the default.
                        var tmps = Settings.Settings["SelectorAddress"].Value.Split(':');
                        if (tmps.Length > 1 && int.TryParse(tmps[1], out tmp))
                        {
                            _selectorTcpPort = tmp;
                        }
                    }
                }
                return _selectorTcpPort;
            }
        }

        private string _selectorAddress = "";
        public string SelectorTcpAddress
        {
            get
            {
                if (string.IsNullOrEmpty(_selectorAddress))
                {
                    if (Settings.Settings.ContainsKey("SelectorAddress"))
                    {
                        // Only the part before the first colon is used as the host; without the
                        // setting the host is localhost.
                        var tmps = Settings.Settings["SelectorAddress"].Value.Split(':');
                        _selectorAddress = tmps[0];
                    }
                    else
                    {
                        _selectorAddress = "localhost";
                    }
                }
                return _selectorAddress;
            }
        }

        private int _translatorTcpPort = 0;
        public int TranslatorTcpPort
        {
            get
            {
                // Unlike the other ports there is no default, so without a parsable port in
                // TranslatorAddress the result stays 0.
                if (_translatorTcpPort == 0)
                {
                    int tmp = 0;
                    if (Settings.Settings.ContainsKey("TranslatorAddress"))
                    {
                        var tmps = Settings.Settings["TranslatorAddress"].Value.Split(':');
                        if (tmps.Length > 1 && int.TryParse(tmps[1], out tmp))
                        {
                            _translatorTcpPort = tmp;
                        }
                    }
                }
                return _translatorTcpPort;
            }
        }

        private string _translatorAddress = "";
        public string TranslatorTcpAddress
        {
            get
            {
                // Returns an empty string when TranslatorAddress is not set, and the lookup is
                // then repeated on the next read.
                if (string.IsNullOrEmpty(_translatorAddress))
                {
                    if (Settings.Settings.ContainsKey("TranslatorAddress"))
                    {
                        var tmps = Settings.Settings["TranslatorAddress"].Value.Split(':');
                        _translatorAddress = tmps[0];
                    }

                }
                return _translatorAddress;
            }
        }




        public ExternalCommunicator()
        {
        }

        public void StartListener()
        {
            // Must run on the thread whose context should receive the ProcessMessage calls, and
            // before the worker starts posting.
            AsyncOp = AsyncOperationManager.CreateOperation(null);
            TcpServer_Worker.DoWork += new DoWorkEventHandler(TcpServer);
            TcpServer_Worker.RunWorkerAsync();
        }

        public void StopListener()
        {
        }

        /// <summary>
        /// Setvers Listens for incoming messages and sendinf events when receiving messages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TcpServer(object sender, DoWorkEventArgs e)
        {
            TcpListener server = null;
            try
            {
                // Listens on all local interfaces; clients are served one at a time, each fully
                // read and answered before the next is accepted.
                server = new TcpListener(IPAddress.Any, AuthorTcpPort);
                server.Start();
                Byte[] bytes = new Byte[256];
                String data = null;
                string content = "";
                while (true)
                {
                    TcpClient client = server.AcceptTcpClient();
                    try
                    {
                        data = null;
                        content = "";
                        NetworkStream stream = client.GetStream();
                        Decoder decoder = Encoding.UTF8.GetDecoder();
                        // Sized for the largest char count a full buffer can decode to, so
                        // GetChars cannot overflow it.
                        char[] chars = new char[Encoding.UTF8.GetMaxCharCount(bytes.Length)];
                        int i;
                        // Reading stops at the closing tag, ignoring trailing whitespace, or when
                        // the client closes the stream; the Decoder carries a partial multibyte
                        // UTF-8 sequence over to the next read, so a character split across two
                        // reads decodes correctly.
                        bool end = false;
                        // Loop to receive all the data sent by the client. 
                        while (!end &&(i = stream.Read(bytes, 0, bytes.Length)) != 0)
                        {
                            // Translate data bytes to a UTF-8 string. 
                            int n = decoder.GetChars(bytes, 0, i, chars, 0);
                            data = new String(chars, 0, n);
                            content += data;
                            if (content.TrimEnd(new char[]{' ', '\t', '\r', '\n'}).EndsWith("</ekrpemsg>"))
                                end = true;
                        }

                        // Send back a response.
                        Byte[] msg = Encoding.UTF8.GetBytes("<ekrpemsg></ekrpemsg>");
                        // The fixed empty ekrpemsg reply is sent before the content is processed,
                        // so it only acknowledges receipt.
                        stream.Write(msg, 0, msg.Length);
                        client.Close();
                        // Posted after the client is closed; processing happens asynchronously,
                        // and its failures are logged there rather than reported to the client.
                        AsyncOp.Post(new SendOrPostCallback(ProcessMessage), content);
                    }
                    catch (System.IO.IOException ex)
                    {
                        // A read or write failure drops only this client, and the accept loop
                        // continues.
                        l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                        client.Close();
                    }
                }
            }
            catch (SocketException ex)
            {
                // A socket failure, including one in AcceptTcpClient, leaves the loop and ends the
                // listener.
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
                return;
            }
            finally
            {
                server.Stop();
            }
        }

        private void ProcessMessage(Object msg)
        {
            try
            {
                string content = msg as string;
                if (string.IsNullOrEmpty(content))
                    return;
                var xmlDoc = new XmlDocument();
                // With no resolver, external resources referenced by the document are not fetched
                // while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(content);
                var receiver = xmlDoc.SelectSingleNode("/ekrpemsg/receiver");
                if (receiver == null)
                    return;
                // Messages for other receivers are ignored without logging, as are messages
                // lacking a receiver or command.
                if (receiver.InnerText.Trim() != "author")
                    return;
                // we know that this message is for author
                var command = xmlDoc.SelectSingleNode("/ekrpemsg/command") as XmlElement;
                if (command == null)
                    return;
                string commandName = "";
                if (command.Attributes["name"] != null)
                    commandName = command.Attributes["name"].Value;
                // Unknown or missing command names match no case and have no effect; the two
                // search cases differ only in the object type passed on.
                switch (commandName)
                {
                    case "load_pallet":
                        LoadPalletMessage(command);
                        break;
                    case "load_unit":
                        LoadUnitMessage(command);
                        break;
                    case "fulltext_search_unit":
                        FullTextSearch(command, "OI");
                        break;
                    case "fulltext_search_pallet":
                        FullTextSearch(command, "EKB");
                        break;
                }
            }
            catch (Exception ex)
            {
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }

        }

        private void LoadPalletMessage(XmlElement command)
        {
            string ekbCode = "";
            if (command == null)
                return;
            try
            {
                // Takes the first parameter at any depth whose trimmed name is code and that has a
                // value attribute; for example, a name of " code " with a value of " X1 " yields
                // X1.
                var xns = command.SelectNodes("descendant::parameter");
                foreach (XmlNode xn in xns)
                {
                    if (xn.Attributes["name"] != null && xn.Attributes["name"].Value.Trim() == "code" && xn.Attributes["value"] != null)
                    {
                        ekbCode = xn.Attributes["value"].Value.Trim();
                        break;
                    }
                }
                // An empty or absent code sends no notification.
                if (!string.IsNullOrEmpty(ekbCode))
                    Mediator.NotifyColleagues<object>("ZALVETIX.Author.Communication.LoadEkb", ekbCode);
            }
            catch (Exception e)
            {
                l.error(e, string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
            }
        }

        private void LoadUnitMessage(XmlElement command)
        {
            string ekbCode = "";
            if (command == null)
                return;
            try
            {
                // Same extraction as the pallet handler; only the notification message differs.
                var xns = command.SelectNodes("descendant::parameter");
                foreach (XmlNode xn in xns)
                {
                    if (xn.Attributes["name"] != null && xn.Attributes["name"].Value.Trim() == "code" && xn.Attributes["value"] != null)
                    {
                        ekbCode = xn.Attributes["value"].Value.Trim();
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(ekbCode))
                    Mediator.NotifyColleagues<object>("ZALVETIX.Author.Communication.LoadOI", ekbCode);
            }
            catch (Exception e)
            {
                l.error(e, string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
            }
        }


        private void FullTextSearch(XmlElement command, string objectType)
        {
            string searchString = "";
            if (command == null)
                return;
            try
            {
                var xns = command.SelectNodes("descendant::parameter");
                foreach (XmlNode xn in xns)
                {
                    // Here the search text comes from the element's inner text rather than from a
                    // value attribute, and no value attribute is required.
                    if (xn.Attributes["name"] != null && xn.Attributes["name"].Value.Trim() == "search_string")
                    {
                        searchString = xn.InnerText.Trim();
                        break;
                    }
                }
                // Receivers get a two-element array holding the search text and then the object
                // type, for example {"pump", "OI"}.
                if (!string.IsNullOrEmpty(searchString))
                    Mediator.NotifyColleagues<object>(
                        "ZALVETIX.Author.Communication.FullTextSearch", new Object[] {searchString, objectType});
            }
            catch (Exception e)
            {
                l.error(e, string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
            }
        }

        [MediatorMessageSink("ZALVETIX.Author.Communication.Selector.UpdateOIs")]
        public void UpdateOIsInSelector(Object o)
        {
            // Expects an object array of unit codes; any other argument is ignored.
            var listArguments = o as Object[];
            if (listArguments == null)
                return;
            try
            {
                // A new worker per request keeps the network round trip off the thread that
                // delivered the mediator message.
                var argWorker = new BackgroundWorker();
                argWorker.DoWork += SendUpdateUnitsMsgToSelector;
                argWorker.RunWorkerAsync(listArguments);
            }
            catch (Exception e)
            {
                l.error(e, string.Format("{0}: {1}\t{2}", e.Source, e.TargetSite, e.Message));
            }

        }

        private void SendUpdateUnitsMsgToSelector(object sender, DoWorkEventArgs e)
        {
            TcpClient client = null;
            try
            {
                if (!(e.Argument is Object[]))
                    return;
                var arg = e.Argument as Object[];
                if (arg.Length == 0)
                    return;
                // Host and port come from SelectorAddress; connection failures land in the catch
                // below and are logged.
                client = new TcpClient(SelectorTcpAddress, SelectorTcpPort);
                // Reads wait up to 10 seconds and writes up to 5, so an unresponsive selector
                // raises an error instead of blocking the worker indefinitely.
                client.ReceiveTimeout = 10000;
                client.SendTimeout = 5000;
                NetworkStream stream = client.GetStream();

                // For arguments {"A1", "B&2"} the list becomes
                // <code>A1</code><code>B&amp;2</code>; null, empty or non-string entries are
                // skipped.
                string command = "<ekrpemsg><sender>author</sender>";
                command += "<receiver>selector</receiver>";
                command += "<command name=\"update_units\">";
                command += "<XmlParameter name=\"unitList\"><list>";
                foreach (var o in arg)
                {
                    var oi = o as string;
                    if (!string.IsNullOrEmpty(oi))
                        command += "<code>" + System.Security.SecurityElement.Escape(oi) + "</code>";
                }
                command += "</list></XmlParameter>";
                command += "</command></ekrpemsg>";

                Byte[] msg = Encoding.UTF8.GetBytes(command);
                stream.Write(msg, 0, msg.Length);

                string res = "";
                string content = null;
                Byte[] bytes = new Byte[256];
                int i;
                // The reply is read until it ends exactly with the closing tag or the connection
                // closes; its content is not inspected.
                bool end = false;
                // Loop to receive all the data sent by the client 
                while (!end && (i = stream.Read(bytes, 0, bytes.Length)) != 0)
                {
                    // Translate data bytes to a UTF-8 string. 
                    content = Encoding.UTF8.GetString(bytes, 0, i);
                    res += content;
                    if (res.EndsWith("</ekrpemsg>"))
                        end = true;
                }
            }
            catch (Exception ex)
            {
                l.error(ex, string.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
            }
            finally
            {
                // Closed on every path, including failures after the client was created.
                if (client != null)
                    client.Close();
            }
        }


    }



}
