/*
 * Drags and drops XML nodes through the GongSolutions IDragSource and IDropTarget interfaces,
 * checking each drop against a shared table of allowed parent and child node names. StartDrag puts
 * the dragged node's outer XML into the drag data. DragOver and Drop accept either an XmlNode or a
 * string; a string that does not parse as XML is wrapped in a generic element. A drop runs the
 * matching NodeOperation, either through its Operation delegate or through templateParser, which
 * expands a text template and inserts it into the target. Drop calls BeginDrop first and
 * RollbackDrop on failure, so the owner must set both delegates, and it must also set
 * MousePressed, which DragOver reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZALRANEX;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using ZALVETIX.Services;
using ZALVETIX.Services.Client;
using GongSolutions.Wpf.DragDrop;
using System.Xml;
using System.Xml.XPath;

namespace ZALVETIX.Author.ViewModel.DragDrop
{
    /// <summary>
    /// Per-instance state is CanDrag, MousePressed and the two drop callbacks, while the settings
    /// and the operation table are static and shared by every handler.
    /// </summary>
    public class Handler : INotifyPropertyChanged, IDragSource, IDropTarget
    {
        private static ISettings _settings;

        public ZALRANEX.Plugin.IZalvetixSettings Settings
        {
            // Resolved once from the container and shared by all instances. The cast yields null
            // if the registered settings are not IZalvetixSettings.
            get
            {
                if (_settings == null)
                { _settings = EntryPoint.Instance.Container.GetInstance<ISettings>(); }
                return _settings as IZalvetixSettings;
            }
        }

        /// <summary>
        /// Cache keyed by node name, shared by all handlers and filled lazily by NodeLookup.
        /// </summary>
        private static Dictionary<string, List<NodeOperation>> _nodeLookup;


        public Handler()
        {
            CanDrag = true;
        }

        public static Dictionary<string, List<NodeOperation>> NodeLookup
        {
            get
            {
                // The table is rebuilt whenever it is null or empty, so a source table that is
                // still empty is read again on the next access.
                if (_nodeLookup == null || _nodeLookup.Count == 0)
                {
                    _nodeLookup = new Dictionary<string, List<NodeOperation>>();
                    foreach ( Node node in NodeOperations.NodeLookup.Keys)
                    {
                        // Keys are taken from NodeName as it is, but lookups use lowercased local
                        // names, so only lowercase keys can ever match. Two nodes with the same
                        // NodeName make Add throw.
                        _nodeLookup.Add(node.NodeName, NodeOperations.NodeLookup[node]);
                    }
                }
                return _nodeLookup;
            }
        }

        /// <summary>
        /// dice se il nodo sorgente di drag e drop ha supporto al nodo di destinazione secondo la 
        /// tabella delle operazioni sui nodi
        /// </summary>
        /// <param name="node">il nodo di drag da trovare nella lista del dictionary</param>
        /// <param name="to">il nodo di destinazione del nodo di drag</param>
        /// <returns>vero se il nodo può essere spostato nel nodo di destinazione</returns>
        private static bool CanMoveTo(XmlNode node, XmlNode to)
        {
            bool ret = false;
            string fromName = node.LocalName.ToLower();
            string toName = to.LocalName.ToLower();
            List<NodeOperation> toNO = null;
            // A node named "item" may go onto a "list" target only if NodeLookup["list"] holds an
            // entry whose NodeName is exactly "item".
            if (NodeLookup.TryGetValue(toName, out toNO) && toNO.Where(p => p.NodeName == fromName).Count() > 0)
            {
                ret = true;
            }
            return ret;
        }

        private static bool MoveTo(XmlNode node, XmlNode to)
        {
            bool ret = false;
            string fromName = node.LocalName.ToLower();
            string toName = to.LocalName.ToLower();
            List<NodeOperation> toNO = null;
            if (NodeLookup.TryGetValue(toName, out toNO) && toNO.Where(p => p.NodeName == fromName).Count() > 0)
            {
                // When several entries share the source name, only the first one is used.
                NodeOperation NO = toNO.Where(p => p.NodeName == fromName).First();
                if (NO.Operation != null)
                {
                    // On the delegate path the source is removed from its parent whatever the
                    // delegate did, so the dragged node must still have a parent.
                    NO.Operation(to, node.OuterXml, NO);
                    node.ParentNode.RemoveChild(node);
                    ret = true;
                }
                else
                {
                    // On the template path the source is removed only if templateParser reports
                    // that it inserted something.
                    if(templateParser(NO.NodeTemplate, node.OuterXml, to))
                    {
                        node.ParentNode.RemoveChild(node);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        private static bool CopyTo(XmlNode node, XmlNode to)
        {
            bool ret = false;
            string fromName = node.LocalName.ToLower();
            string toName = to.LocalName.ToLower();
            List<NodeOperation> toNO = null;

            if (NodeLookup.TryGetValue(toName, out toNO) && toNO.Where(p => p.NodeName == fromName).Count() > 0)
            {
                NodeOperation NO = toNO.Where(p => p.NodeName == fromName).First();

                if (NO.Operation != null)
                {
                    NO.Operation(to, node.OuterXml, NO);
                    // This only clears the local parameter; the source tree is left as it was,
                    // which is what separates a copy from MoveTo.
                    node = null;
                    ret = true;
                }
                else
                {
                    if (templateParser(NO.NodeTemplate, node.OuterXml, to))
                    {
                        node = null;
                        ret = true;
                    }
                }
 
            }
            return ret;
        }

        private static bool templateParser(string template, string newNode, XmlNode to)
        {
            bool ret = false;
            // The template must be "TOKENS(directive[name])xml". If it has no "(", Substring
            // throws, and the directive must contain both "[" and "]".
            int openParen = template.IndexOf("(");
            int closeParen = template.IndexOf(")");
            string[] parNode = template.Substring(0, openParen).Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Tokens named id, node or date (in any case) are replaced by a new GUID, the dragged
            // XML or the current time; any other token stays as literal text.
            for (int i = 0; i < parNode.Length; i++)
            {
                string parVar = parNode[i].ToLower().Replace("_", "");
                if (parVar.Equals("id"))
                {
                    parNode[i] = Guid.NewGuid().ToString();
                }
                else
                    if (parVar.Equals("node"))
                    {
                        parNode[i] = newNode;
                    }
                    else
                        if (parVar.Equals("date"))
                        {
                            parNode[i] = DateTime.Now.ToString();
                        }
            }
            string nodeXml = template.Substring(template.IndexOf(")") + 1);
            // The tokens become the format arguments. For "ID_NODE(add[x])<a id='{0}'>{1}</a>",
            // {0} gets the GUID and {1} the dragged node's XML.
            nodeXml = string.Format(nodeXml, parNode);

            // With the same example, this cuts "(add[x]" from the template, then strips the
            // parenthesis and lowercases it to "add[x]", giving toFind "x".
            string directive = template.Substring(openParen, closeParen - openParen);
            directive = directive.Replace("(", "").Replace(")", "").ToLower();
            string toFind = directive.Substring(directive.IndexOf("["), directive.IndexOf("]") - directive.IndexOf("["));
            toFind = toFind.Replace("[", "").Replace("]", "");
            if (directive.StartsWith("add"))
            {
                if (to.LocalName.ToLower().Equals(toFind))
                {
                    // When the target itself is the named element, the new XML is inserted as its
                    // following sibling, not as a child.
                    to.CreateNavigator().InsertAfter(nodeXml);
                    ret = true;
                }
                else
                {
                    // Only direct element children are searched, and only the first one with the
                    // wanted name receives the new XML, as its last child.
                    for (int i = 0; i < to.ChildNodes.Count; i++)
                    {
                        XmlNode child = to.ChildNodes[i];
                        if (child.NodeType.Equals(XmlNodeType.Element))
                        {
                            if (child.LocalName.ToLower().Equals(toFind))
                            {
                                child.CreateNavigator().AppendChild(nodeXml);
                                ret = true;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (directive.StartsWith("replace"))
                {
                    // A "riferimento_oi" target is also accepted where the directive names
                    // "gruppo_logico".
                    if (to.LocalName.ToLower().Equals(toFind) || (to.LocalName.ToLower() == "riferimento_oi" && toFind == "gruppo_logico"))
                    {
                        XmlNode newN = Utils.NodeFromString(nodeXml, to.OwnerDocument);
                        XmlNode tempP = to.ParentNode;
                        try
                        {
                            // If the target is the document root it cannot be replaced, so the
                            // root element is kept with its attributes and only its content is
                            // swapped for the new node's content.
                            if(tempP.NodeType == XmlNodeType.Document)
                            {
                               (tempP as XmlDocument).DocumentElement.InnerXml = newN.InnerXml;
                            }
                            else
                                tempP.ReplaceChild(newN, to);
                            ret = true;
                        }
                        catch(Exception e)
                        {
                            // Any failure while replacing leaves ret false, so the caller rolls
                            // back.
                            string msg = e.Message.ToLower();
                        }
                    }
                    else
                    {
                        for (int i = 0; i < to.ChildNodes.Count; i++)
                        {
                            XmlNode child = to.ChildNodes[i];
                            if (child.NodeType.Equals(XmlNodeType.Element))
                            {
                                if (child.LocalName.ToLower().Equals(toFind))
                                {
                                    child.CreateNavigator().ReplaceSelf(nodeXml);
                                    ret = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // A directive that starts with neither "add" nor "replace" returns false.
            return ret;
        }

        private bool _canDrag;
        public bool CanDrag
        {
            get { if (_canDrag) { return true; } else { return false; } }
            set
            {
                if (_canDrag != value)
                {
                    _canDrag = value;
                    // Notification is raised only on a real change; the constructor's assignment
                    // raises it before anyone can subscribe.
                    OnPropertyChanged("CanDrag");
                }
            }
        }

        void IDragSource.StartDrag(DragInfo dragInfo)
        {
            if (CanDrag)
            {
                // A single selected item is preferred. Otherwise only the first element of the
                // source collection is dragged.
                if (dragInfo.SourceItem != null)
                {
                    object data = dragInfo.SourceItem;
                    if (data != null && data is XmlNode)
                    {
                        if (!((XmlNode)data).NodeType.Equals(XmlNodeType.Attribute))
                        {
                            // Attributes are never dragged, and no drag data is set for items that
                            // are not XmlNodes.
                            dragInfo.Effects = System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move;
                            dragInfo.Data = new DataObject("DragDrop", (data as XmlNode).OuterXml);
                        }
                    }
                }
                else
                {
                    IEnumerable dataC = dragInfo.SourceCollection;
                    if (dataC != null && dataC.Cast<Object>().Count() > 0)
                    {
                        object data = dataC.Cast<Object>().First();
                        if (data != null && data is XmlNode)
                        {
                            if (!((XmlNode)data).NodeType.Equals(XmlNodeType.Attribute))
                            {
                                dragInfo.Effects = System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move;
                                dragInfo.Data = new DataObject("DragDrop", (data as XmlNode).OuterXml);
                            }
                        }
                    }
                }
            }
        }

        private static bool StringXmlParser(string data, DropInfo dropInfo)
        {
            bool ret = false;
            // A string counts only if it parses as XML and the parsed node would be accepted by
            // the current target.
            if (data != null && Utils.CanGetNodeFromString(data))
            {
                XmlNode xn = Utils.NodeFromString(data);
                if (xn != null && XmlNodeIsMovable(xn, dropInfo))
                {
                    ret = true;
                }
            }
            return ret;
        }



        private static bool XmlNodeIsMovable(XmlNode xn, DropInfo dropInfo)
        {
            bool ret = false;
            // The target must be an XmlNode other than the dragged instance, and the name table
            // must allow the pair.
            if (dropInfo.TargetItem is XmlNode && xn != dropInfo.TargetItem && CanMoveTo(xn, (dropInfo.TargetItem as XmlNode))
                )
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// dice se un elemento di un documento ZALRANEX in ZALVETIX e read-only
        /// secondo l'aspetto autorizzazioni
        /// </summary>
        /// <param name="el">elemento da verificare</param>
        /// <returns></returns>
        public bool IsNodeReadOnly(XmlElement el)
        {
            string languaggeServerConfig = null;
            bool permission = false;
            bool language = false;
            // The language entry is read from server configuration before the null check, so
            // Settings must resolve even when el is null.
            Settings.ServerConfig.TryGetValue("language", out languaggeServerConfig);
            XmlNamespaceManager nsm = new XmlNamespaceManager(new NameTable());
            nsm.AddNamespace("ns", "http://new.webservice.namespace");
            nsm.AddNamespace("xml", "http://www.w3.org/XML/1998/namespace");
            if(el == null) { return false; }
            if (!Settings.UseAuthorization)
            {
                if (string.IsNullOrEmpty(languaggeServerConfig))
                {
                    return false;
                }
            }
            else
            {
                // With authorization on, an element is read-only when it or any ancestor carries
                // mode='r'. For example, a child of an element with mode='r' is read-only.
                XmlNodeList xnl = el.SelectNodes("ancestor-or-self::*[@mode='r']");
                if (xnl != null && xnl.Count > 0)
                {
                    permission = true;
                }
            }
            return (permission | language);
        }

        void IDropTarget.DragOver(DropInfo dropInfo)
        {
            if (dropInfo.Data != null)
            {
                // No feedback is given until more than two seconds have passed since MousePressed;
                // before that, and whenever no case below matches, Effects is left unchanged.
                TimeSpan elapsedTime = DateTime.Now - MousePressed;
                if (elapsedTime.TotalSeconds > 2.0d)
                {
                    // Read-only targets reject the drop before any move check is made.
                    if (dropInfo.TargetItem is XmlElement && IsNodeReadOnly(dropInfo.TargetItem as XmlElement))
                    {
                        dropInfo.Effects = DragDropEffects.None;
                        return;
                    }
                    if (dropInfo.Data is XmlNode)
                    {
                        if (XmlNodeIsMovable((dropInfo.Data as XmlNode), dropInfo))
                        {
                            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                            dropInfo.Effects = DragDropEffects.Copy;
                        }
                    }
                    else
                    {
                        if (dropInfo.Data is string)
                        {
                            if (StringXmlParser((dropInfo.Data as string), dropInfo))
                            {
                                dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                                dropInfo.Effects = DragDropEffects.Copy;
                            }
                            else
                            {
                                // Plain text is checked as if it were a generic element built from
                                // the template, the same node Drop would insert.
                                if (XmlNodeIsMovable(getGenericElementNode(dropInfo.Data as string), dropInfo))
                                {
                                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                                    dropInfo.Effects = DragDropEffects.Copy;
                                }
                            }
                        }
                    }
                }
            }
        }

        public Action BeginDrop;
        public Action RollbackDrop;

		public DateTime MousePressed;

        void IDropTarget.Drop(DropInfo dropInfo)
        {
            // BeginDrop is called before any check, so it must be assigned even when the data
            // turns out to be unusable.
            BeginDrop();
            if (dropInfo.Data != null)
            {
                if (dropInfo.Data is XmlNode)
                {
                    // A dropped XmlNode is moved, so its original is removed from its tree.
                    if (!MoveTo((dropInfo.Data as XmlNode), (dropInfo.TargetItem as XmlNode)))
                    {
                        RollbackDrop();
                        return;
                    }
                }
                else
                {
                    if (dropInfo.Data is string && Utils.CanGetNodeFromString((dropInfo.Data as string)))
                    {
                        // String data that parses as XML is copied into the target, leaving the
                        // drag source alone.
                        if (!CopyTo(Utils.NodeFromString((dropInfo.Data as string)), (dropInfo.TargetItem as XmlNode)))
                        {
                            RollbackDrop();
                            return;
                        }
                    }
                    else
                    {
                        // Any other string is wrapped as a generic element and copied.
                        if ((dropInfo.Data is string) && !CopyTo(getGenericElementNode(dropInfo.Data as string), (dropInfo.TargetItem as XmlNode)))
                        {
                            RollbackDrop();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Wraps plain text in the generic element template. The template must have a "testo" child
        /// that contains a "uni" child, or this throws. The text is kept as it is, "&amp;" and "&lt;"
        /// included.
        /// </summary>
        private static XmlNode getGenericElementNode(string data)
        {
            XmlElement el = (XmlElement)Utils.NodeFromString(Resources.elemento);
            el.ChildNodes.Cast<XmlNode>()
                       .Where(x => x.LocalName.ToLower() == "testo")
                       .FirstOrDefault().ChildNodes.Cast<XmlNode>()
                       .Where(x => x.LocalName.ToLower() == "uni")
                       .FirstOrDefault().InnerText = data;
            return el;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local before the null check means that an unsubscription
            // between the check and the call cannot leave a null handler to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
