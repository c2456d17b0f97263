/*
 * Static helpers for XML serialization and parsing, XPath building, schema validation, Base64 and
 * UTF-8 conversion, file-lock checks and command-line switches; many public methods are extension
 * wrappers that forward to a plain static one. The class holds no state. Serialization and
 * deserialization pass text through a MemoryStream via the UTF-8 helpers, and each XmlDocument and
 * XmlTextReader created here has its XmlResolver set to null. The XPath builders climb from a node
 * toward the root, asking private helpers for each element's 1-based position among siblings with
 * the same name. Many methods write a caught failure to the console and return a default value
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.IO;
using System.Xml.Linq;
using System.Reflection;
using System.Security;

namespace ZALRANEX
{
    public static class Utils
    {
        /// <summary>
        /// Replaces the five XML special characters (&lt;, &gt;, &amp;, quote and apostrophe) with
        /// entity references; a null input gives null.
        /// </summary>
        public static string EscapeXml(string toEscape)
        {
            return SecurityElement.Escape(toEscape);
        }


        public static string GetEscapedXml(this string toEscape)
        { 
            return SecurityElement.Escape(toEscape);
        }


        /// <summary>
        /// Serializes obj as the given type into a string; the root element is put in
        /// defaultnamespace and that namespace is bound to defaultprefix, so with the defaults the
        /// output carries the ns prefix.
        /// </summary>
        public static string xmlObjectToString(Type type, object obj, bool omitXmlDeclaration = false,string defaultprefix = "ns", string defaultnamespace = "http://new.webservice.namespace")
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer xs = new XmlSerializer(type,defaultnamespace);
            var ns = new XmlSerializerNamespaces();
            ns.Add(defaultprefix, defaultnamespace);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = omitXmlDeclaration;
            // The encoding is built without a byte order mark, so the returned string does not
            // start with an invisible U+FEFF character.
            settings.Encoding = new System.Text.UTF8Encoding(false); 

            // Disposing the writer flushes it; calling ToArray before that point could miss
            // buffered output.
            using (XmlWriter xw = XmlWriter.Create(memoryStream, settings))
            {
                xs.Serialize(xw, obj, ns);
            }

            return UTF8ByteArrayToString(memoryStream.ToArray());
        }


        /// <summary>
        /// Uses the runtime type of obj, and its defaults are an empty prefix and an empty
        /// namespace, not those of the overload above, so the two calls give different XML for the
        /// same object. A null obj throws NullReferenceException at GetType.
        /// </summary>
        public static string xmlObjectToString(this object obj, bool omitXmlDeclaration = false, string defaultprefix = "", string defaultnamespace = "" )
        {
            return xmlObjectToString(obj.GetType(), obj, omitXmlDeclaration, defaultprefix, defaultnamespace);
        }


        /// <summary>
        /// If the serializer throws InvalidOperationException, which is how it reports malformed
        /// XML or an unexpected root, the message goes to the console and a bare new object() comes
        /// back, so callers should test the result with is or as rather than cast it. Other
        /// exceptions, such as ArgumentNullException for a null string, propagate.
        /// </summary>
        public static object DeserializeObject(string pXmlizedString, Type type)
        {
            object obj = new object();
            try
            {
                XmlSerializer xs = new XmlSerializer(type);

                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));

                XmlWriterSettings ws = new XmlWriterSettings();
                ws.OmitXmlDeclaration = true;
                ws.ConformanceLevel = ConformanceLevel.Fragment;
                ws.Encoding = System.Text.Encoding.UTF8;
                
                var writer = XmlWriter.Create(memoryStream, ws);



                XmlTextReader xr = new XmlTextReader(memoryStream);

                xr.Normalization = false;
                // With no resolver, external entities and DTDs named in the input are not fetched.
                xr.XmlResolver = null;

                obj = xs.Deserialize(xr);
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
            }

            return obj;
        }


        /// <summary>
        /// Same as the overload above, but the serializer expects the root element in
        /// defaultNamespace; a root in another namespace ends in the bare-object result.
        /// </summary>
        public static object DeserializeObject(string pXmlizedString, Type type, string defaultNamespace)
        {
            object obj = new object();
            try
            {
                XmlSerializer xs = new XmlSerializer(type, defaultNamespace);

                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));


                var writer = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);

                XmlTextReader xr = new XmlTextReader(memoryStream);

                xr.Normalization = false;
                xr.XmlResolver = null;

                obj = xs.Deserialize(xr);

            }
            catch (InvalidOperationException ex) { Console.WriteLine(ex.Message); }

            return obj;
        }


        public static object Deserialize(this string pXmlizedString, Type type, string defaultNamespace)
        {
            return DeserializeObject(pXmlizedString, type, defaultNamespace);
        }


        public static object Deserialize(this string pXmlizedString, Type type)
        {
            return DeserializeObject(pXmlizedString, type);
        }


        /// <summary>
        /// This UTF8Encoding does not throw: invalid byte sequences become U+FFFD, and a leading
        /// byte order mark stays in the string as U+FEFF.
        /// </summary>
        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(characters);
        }


        public static string GetAsUTF8ByteArrayToString(this Byte[] characters)
        {
            return UTF8ByteArrayToString(characters);
        }

        /// <summary>
        /// GetBytes never adds a byte order mark; a null string throws ArgumentNullException.
        /// </summary>
        public static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();

            return encoding.GetBytes(pXmlString);
        }


        public static Byte[] ToUTF8ByteArray(this String pXmlString)
        {
            return StringToUTF8ByteArray(pXmlString);
        }


        /// <summary>
        /// Copies from the current positions in chunks of 8192 bytes until Read returns 0, then
        /// closes output but leaves input open, so output cannot be written to afterwards.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8192];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
            output.Close();
        }

        /// <summary>
        /// Returns true only when the file exists and parses. A missing file or an IOException
        /// gives false with xdoc null, while malformed XML (XmlException) and access errors
        /// propagate.
        /// </summary>
        public static bool SafeLoad(string file, out XDocument xdoc)
        {
            bool process = false;
            xdoc = null;
            FileInfo fi = new FileInfo(file);
            try
            {
                if (fi.Exists)
                {
                    xdoc = XDocument.Load(file);
                    process = true;
                }
            }
            catch (IOException)
            {
                process = false;
            }

            return process;
        }


        /// <summary>
        /// Same contract for XmlDocument, loaded with no resolver. xdoc is assigned before Load
        /// runs, so an IOException during loading returns false with a non-null, empty document.
        /// </summary>
        public static bool SafeLoad(string file, out XmlDocument xdoc)
        {
            bool process = false;
            xdoc = null;
            FileInfo fi = new FileInfo(file);
            try
            {
                if (fi.Exists)
                {
                    xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    xdoc.Load(file);
                    process = true;
                }
            }
            catch (IOException)
            {
                process = false;
            }

            return process;
        }


        /// <summary>
        /// Loads into a separate document first, so on a false return the target keeps its old
        /// content; on success its nodes and declaration are replaced in place and existing
        /// references to xdoc stay valid.
        /// </summary>
        public static bool SafeLoad(this XDocument xdoc, string file)
        {
            XDocument loaded;
            if (!SafeLoad(file, out loaded)) return false;
            xdoc.RemoveNodes();
            xdoc.Declaration = loaded.Declaration;
            xdoc.Add(loaded.Nodes());
            return true;
        }


        /// <summary>
        /// ImportNode deep-copies each top-level node, the declaration included; this is needed
        /// because the nodes of loaded belong to another document and AppendChild would reject
        /// them.
        /// </summary>
        public static bool SafeLoad(this XmlDocument xdoc, string file)
        {
            XmlDocument loaded;
            if (!SafeLoad(file, out loaded)) return false;
            xdoc.RemoveAll();
            foreach (XmlNode child in loaded.ChildNodes) xdoc.AppendChild(xdoc.ImportNode(child, true));
            return true;
        }


        /// <summary>
        /// Splits on the whole delimiter, keeps empty pieces and trims only the second piece.
        /// Example: "x= y = z" with "=" gives ["x", "y", " z"]. A null stringa throws
        /// NullReferenceException.
        /// </summary>
        public static string[] SplitString(this string stringa, string delimit)
        {
            string[] split = null;

            split = stringa.Split(new string[] { delimit }, StringSplitOptions.None);
            if (split.Length > 1 && !string.IsNullOrEmpty(split[1])) split[1] = split[1].Trim();

            return split;
        }

        /// <summary>
        /// Returns the XPath to the given node, referencing by position even where elements are unique.
        /// </summary>
        public static string FindXPath(XmlNode node)
        {
            StringBuilder builder = new StringBuilder();
            while (node != null)
            {
                // The path is built right to left, each step inserted at the front as the loop
                // climbs. For the second <item> under <root>: "/item[2]", then "/root[1]/item[2]",
                // and reaching the document returns it. An attribute adds "/@name" and the loop
                // goes on from its owner element.
                switch (node.NodeType)
                {
                    case XmlNodeType.Attribute:
                        builder.Insert(0, "/@" + node.Name);
                        node = ((XmlAttribute)node).OwnerElement;
                        break;
                    case XmlNodeType.Element:
                        int index = FindElementIndex((XmlElement)node);
                        builder.Insert(0, "/" + node.Name + "[" + index + "]");
                        if (node.ParentNode != null)
                        {
                            node = node.ParentNode;
                        }
                        else 
                        {
                            // A detached element returns the partial path instead of throwing.
                            return builder.ToString(); 
                        }
                        break;
                    case XmlNodeType.Document:
                        return builder.ToString();
                    default:
                        // Text, comment and other node types are rejected, including when one is
                        // the starting node.
                        throw new ArgumentException("Only elements and attributes are supported");
                }
            }
            // Reached when an attribute has no owner element, because node then becomes null.
            throw new ArgumentException("Node was not in a document");
        }


        /// <summary>
        /// Like FindXPath, but each element step takes the prefix that nsmgr maps to the element's
        /// namespace URI, followed by its local name, so the path works with that manager whatever
        /// prefixes the document uses. With no prefix found the step has none; attribute steps keep
        /// their Name as written.
        /// </summary>
        public static string FindXPathWithQNames(XmlNode node, XmlNamespaceManager nsmgr)
        {
            StringBuilder builder = new StringBuilder();
            while (node != null)
            {
                switch (node.NodeType)
                {
                    case XmlNodeType.Attribute:
                        builder.Insert(0, "/@" + node.Name);
                        node = ((XmlAttribute)node).OwnerElement;
                        break;
                    case XmlNodeType.Element:
                        int index = FindElementIndexWithQNames((XmlElement)node);

                        string prefix = nsmgr.LookupPrefix(node.NamespaceURI);
                        if (string.IsNullOrEmpty(prefix)) prefix = "";
                        else prefix += ":";
                        builder.Insert(0, "/"+ prefix  + node.LocalName + "[" + index + "]");
                        if (node.ParentNode != null)
                        {
                            node = node.ParentNode;
                        }
                        else 
                        {
                            return builder.ToString(); 
                        }
                        break;
                    case XmlNodeType.Document:
                        return builder.ToString();
                    default:
                        throw new ArgumentException("Only elements and attributes are supported");
                }
            }
            throw new ArgumentException("Node was not in a document");
        }


        public static string GetXPath(this System.Xml.XmlNode node)
        {
            return FindXPath(node);
        }


        /// <summary>
        /// Leaves out "[1]" where the position is 1, unlike FindXPath. The navigator passed in is
        /// moved and ends at the root, so pass a Clone() if its position matters. For
        /// &lt;a&gt;&lt;b/&gt;&lt;/a&gt; starting at b the steps are "/b", "/a", then "/" for the
        /// root node, whose Name is empty, giving "//a/b".
        /// </summary>
        public static string FindXPathFromNav(System.Xml.XPath.XPathNavigator node)
        {
            StringBuilder builder = new StringBuilder();
            if (node.NodeType == System.Xml.XPath.XPathNodeType.Attribute)
            {
                builder.Insert(0, "/@" + node.Name);
            }
            else 
            {
                int index = FindElementIndexNav(node);
                if (!index.Equals(1))
                {
                    builder.Insert(0, "/" + node.Name + "[" + index + "]");
                }
                else
                {
                    builder.Insert(0, "/" + node.Name);
                }
            }

            while (node.MoveToParent())
            {
                
                int index = FindElementIndexNav(node);
                if (!index.Equals(1))
                {
                    builder.Insert(0, "/" + node.Name + "[" + index + "]");
                }
                else
                {
                    builder.Insert(0, "/" + node.Name);
                }
            }
            return builder.ToString();
        }


        public static string GetXPathFromNav(this System.Xml.XPath.XPathNavigator node)
        {
            return FindXPathFromNav(node);
        }


        /// <summary>
        /// Same walk as FindXPathFromNav, but it stops after adding the first ancestor whose local
        /// name equals stopNode and puts one more "/" in front. For c in
        /// &lt;a&gt;&lt;b&gt;&lt;c/&gt;&lt;/b&gt;&lt;/a&gt; with stopNode "b" the result is
        /// "//b/c". The starting node is never tested, and with no match the walk reaches the root.
        /// The navigator is moved.
        /// </summary>
        public static string FindXPathFromNavRelative(System.Xml.XPath.XPathNavigator node, string stopNode)
        {
            StringBuilder builder = new StringBuilder();
            if (node.NodeType == System.Xml.XPath.XPathNodeType.Attribute)
            {
                builder.Insert(0, "/@" + node.Name);
            }
            else
            {
                int index = FindElementIndexNav(node);
                if (!index.Equals(1))
                {
                    builder.Insert(0, "/" + node.Name + "[" + index + "]");
                }
                else
                {
                    builder.Insert(0, "/" + node.Name);
                }
            }

            while (node.MoveToParent())
            {

                int index = FindElementIndexNav(node);
                if (!index.Equals(1))
                {
                    builder.Insert(0, "/" + node.Name + "[" + index + "]");
                }
                else
                {
                    builder.Insert(0, "/" + node.Name);
                }
                if (node.LocalName.Equals(stopNode))
                {
                    builder.Insert(0, "/");
                    break;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Gives the 1-based position among the parent's element children with the same local name,
        /// namespace ignored. The loop visits every match and records the counter where
        /// ComparePosition reports Same. A node with no element parent, such as the document
        /// element or the root, gets 1, as does a node not found.
        /// </summary>
        private static int FindElementIndexNav(System.Xml.XPath.XPathNavigator elementNav)
        {
            if (elementNav.SelectSingleNode("parent::*") != null)
            {
                XPathNavigator parentNode = elementNav.SelectSingleNode("parent::*");
                XPathNodeIterator siblings = parentNode.Select(string.Format("child::*[local-name()='{0}']", elementNav.LocalName));
                int position = 1;//Xpath is 1-based

                int result = 1;
                foreach (XPathNavigator xnav in siblings)
                {
                    XmlNodeOrder order = elementNav.ComparePosition(xnav);
                    if (order == XmlNodeOrder.Same)
                    {
                        result = position;
                    }
                    position += 1;
                }
                return result;
            }
            return 1;
        }


        /// <summary>
        /// Counts element siblings with the same qualified Name, prefix included, up to the element
        /// itself; among &lt;x/&gt;&lt;y/&gt;&lt;x/&gt; the second x gets 2. The document element
        /// and a parentless element get 1.
        /// </summary>
        private static int FindElementIndex(XmlElement element)
        {
            if (element.ParentNode != null)
            {
                XmlNode parentNode = element.ParentNode;
                if (parentNode is XmlDocument)
                {
                    return 1;
                }
                XmlElement parent = (XmlElement)parentNode;
                int index = 1;
                foreach (XmlNode candidate in parent.ChildNodes)
                {
                    if (candidate is XmlElement && candidate.Name == element.Name)
                    {
                        if (candidate == element)
                        {
                            return index;
                        }
                        index += 1;
                    }
                }
                throw new ArgumentException("Couldn't find element within parent");
            }
            return 1;
        }


        /// <summary>
        /// Matches local name and namespace URI instead, so p:item and q:item bound to one
        /// namespace count as siblings, while item elements in different namespaces do not.
        /// </summary>
        private static int FindElementIndexWithQNames(XmlElement element)
        {
            if (element.ParentNode != null)
            {
                XmlNode parentNode = element.ParentNode;
                if (parentNode is XmlDocument)
                {
                    return 1;
                }
                XmlElement parent = (XmlElement)parentNode;
                int index = 1;
                foreach (XmlNode candidate in parent.ChildNodes)
                {
                    if (candidate is XmlElement && candidate.LocalName == element.LocalName && candidate.NamespaceURI == element.NamespaceURI )
                    {
                        if (candidate == element)
                        {
                            return index;
                        }
                        index += 1;
                    }
                }
                throw new ArgumentException("Couldn't find element within parent");
            }
            return 1;
        }


        /// <summary>
        /// Opening with FileShare.None fails with IOException while any other handle is open, from
        /// this process or another, and that gives true. A missing file gives false;
        /// UnauthorizedAccessException is not caught.
        /// </summary>
        public static bool IsFileUsedbyAnotherProcess(string filename)
        {
            try
            {
                if (!File.Exists(filename))
                {
                    return false;
                }
                using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    fs.Close();
                }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// FileShare.Read makes the open fail only when another handle has write access or refuses
        /// shared reading. The file's existence is not checked first, so a missing file raises
        /// FileNotFoundException, an IOException, and is reported as true.
        /// </summary>
        public static bool IsFileUsedbyAnotherProcess(FileInfo f)
        {
            try
            {
                using (FileStream fs = f.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    fs.Close();
                }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }


        public static bool IsUsedbyAnotherProcess(this FileInfo f)
        {
            return IsFileUsedbyAnotherProcess(f);
        }


        /// <summary>
        /// Check if a given, possibly non-escaped, string is a valid xml node
        /// </summary>
        /// <param name="xml"> the xml string to check </param>
        /// <returns> true if valid node</returns>
        public static bool CanGetNodeFromString(string xml)
        {
            bool valid = false;

            try
            {
                // The text must parse as a whole document with a single root element; "<a/><b/>"
                // or plain text is false. Only XmlException is caught.
                XmlNode node = Utils.NodeFromString(xml);
                if (node != null && !string.IsNullOrEmpty(node.OuterXml)) { valid = true; }
            }
            catch (XmlException ex)
            {
                Console.WriteLine(ex.Message);
            }

            return valid;
        }


        /// <summary>
        /// Check if a given, possibly non-escaped, string is a valid xml node
        /// </summary>
        /// <param name="xml"> the xml string to check </param>
        /// <returns> true if valid node</returns>
        public static bool IsXmlNode(this string xml)
        {
            return CanGetNodeFromString(xml);
        }


        /// <summary>
        /// Same test, but it also hands back the parsed root element; after a parse failure n stays
        /// null. The node belongs to a private XmlDocument and must be imported before it is added
        /// to another document.
        /// </summary>
        public static bool TryGetNodeFromString(string xml, out XmlNode n)
        {
            bool valid = false;
            n = null;

            try
            {
                n = Utils.NodeFromString(xml);
                if (n != null && !string.IsNullOrEmpty(n.OuterXml)) { valid = true; }
            }
            catch (XmlException ex)
            {
                Console.WriteLine(ex.Message);
            }

            return valid;
        }


        /// <summary>
        /// Malformed input throws XmlException here; the returned element's OwnerDocument is the
        /// new document.
        /// </summary>
        public static XmlNode NodeFromString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }


        /// <summary>
        /// The root is deep-copied into importToDoc so it can be appended there; it is not
        /// appended. A parse failure is only printed, which leaves DocumentElement null for the
        /// ImportNode call.
        /// </summary>
        public static XmlNode NodeFromString(string xml, XmlDocument importToDoc)
        {

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(xml);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }


            return importToDoc.ImportNode(doc.DocumentElement, true);
        }


        public static XmlNode NodeFromXPath(string xpath, XmlDocument doc, XmlNamespaceManager nsman)
        {
            return doc.SelectSingleNode(xpath, nsman);
        }


        /// <summary>
        /// Uses the node's own name table for a document and its OwnerDocument's otherwise, adds
        /// every prefixed xmlns declaration found on the node and its descendants, then binds the
        /// prefix ns to the fixed namespace URI that the first xmlObjectToString overload uses by
        /// default, so ns:Name selects elements serialized there. Unprefixed default-namespace
        /// declarations are not added.
        /// </summary>
        public static XmlNamespaceManager GetNamespaceManagerFromXmlNode(XmlNode node)
        {
            XmlNamespaceManager nsMgr = null;
            if (node.NodeType.Equals(XmlNodeType.Document))
            {
                nsMgr = new System.Xml.XmlNamespaceManager(((XmlDocument)node).NameTable);
            }
            else 
            {
                nsMgr = new System.Xml.XmlNamespaceManager(node.OwnerDocument.NameTable);
            }


            Dictionary<string, string> xmlNamespaces = GetNamespaceDeclarationsFromXmlNode(node);

            foreach(KeyValuePair<string,string> ns in xmlNamespaces)
            {
                nsMgr.AddNamespace(ns.Key, ns.Value);
            }


            if (!string.IsNullOrEmpty(nsMgr.LookupPrefix("ns")))
            {
                nsMgr.RemoveNamespace("ns", nsMgr.LookupPrefix("ns"));
            }
            nsMgr.AddNamespace("ns", "http://new.webservice.namespace");

            return nsMgr;
        }


        /// <summary>
        /// Collects prefix-to-URI pairs from xmlns: attributes, depth first, and the first
        /// declaration of a prefix wins: the node's own attributes come before its children, and
        /// earlier children before later ones. For &lt;a xmlns:p="u1"&gt;&lt;b
        /// xmlns:p="u2"/&gt;&lt;/a&gt;, p maps to u1.
        /// </summary>
        private static Dictionary<string, string> GetNamespaceDeclarationsFromXmlNode(XmlNode node)
        {
            Dictionary<string, string> nsInScope = new Dictionary<string,string>();
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attr in node.Attributes)
                {
                    if (attr.Name.StartsWith("xmlns:") && !nsInScope.ContainsKey(attr.LocalName)) nsInScope.Add(attr.LocalName, attr.Value);
                }
            }
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType.Equals(XmlNodeType.Attribute) && childNode.Name.StartsWith("xmlns:")){
                    nsInScope.Add(childNode.LocalName, childNode.Value);
                }

                if (childNode.NodeType.Equals(XmlNodeType.Element))
                {
                    foreach (KeyValuePair<string, string> kv in GetNamespaceDeclarationsFromXmlNode(childNode))
                    {
                        if (!nsInScope.ContainsKey(kv.Key)) nsInScope.Add(kv.Key, kv.Value);
                    }
                }
            }

            return nsInScope;
        }


        /// <summary>
        /// Encodes the UTF-8 bytes of data, so "hi" becomes "aGk=". Any failure, a null string
        /// included, is rethrown as a plain Exception whose message is the fixed text followed
        /// directly by the original message.
        /// </summary>
        public static string base64EncodeToString(string data)
        {
            try
            {
                byte[] encData_byte = new byte[data.Length];
                encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
                return Convert.ToBase64String(encData_byte);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }


        public static string base64Encode(byte[] data)
        {
            try
            {
                return Convert.ToBase64String(data);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }


        public static string ToBase64Encode(this byte[] data)
        {
            return base64Encode(data);
        }


        /// <summary>
        /// The decoder first counts the characters so the array is sized exactly, then fills it;
        /// invalid UTF-8 becomes U+FFFD. Bad Base64 is rethrown the same way as in
        /// base64EncodeToString.
        /// </summary>
        public static string base64DecodeToString(string data)
        {
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

                System.Text.Decoder utf8Decode = encoder.GetDecoder();

                byte[] todecode_byte = Convert.FromBase64String(data);

                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);

                char[] decoded_char = new char[charCount];

                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);

                return new String(decoded_char);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Decode" + ex.Message);
            }

        }


        /// <summary>
        /// Returns the raw decoded bytes; a FormatException for bad input is rethrown as a plain
        /// Exception.
        /// </summary>
        public static byte[] base64Decode(string data)
        {
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

                System.Text.Decoder utf8Decode = encoder.GetDecoder();

                return Convert.FromBase64String(data);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Decode" + ex.Message);
            }

        }


        /// <summary>
        /// True when Convert.FromBase64String accepts the text, which skips whitespace and needs a
        /// length that is a multiple of four with valid padding. An empty string decodes to no
        /// bytes and counts as Base64; null is caught and gives false.
        /// </summary>
        public static bool IsBase64String(this string data)
        {
            bool result = false;
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

                System.Text.Decoder utf8Decode = encoder.GetDecoder();

                byte[] todecode_byte = Convert.FromBase64String(data);

                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }


        public static byte[] ToBase64Decode(this string data)
        {
            return base64Decode(data);
        }


        /// <summary>
        /// The key of the returned pair is the text field and the value is the payload; when the
        /// header is not recognized the key is empty and the value holds all decoded bytes.
        /// </summary>
        public static KeyValuePair<string, byte[]> base64DecodeInfopathAttachment(string data)
        {
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

                System.Text.Decoder utf8Decode = encoder.GetDecoder();
                byte[] todecode_byte = Convert.FromBase64String(data);

                return CleanInfopathData(todecode_byte);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Decode" + ex.Message);
            }

        }


        /// <summary>
        /// Data longer than 4 bytes that starts with the four-byte signature is split into header,
        /// text field and payload; any other input comes back unchanged with an empty key. data[4]
        /// sets where the header ends: the text field starts at data[4] + 4.
        /// </summary>
        private static KeyValuePair<string, byte[]> CleanInfopathData(byte[] data)
        {
            byte[] output = data;
            string contenttypeinclude = "";
            if (data.Length > 4 && (data[0].Equals((byte)199) && data[1].Equals((byte)73) && data[2].Equals((byte)70) && data[3].Equals((byte)65)))
            {
                int cleanupToIndex = data[4];
                int cleanupTo = cleanupToIndex + 4;

                int beforeDataEnds = cleanupTo;

                List<byte> ascarray = new List<byte>();
                List<int> bufferlist = new List<int>();


                // Non-zero bytes from index 3 up to that point are collected, so the list also
                // holds data[3] and data[4]. The text field's length in characters is the
                // four-byte little-endian value that ends the fixed part.
                for (int i = 3; i < cleanupTo; i++)
                {
                    byte item = data[i];
                    int num = item;
                    if (num > 0)
                    {
                        bufferlist.Add(num);
                    }
                }


                int nameLength = data[cleanupTo - 4] | (data[cleanupTo - 3] << 8) | (data[cleanupTo - 2] << 16) | (data[cleanupTo - 1] << 24);
                int dataStarts = beforeDataEnds + (nameLength * 2) - 1;
                // The text field is nameLength * 2 bytes long. With nameLength = 10 it spans
                // indices 24 to 43, and data must reach that far or BlockCopy throws.
                byte[] dataStartarr = new byte[nameLength * 2];

                System.Buffer.BlockCopy(data, cleanupTo, dataStartarr, 0, dataStartarr.Length);

                // Dropping zero bytes turns text stored as two bytes per character, each with a
                // zero high byte, into single-byte text for the UTF-8 decode, and zero padding
                // inside the field vanishes.
                var nonZeroBytes = dataStartarr.Where(d => !d.Equals((byte)0));
                contenttypeinclude = System.Text.Encoding.UTF8.GetString(nonZeroBytes.ToArray());

                // The payload runs from the end of the text field to the end of data; with data[4]
                // = 20 and a length of 10 it starts at index 44.
                beforeDataEnds = beforeDataEnds + (nameLength * 2);

                output = new byte[data.Length - beforeDataEnds];
                System.Buffer.BlockCopy(data, beforeDataEnds, output, 0, output.Length);
            }

            return new KeyValuePair<string, byte[]>(contenttypeinclude, output);
        }


        /// <summary>
        /// Visits every descendant depth first and evaluates the XPath "." on each node; the result
        /// is discarded, nothing is returned and the tree is not changed.
        /// </summary>
        public static void TraverseXmlDocumentTree(XmlNode doc)
        {
            foreach (XmlNode node in doc.ChildNodes)
            {
                XmlNode element = node.SelectSingleNode(".");
                TraverseXmlDocumentTree(node);
            }
        }


        public static void TraverseTree(this XmlNode doc)
        {
            TraverseXmlDocumentTree(doc);
        }


        /// <summary>
        /// The directory of the file the assembly was loaded from, taken from Assembly.Location.
        /// </summary>
        public static string GetAssemblyDirectory(Assembly assembly)
        {
            return Path.GetDirectoryName(assembly.Location);
        }


        public static string Directory(this Assembly assembly)
        {
            return GetAssemblyDirectory(assembly);
        }


        /// <summary>
        /// Loads with no resolver, attaches the schema set and gathers all validation events. Any
        /// exception, from a missing file to malformed XML, is printed and leaves the result empty,
        /// so a missing key means the file could not be checked, while an empty list means no
        /// events were reported.
        /// </summary>
        public static Dictionary<string, IList<ValidationEventArgs>> ValidateXml(string file, XmlSchemaSet schema)
        {
            Dictionary<string, IList<ValidationEventArgs>> allerrors = new Dictionary<string, IList<ValidationEventArgs>>();
            XmlDocument doc;

            try
            {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file);
                doc.Schemas = schema;

                TraverseXmlDocumentTree(doc);

                IList<ValidationEventArgs> errors = Validate(doc, schema);

                allerrors.Add(file, errors);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }

            return allerrors;
        }


        /// <summary>
        /// A failure for one file is printed and the loop moves on. A file name that appears twice
        /// makes Add throw ArgumentException inside the try, so only the first result for it is
        /// kept.
        /// </summary>
        public static Dictionary<string, IList<ValidationEventArgs>> ValidateXml(string[] files, XmlSchemaSet schema)
        {
            Dictionary<string, IList<ValidationEventArgs>> allerrors = new Dictionary<string, IList<ValidationEventArgs>>();

            foreach (string file in files)
            {
                XmlDocument doc;
                try
                {
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(file);
                    doc.Schemas = schema;

                    TraverseXmlDocumentTree(doc);

                    IList<ValidationEventArgs> errors = Validate(doc, schema);

                    allerrors.Add(file, errors);
                }
                catch (Exception ex)
                {
                    Console.Write(ex.Message);
                }
            }

            return allerrors;
        }


        /// <summary>
        /// Gathers every event, warnings and errors alike (see e.Severity), instead of letting
        /// XmlDocument.Validate throw on the first error. doc.Validate checks against doc.Schemas;
        /// the schema argument only decides whether to validate, and a null or empty set returns an
        /// empty list.
        /// </summary>
        public static IList<ValidationEventArgs> Validate(XmlDocument doc, XmlSchemaSet schema)
        {
            ValidationEventHandler validation;
            IList<ValidationEventArgs> lista = new List<ValidationEventArgs>();

            if (schema != null && schema.Count > 0)
            {
                validation = delegate(object sender, ValidationEventArgs e)
                {
                    lista.Add(e);
                };

                doc.Validate(validation);
            }


            return lista;
        }


        /// <summary>
        /// Validation runs against doc.Schemas, which must already be set; schema serves only as
        /// the null-or-empty check in Validate.
        /// </summary>
        public static IList<ValidationEventArgs> GetValidationErrors(this XmlDocument doc, XmlSchemaSet schema)
        {
            TraverseTree(doc);

            return Validate(doc, schema);
        }


        /// <summary>
        /// Matches "-name" or "/name" exactly and case-sensitively against whole arguments, so
        /// "-Out" or "-out=x" does not count for "out".
        /// </summary>
        public static bool ArgUsed(this string[] args, string arg)
        {
            string dashedarg = string.Format("-{0}", arg);
            string slashArg = string.Format("/{0}", arg);
            bool argIsUsed = false;
            if (args.Contains(dashedarg) || args.Contains(slashArg))
            {
                argIsUsed = true;
            }

            return argIsUsed;
        }


        /// <summary>
        /// Returns the argument that follows the first occurrence of the switch; {"-out", "a.xml"}
        /// with "out" gives "a.xml". The next token is taken even if it is itself a switch, and ""
        /// comes back when the switch is absent or is the last argument.
        /// </summary>
        public static string GetArgParameter(this string[] args, string arg)
        {
            string dashedarg = string.Format("-{0}", arg);
            string slashArg = string.Format("/{0}", arg);
            string argParameter = "";
            for (int i = 0; i < args.Length; i++)
            {
                if ((args[i] == dashedarg || args[i] == slashArg) && args.Length > i + 1)
                {
                    argParameter = args[i + 1];
                    break;
                }
            }

            return argParameter;
        }
    }
}
