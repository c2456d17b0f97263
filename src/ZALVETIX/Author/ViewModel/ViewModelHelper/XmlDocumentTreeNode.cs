/*
 * Row object for lists of XML search hits or schema validation errors. Each instance holds the
 * XmlNode concerned, a message, an XPath from Utils.FindXPath, a line number and, for validation
 * errors, the pattern facets of the failing type. ZALVETIXNode climbs from the node, or from an
 * attribute's owner element, to the nearest ancestor whose local name is a
 * DragDrop.Handler.NodeLookup key and which is templated. It falls back to the owner element or
 * the node itself when no such ancestor exists. The hash code follows the wrapped node when one is
 * set.
 */
using System;
using System.Xml;
using ZALRANEX;
using MVVm.Core;

namespace ZALVETIX.Author.ViewModel.ViewModelHelper
{
    public class XmlDocumentTreeNode : ViewModelBase
    {
        /// <summary>
        /// Holds pattern facets joined by new lines; FacetInfo turns a null value into an empty
        /// string.
        /// </summary>
        private string _facetInfo;
        public string Path
        {
            get { return _path; }
            set
            {
                if (_path != value)
                {
                    _path = value;
                    OnPropertyChanged("Path");
                }
            }
        }

        public string FacetInfo
        {
            // Null becomes an empty string on first read, so bindings and the IsNullOrEmpty checks
            // in the validation constructor never see null.
            get { if (_facetInfo == null) { _facetInfo = ""; } return _facetInfo; }
            set
            {
                if (_facetInfo != value)
                {
                    _facetInfo = value;
                    OnPropertyChanged("FacetInfo");
                }
            }
        }
        private string _path;
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }
        private string _message;
        private XmlNode _node;
        public int Line
        {
            get { return _line; }
            set
            {
                if (_line != value)
                {
                    _line = value;
                    OnPropertyChanged("Line");
                }
            }
        }
        private int _line;

        public XmlNode Node
        {
            get
            {
                return _node;
            }
            set
            {
                if (_node != value)
                {
                    _node = value;
                    OnPropertyChanged("Node");
                }
            }
        }
        /// <summary>
        /// Questa proprietà si usa per visualizzare il tag ZALVETIX a cui appartiene
        /// il nodo. Questo perchè in caso di attributi sui quali scatta un errore
        /// si puà visualizzare il nodo xml attributo ma non il tag ZALVETIX a cui appartiene.
        /// </summary>
        public XmlNode ZALVETIXNode
        {
            // If the climb reaches the document itself, no handled ancestor exists. An attribute
            // then shows its owner element and any other node shows itself; for example, an
            // attribute on an element with no templated ancestor gives that element.
            get
            {
                var handledNode = getHandledXmlNode(_node);

                if(handledNode.NodeType == System.Xml.XmlNodeType.Document)
                {
                    if(_node.NodeType == System.Xml.XmlNodeType.Attribute)
                    {
                        handledNode =  (_node as XmlAttribute).OwnerElement;
                    }
                    else
                    {
                        handledNode = _node;
                    }
                }
                
                return handledNode;
            }
        }
        /// <summary>
        /// Recursively climbs parents until it meets an element whose local name is a NodeLookup
        /// key and which is templated; an attribute starts from its owner element. When the top is
        /// reached, the last node without a parent, normally the document, is returned. For
        /// example, for an attribute on b inside a, where only a is a templated key, the result is
        /// a.
        /// </summary>
        private XmlNode getHandledXmlNode(XmlNode node)
        {
            XmlNode result = node;
            if (!result.NodeType.Equals(XmlNodeType.Attribute))
            {
                if (!DragDrop.Handler.NodeLookup.ContainsKey(node.LocalName))
                {
                    if (result.ParentNode != null)
                        result = getHandledXmlNode(result.ParentNode);
                }
                else if (!IsZALVETIXTemplateNode(result))
                {
                    if (result.ParentNode != null)
                        result = getHandledXmlNode(result.ParentNode);
                }
            }
            else
            {
                var attribute = node as XmlAttribute;

                result = getHandledXmlNode(attribute.OwnerElement);
            }
            return result;
        }
        /// <summary>
        /// Searches currentNode and its element descendants for the element that owns attNode, then
        /// climbs from that element the same way getHandledXmlNode does; a document is searched
        /// from its root element.
        /// </summary>
        private XmlNode getHandledXmlNodeFromAttribute(XmlNode attNode, XmlNode currentNode)
        {
            XmlNode result = currentNode;
            var nodeType = currentNode.NodeType;
            if (!nodeType.Equals(XmlNodeType.Document))
            {
                XmlElement cNode = currentNode as XmlElement;

                //Controllo il nodo corrente
                foreach (var attribute in cNode.Attributes)
                {
                    // Attributes are compared by reference, so only the very attribute object
                    // matches.
                    if (attribute == attNode)
                    {
                        result = cNode;

                        if (!DragDrop.Handler.NodeLookup.ContainsKey(result.LocalName))
                        {
                            if (result.ParentNode != null)
                                result = getHandledXmlNode(result.ParentNode);
                        }
                        else if (!IsZALVETIXTemplateNode(result))
                        {
                            if (result.ParentNode != null)
                                result = getHandledXmlNode(result.ParentNode);
                            // After climbing, the remaining attributes are still scanned; break
                            // below stops as soon as the owner itself is a templated key.
                            continue;
                        }
                        //Ho trovato il nodo quindi termino
                        else
                        {
                            break;
                        }
                    }
                }

                //Ricerco sui nodi figlio.
                foreach (XmlNode childNode in cNode.ChildNodes)
                {
                    nodeType = childNode.NodeType;
                    if (nodeType.Equals(XmlNodeType.Element))
                    {
                        result = getHandledXmlNodeFromAttribute(attNode, childNode);
                    }
                }
            }
            else
            {
                // A document has no attributes of its own, so its root element is checked in its
                // place.
                XmlElement cDocNode = (currentNode as XmlDocument).DocumentElement;

                //Controllo il nodo corrente
                foreach (var attribute in cDocNode.Attributes)
                {
                    if (attribute == attNode)
                    {
                        result = cDocNode;

                        if (!DragDrop.Handler.NodeLookup.ContainsKey(result.LocalName))
                        {
                            if (result.ParentNode != null)
                                result = getHandledXmlNode(result.ParentNode);
                        }
                        else if (!IsZALVETIXTemplateNode(result))
                        {
                            if (result.ParentNode != null)
                                result = getHandledXmlNode(result.ParentNode);
                            continue;
                        }
                        //Ho trovato il nodo quindi termino
                        else
                        {
                            break;
                        }
                    }
                }

                //Ricerco sui nodi figlio.
                foreach (XmlNode childNode in cDocNode.ChildNodes)
                {
                    nodeType = childNode.NodeType;
                    if (nodeType.Equals(XmlNodeType.Element))
                    {
                        result = getHandledXmlNodeFromAttribute(attNode, childNode);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Scans every key of NodeOperations.NodeLookup without stopping early, so the last key
        /// whose NodeName equals the local name decides; no match gives false.
        /// </summary>
        private static bool IsZALVETIXTemplateNode(XmlNode node)
        {
            bool result = false;
            foreach (var nodeDesc in Plugin.Artifacts.XML.NodeOperations.NodeLookup.Keys)
            {
                if(nodeDesc.NodeName == node.LocalName)
                {
                    result = nodeDesc.IsTemplated;
                }
            }
            return result;
        }
        /// <summary>
        /// Search-hit row. For example, searching "ab" and finding "cabin" gives the message 'ab'
        /// -&gt; 'cabin'.
        /// </summary>
        public XmlDocumentTreeNode(XmlNode node, string searched, string context)
        {
            Message = string.Format("'{0}' -> '{1}'", searched, context);
            Node = node;
            Path = Utils.FindXPath(node);
        }

        /// <summary>
        /// Validation-error row. Expects args.Exception to be an XmlSchemaValidationException whose
        /// SourceObject is an XmlNode, as XmlDocument.Validate reports. The schema info that
        /// validation attaches to the node supplies the type whose pattern facets go into
        /// FacetInfo.
        /// </summary>
        public XmlDocumentTreeNode(System.Xml.Schema.ValidationEventArgs args)
        {
            var o = ((System.Xml.Schema.XmlSchemaValidationException)(args.Exception)).SourceObject as XmlNode;
            var info = o.SchemaInfo;

            // Only pattern facets are collected; other facets such as length or enumeration are
            // skipped.
            if (o.NodeType.Equals(XmlNodeType.Attribute))
            {
                var att = info.SchemaAttribute;
                if (att != null)
                {
                    var attSchemaType = att.AttributeSchemaType;
                    if (attSchemaType != null)
                    {
                        if (attSchemaType.Content != null)
                        {
                            // A simple type whose content is a list or a union gives null here and
                            // is skipped.
                            var simpleTypeRestriction = attSchemaType.Content as System.Xml.Schema.XmlSchemaSimpleTypeRestriction;
                            if (simpleTypeRestriction != null && simpleTypeRestriction.Facets != null &&
                                simpleTypeRestriction.Facets.Count > 0)
                            {
                                foreach (var schemaObject in simpleTypeRestriction.Facets)
                                {
                                    var schemaFact = (System.Xml.Schema.XmlSchemaFacet)schemaObject;
                                    if (schemaFact is System.Xml.Schema.XmlSchemaPatternFacet)
                                    {
                                        // The first pattern is stored as is and later ones are
                                        // appended after a newline; for example, patterns x and y
                                        // give x, a newline, then y.
                                        if (string.IsNullOrEmpty(FacetInfo))
                                            FacetInfo = schemaFact.Value;
                                        else
                                            FacetInfo += Environment.NewLine + schemaFact.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (o.NodeType.Equals(XmlNodeType.Element))
            {
                var element = info.SchemaElement;
                if (element != null && element.SchemaType != null)
                {
                    // This checks whether the schema type object is a simple type.
                    if (
                        element.SchemaType is System.Xml.Schema.XmlSchemaSimpleType)
                    {
                        // SchemaType is only the type declared inline in the element, so elements
                        // of a named simple type skip this branch. The facets are read from the
                        // resolved ElementSchemaType.
                        var simpleType = element.ElementSchemaType as System.Xml.Schema.XmlSchemaSimpleType;
                        if (simpleType != null)
                        {
                            if (simpleType.Content != null)
                            {
                                var simpleTypeRestriction= simpleType.Content as System.Xml.Schema.XmlSchemaSimpleTypeRestriction;
                                if (simpleTypeRestriction != null && simpleTypeRestriction.Facets != null &&
                                    simpleTypeRestriction.Facets.Count > 0)
                                {
                                    foreach (var schemaObject in simpleTypeRestriction.Facets)
                                    {
                                        var schemaFact = (System.Xml.Schema.XmlSchemaFacet) schemaObject;
                                        if (schemaFact is System.Xml.Schema.XmlSchemaPatternFacet)
                                        {
                                            if (string.IsNullOrEmpty(FacetInfo))
                                                FacetInfo = schemaFact.Value;
                                            else
                                                FacetInfo += Environment.NewLine + schemaFact.Value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Message = args.Message;
            // The line number comes from the validation exception, not from the node.
            this.Line = args.Exception.LineNumber;
            Node = o;
            // A text node has no element of its own, so the path points at its parent element.
            if (Node.NodeType.Equals(XmlNodeType.Text))
            {
                Path = Utils.FindXPath(_node.ParentNode);
            }
            else
            {
                Path = Utils.FindXPath(_node);
            }
            
        }

        /// <summary>
        /// Rows for the same node share a hash code; a row without a node uses the base hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (_node != null)
            {
                return _node.GetHashCode();
            }
            return base.GetHashCode();
        }
    }
}
