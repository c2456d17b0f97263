/*
 * Fetches pallet detail XML from RestApi by key, either blocking or with callbacks, and flattens
 * each response into an element tree. ParsePallet starts at the EKB_piatto/campo_GL node. It turns
 * every gruppo_logico found at any depth into a direct child of one root element, and fills that
 * child with attributes or text taken from the UNI values of its contenuto entries. Parsed trees
 * are kept in a static dictionary shared by every instance; the list calls clear it first and hand
 * it out whole. Every async reply ends in RestCallback, which chooses the event to raise from the
 * action type it was given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZALRANEX.Plugin;
using MVVm.Core;
using ZALVETIX.Services.Client;
using ZALVETIX;
using RestSharp;
using ZALRANEX.Plugin.DI;
using System.Linq;
using System.Text;

namespace ZALVETIX
{
    /// <summary>
    /// The events and the _queue counter belong to each instance, but both dictionaries are static,
    /// so results from one instance's calls appear in the list another instance reads.
    /// </summary>
    public class ConfigurationPallet : MediatorEnabledViewModelBase<object>
    {

        #region model
        /// <summary>
        /// Keyed by pallet key; a null value marks a key whose request failed.
        /// </summary>
        private static Dictionary<string, XmlNode> _configurationPalletXmlDict = new Dictionary<string, XmlNode>();
        private static Dictionary<string, IConfigurationPalletObject> _configurationPalletObjDict = new Dictionary<string, IConfigurationPalletObject>();
        /// <summary>
        /// Tells RestCallback which event a reply raises: a single XML tree, a whole list of XML
        /// trees, or a typed object.
        /// </summary>
        private enum _actionType
        {
            ConfigurationPalletXml,
            ConfigurationPalletXmlList,
            ConfigurationPalletObj
        }
        /// <summary>
        /// Count of typed async requests not yet answered. It is passed to ObjReceived
        /// subscribers.
        /// </summary>
        private int _queue = 0;
        #endregion

        #region service
        private RestApi _restApi;
        /// <summary>
        /// Resolved from the container on first use and then cached for this instance.
        /// </summary>
        private RestApi RestApi
        {
            get
            {
                if (_restApi == null)
                {
                    _restApi = EntryPoint.Instance.Container.GetInstance<RestApi>();
                }
                return _restApi;
            }
        }
        #endregion

        #region events
        public event Action<string, XmlNode> ConfigurationPalletXmlReceived;
        public event Action<string, IConfigurationPalletObject, int> ConfigurationPalletObjReceived;
        public event Action<Dictionary<string, XmlNode>> ConfigurationPalletXmlListReceived;
        #endregion

        #region XmlPallet2ETKPallet
        /// <summary>
        /// Loads the response without an XmlResolver, so external DTDs and entities are not
        /// resolved, then parses from the first campo_GL inside EKB_piatto. A response with no such
        /// node gives null here, and the next overload throws NullReferenceException at
        /// OwnerDocument.
        /// </summary>
        private static XmlNode ParsePallet(string xmlData)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlData);
            XmlNamespaceManager nsman = new XmlNamespaceManager(doc.NameTable);
            nsman.AddNamespace("ns", "http://new.webservice.namespace");
            return ParsePallet(doc.SelectSingleNode("//ns:EKB_piatto/ns:campo_GL", nsman), nsman);
        }

        /// <summary>
        /// Parse pallet related Content element
        /// </summary>
        /// <returns>Parsed document</returns>
        private static XmlNode ParsePallet(XmlNode xmlSource, XmlNamespaceManager nsman = null)
        {
            // The root element takes the namespace of the source node, so the built tree stays in
            // the response's namespace.
            XmlNode toReturn = xmlSource.OwnerDocument.CreateElement("root", xmlSource.NamespaceURI);
            return ParsePallet(xmlSource, ref toReturn, nsman);
        }

        /// <summary>
        /// Parse pallet related Content element
        /// </summary>
        private static XmlNode ParsePallet(XmlNode xmlSource, ref XmlNode toReturn, XmlNamespaceManager nsman = null)
        {
            // Recursive calls pass no manager, so each level builds its own with the same ns
            // prefix.
            if (nsman == null)
            {
                nsman = new XmlNamespaceManager(xmlSource.OwnerDocument.NameTable);
                nsman.AddNamespace("ns", "http://new.webservice.namespace");
            }

            // toAppend collects what this node's contenuto entries write. It is attached only when
            // this node is a gruppo_logico and is dropped for any other node.
            XmlNode toAppend = xmlSource.OwnerDocument.CreateElement("Tag", xmlSource.NamespaceURI);
            var groups = xmlSource.SelectNodes("./ns:gruppo_logico", nsman);
            foreach (XmlNode m in groups)
            {
                // Nested groups are parsed into the same toReturn, not into toAppend. Groups at
                // any depth therefore end up as siblings under root, each appended before the
                // group that contains it.
                ParsePallet(m, ref toReturn);
            }

            var version = xmlSource.SelectSingleNode("./ns:versione", nsman);
            if (version != null)
            {
                var content = version.SelectNodes("./ns:contenuto", nsman);
                foreach (XmlNode p in content)
                {
                    // Each contenuto writes into toAppend, so all entries of one version land on
                    // the group's element. Example: tipo="Frame", one entry with riferimento_oi
                    // tipo width and UNI 10 and 20, another with tipo depth and UNI 5, gives
                    // <Frame width="10, 20" depth="5"/>.
                    ParsePallet(p, ref toAppend);
                }
            }

            // Only a gruppo_logico attaches its element; campo_GL and contenuto take the else
            // branch and write into toReturn instead.
            if (xmlSource.LocalName == "gruppo_logico")
            {
                var tagAttr = xmlSource.Attributes["tipo"];
                if (tagAttr != null)
                {
                    // Without a tipo attribute the element keeps the name Tag. The tipo value has
                    // to be a valid XML name, or CreateElement throws XmlException.
                    toAppend = RenameNode(toAppend, tagAttr.Value);
                }
                toReturn.AppendChild(toAppend);
            }
            else
            {
                // A node with no riferimento_oi, or with no tipo inside it, adds nothing.
                var refOggInq = xmlSource.SelectSingleNode("./ns:riferimento_oi", nsman);
                if (refOggInq != null)
                {
                    var typeNode = refOggInq.SelectSingleNode("./ns:tipo", nsman);
                    if (typeNode != null)
                    {
                        // All UNI values anywhere under riferimento_oi are joined with a comma and
                        // a space; with none, the value is an empty string.
                        var unitMis = new StringBuilder();
                        var units = refOggInq.SelectNodes(".//ns:UNI", nsman);
                        foreach (XmlNode u in units)
                        {
                            if (unitMis.Length > 0)
                            {
                                unitMis.Append(", ");
                            }
                            unitMis.Append(u.InnerText);
                        }
                        var paragrafo = refOggInq.SelectSingleNode(".//ns:paragrafo", nsman);
                        XmlAttribute objAttrType = null;
                        if (paragrafo != null)
                        {
                            objAttrType = paragrafo.Attributes["tipo"];
                        }
                        // Only when the tipo text and the paragrafo tipo attribute are both value
                        // does the joined text become the element's text, and setting InnerText
                        // replaces any children the element had. Otherwise the tipo text names an
                        // attribute, and a later entry with the same tipo overwrites the earlier
                        // one.
                        if (typeNode.InnerText == "value" && objAttrType != null && objAttrType.Value == "value")
                        {
                            toReturn.InnerText = unitMis.ToString();
                        }
                        else
                        {
                            (toReturn as XmlElement).SetAttribute(typeNode.InnerText, unitMis.ToString());
                        }
                    }
                }
            }

            return toReturn;
        }

        private static XmlNode RenameNode(XmlNode node, String newName)
        {
            // Builds a new element and moves the attributes and children across. Removing
            // attribute 0 or the first child on each pass shrinks the old element until both loops
            // end.
            if (node.NodeType == XmlNodeType.Element)
            {
                XmlElement oldElement = (XmlElement)node;
                XmlElement newElement = oldElement.OwnerDocument.CreateElement(newName, oldElement.NamespaceURI);

                while (oldElement.HasAttributes)
                {
                    newElement.SetAttributeNode(oldElement.RemoveAttributeNode(oldElement.Attributes[0]));
                }

                while (oldElement.HasChildNodes)
                {
                    newElement.AppendChild(oldElement.RemoveChild(oldElement.FirstChild));
                }

                // Only a node already in a tree is swapped in place. toAppend has no parent when
                // it is renamed, so only the return value carries the result.
                if (oldElement.ParentNode != null)
                {
                    oldElement.ParentNode.ReplaceChild(newElement, oldElement);
                }
                return newElement;
            }
            return null; // ignore any other kind of node
        }
        #endregion

        #region internal
        /// <summary>
        /// inputData must not be null. The whole element built by ParsePallet, named root, goes to
        /// XmlSerializer, so T's mapping has to accept that element in defaultNamespace.
        /// </summary>
        private T Deserialize<T>(XmlNode inputData, string defaultNamespace = "http://new.webservice.namespace")
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T), defaultNamespace);
            using (var reader = new StringReader(inputData.OuterXml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
        /// <summary>
        /// Adds or overwrites, so a repeated key keeps its latest result. The dictionary is static
        /// and shared by every instance, and the async callbacks of a list run at the same time,
        /// so it is written under a lock.
        /// </summary>
        private static void CollectResult(string key, XmlNode parsedData)
        {
            lock (_configurationPalletXmlDict)
            {
                if (!_configurationPalletXmlDict.ContainsKey(key))
                {
                    _configurationPalletXmlDict.Add(key, parsedData);
                }
                else
                {
                    _configurationPalletXmlDict[key] = parsedData;
                }
            }
        }
        #endregion       

        #region async
        private void RestCallback(IRestResponse el, string key, _actionType actionType = _actionType.ConfigurationPalletXml, bool isLastKey = false)
        {
            // Untyped replies run through the generic overload with the interface as T. Callers in
            // this class pass only ConfigurationPalletXml or ConfigurationPalletXmlList here, so
            // Deserialize is not reached from this path.
            RestCallback<IConfigurationPalletObject>(el, key, actionType, isLastKey);
        }
        private void RestCallback<T>(IRestResponse el, string key, _actionType actionType = _actionType.ConfigurationPalletObj, bool isLastKey = false) where T : IConfigurationPalletObject
        {            
            // A status of 0, which RestSharp gives when no response arrived, counts as a failure,
            // as does any status of 400 or above.
            if ((int)el.StatusCode != 0 && (int)el.StatusCode < 400)
            {
                // If the body has no campo_GL, ParsePallet throws here, and the exception leaves
                // the callback before any event is raised.
                XmlNode parsedData = ParsePallet(el.Content);
                System.Console.WriteLine(parsedData.OuterXml);
                CollectResult(key, parsedData);
                switch (actionType)
                {
                    case _actionType.ConfigurationPalletXml:
                        if (ConfigurationPalletXmlReceived != null)
                        {
                            ConfigurationPalletXmlReceived(key, parsedData);
                        }
                        break;
                    case _actionType.ConfigurationPalletObj:
                        // Decremented before the event, so the count passed excludes this reply.
                        // With three typed requests out, the first reply reports 2 and the last
                        // reports 0, in whatever order they arrive.
                        _queue--;
                        if (ConfigurationPalletObjReceived != null)
                        {
                            ConfigurationPalletObjReceived(key, Deserialize<T>(parsedData), _queue);
                        }
                        break;
                    case _actionType.ConfigurationPalletXmlList:
                        CollectResult(key, parsedData);
                        // isLastKey comes from the key's place in the array, not from arrival
                        // order. The event can fire while replies for earlier keys are still
                        // outstanding, and those replies are added to the same dictionary
                        // afterwards.
                        if (isLastKey)
                        {
                            if (ConfigurationPalletXmlListReceived != null)
                            {
                                // Subscribers get the static dictionary itself, which the next
                                // list call clears.
                                ConfigurationPalletXmlListReceived(_configurationPalletXmlDict);
                            }
                        }
                        break;
                }
            }
            else
            {
                string errorMessage = string.Empty;
                // The message comes from the exception first, then from ErrorMessage, then from
                // StatusDescription. For a status of 400 or above with no exception, the raw body
                // is read as UTF-8 instead.
                if (el.ErrorException != null && el.ErrorException.Message != null)
                {
                    errorMessage = el.ErrorException.Message;
                }
                else if ((int)el.StatusCode >= 400)
                {
                    var responseMessage = System.Text.Encoding.UTF8.GetString(el.RawBytes);
                }
                else if (el.ErrorMessage != null)
                {
                    // Doubled braces are literal, giving text shaped like { "message" : request }.
                    errorMessage = String.Format("{{ \"{0}\" : {1} }}", el.ErrorMessage, el.Request);
                }
                else
                {
                    errorMessage = String.Format("{{ \"{0}\" : {1} }}", el.StatusDescription, el.Request);
                }
                // The failure is answered with no data, as the sync calls answer null, so a caller
                // waiting for its key, or for the last key of a list, is not left waiting.
                switch (actionType)
                {
                    case _actionType.ConfigurationPalletXml:
                        if (ConfigurationPalletXmlReceived != null)
                        {
                            ConfigurationPalletXmlReceived(key, null);
                        }
                        break;
                    case _actionType.ConfigurationPalletObj:
                        _queue--;
                        if (ConfigurationPalletObjReceived != null)
                        {
                            // default(T) is null when T is a reference type.
                            ConfigurationPalletObjReceived(key, default(T), _queue);
                        }
                        break;
                    case _actionType.ConfigurationPalletXmlList:
                        // The key is still stored, with null, so the list holds an entry for the
                        // failed key.
                        CollectResult(key, null);
                        if (isLastKey && ConfigurationPalletXmlListReceived != null)
                        {
                            ConfigurationPalletXmlListReceived(_configurationPalletXmlDict);
                        }
                        break;
                }
            }
        }

        #endregion

        #region sync
        public XmlNode GetConfigurationPalletSync(string key)
        {
            
            XmlNode parsedData = null;
            // Blocks until the request returns. A status of 0, or of 400 and above, yields null
            // rather than an exception.
            IRestResponse response = RestApi.GetPalletDetail(key, null, null, null, null, true, "application/xml");
            if ((int)response.StatusCode != 0 && (int)response.StatusCode < 400)
            {
                parsedData = ParsePallet(response.Content);
            }
            return parsedData;
        }
        public T GetConfigurationPalletSync<T>(string key) where T : IConfigurationPalletObject
        {
            var data = GetConfigurationPalletSync(key);
            // Deserialize reads data.OuterXml, so when the request fails and data is null this
            // call throws NullReferenceException.
            return Deserialize<T>(data);
        }
        public Dictionary<string, XmlNode> GetConfigurationPalletListSync(string[] keys)
        {
            // Clears the shared dictionary, fills it key by key in array order and returns that
            // same static object. A repeated key keeps one entry, so keys a, b, a give two
            // entries, and a failed key maps to null.
            _configurationPalletXmlDict.Clear();
            foreach (var key in keys)
            {
                CollectResult(key, GetConfigurationPalletSync(key));
            }
            return _configurationPalletXmlDict;
        }
        #endregion

        #region async
        public void GetConfigurationPalletAsync(string key)
        {
            Action<IRestResponse> callback = (IRestResponse el) =>
            {
                // Raises ConfigurationPalletXmlReceived with the key, and with null on failure.
                RestCallback(el, key);
            };
            RestApi.GetPalletDetail(callback, key, null, null, null, null, true, "application/xml");
        }
        public void GetConfigurationPalletAsync<T>(string key) where T : IConfigurationPalletObject
        {
            Action<IRestResponse> callback = (IRestResponse el) =>
            {
                RestCallback<T>(el, key);
            };
            // Counted before the request goes out, so a reply handled before GetPalletDetail
            // returns still finds its own request in the count.
            _queue++;
            RestApi.GetPalletDetail(callback, key, null, null, null, null, true, "application/xml");
        }
        public void GetConfigurationPalletListAsync(string[] keys)
        {
            // Clears the shared dictionary before any request is sent. Replies still arriving from
            // an earlier list call are added to the new contents, and an empty array sends nothing
            // and raises no event.
            _configurationPalletXmlDict.Clear();
            foreach (var key in keys)
            {
                // Compared by value, so with keys a, b, a both requests for a are flagged last and
                // the list event can fire twice.
                bool isLastKey = keys.Last() == key;
                Action<IRestResponse> callback = (IRestResponse el) =>
                {
                    RestCallback(el, key, _actionType.ConfigurationPalletXmlList, isLastKey);
                };
                RestApi.GetPalletDetail(callback, key, null, null, null, null, true, "application/xml");
            }
        }
        #endregion
    }
}
