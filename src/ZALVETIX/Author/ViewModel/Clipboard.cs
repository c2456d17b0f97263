using System;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Xml;
using MVVm.Core;

namespace ZALVETIX.Author.ViewModel
{
    /// <summary>
    /// The clipboard panel: the text on the system clipboard (read every second while the panel
    /// may poll) and a scratch pad where a unit's text is sketched with markers, e.g.
    /// "__PARA__::Titolo:" then "__ELEM__::Nota: text". ExportCurrent turns the sketch into
    /// paragraphs for the open document.
    /// </summary>
    public class Clipboard : Plugin.ViewModel.AuthorViewModelBase
    {
        public const string ClipboardDelimitOI = "__OI__::";
        public const string ClipboardDelimitPara = "__PARA__::";
        public const string ClipboardDelimitElem = "__ELEM__::";

        private const string NS = "http://new.webservice.namespace";
        // A marker, its optional "::type:" and the text up to the next marker.
        private static readonly Regex Marker = new Regex(@"__(OI|PARA|ELEM)__(?:::([^:\r\n]*):?)?(.*?)(?=__(?:OI|PARA|ELEM)__|$)", RegexOptions.Singleline);

        private string _clipboardText = "";
        private string _clipboardOISketch = "";
        private DispatcherTimer _timer;

        public string ClipboardText
        {
            get { return _clipboardText; }
            set
            {
                if (_clipboardText != value)
                {
                    _clipboardText = value;
                    OnPropertyChanged("ClipboardText");
                }
            }
        }

        public string ClipboardOISketch
        {
            get { return _clipboardOISketch; }
            set
            {
                if (_clipboardOISketch != value)
                {
                    _clipboardOISketch = value;
                    OnPropertyChanged("ClipboardOISketch");
                }
            }
        }

        public bool CanPollClipboard { get; set; }

        public bool WasInitialized { get; private set; }

        /// <summary>
        /// Starts polling the system clipboard on the calling (UI) thread.
        /// </summary>
        public void Init()
        {
            WasInitialized = true;
            _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _timer.Tick += (s, e) =>
            {
                try
                {
                    if (CanPollClipboard && System.Windows.Clipboard.ContainsText())
                        ClipboardText = System.Windows.Clipboard.GetText();
                }
                catch (Exception ex)
                {
                    // Another program may hold the clipboard open; the next tick tries again.
                    Console.WriteLine(ex.Message);
                }
            };
            _timer.Start();
        }

        /// <summary>
        /// Sends the sketch's paragraphs, as ns:paragrafo elements under an ns:contenuto, to the
        /// document that asked (SharedEkbsOis imports them after its current paragraph). An ELEM
        /// before any PARA opens a paragraph of type "None"; OI markers only end a paragraph.
        /// </summary>
        [MediatorMessageSink("ZALVETIX.Author.ViewModel.Clipboard.ExportCurrent")]
        public void ExportCurrent(object dummy)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ns", "contenuto", NS);
            doc.AppendChild(root);
            XmlElement paragrafo = null;
            foreach (Match m in Marker.Matches(ClipboardOISketch ?? ""))
            {
                string type = m.Groups[2].Success && m.Groups[2].Value.Trim().Length > 0 ? m.Groups[2].Value.Trim() : "None";
                string text = m.Groups[3].Value.Trim();
                if (m.Groups[1].Value == "OI")
                {
                    paragrafo = null;
                    continue;
                }
                if (m.Groups[1].Value == "PARA" || paragrafo == null)
                {
                    paragrafo = doc.CreateElement("ns", "paragrafo", NS);
                    paragrafo.SetAttribute("tipo", m.Groups[1].Value == "PARA" ? type : "None");
                    root.AppendChild(paragrafo);
                    if (m.Groups[1].Value == "PARA" && text.Length == 0)
                        continue;
                }
                XmlElement elemento = doc.CreateElement("ns", "elemento", NS);
                elemento.SetAttribute("metadato", "true");
                elemento.SetAttribute("contenuto", "testo");
                elemento.SetAttribute("tipo", m.Groups[1].Value == "ELEM" ? type : "None");
                elemento.AppendChild(doc.CreateElement("ns", "testo", NS)).AppendChild(doc.CreateElement("ns", "UNI", NS)).InnerText = text;
                paragrafo.AppendChild(elemento);
            }
            Mediator.NotifyColleagues<XmlNode>("ZALVETIX.Author.ViewModel.SharedEkbsOis.Clipboard.Import", root);
        }
    }
}
