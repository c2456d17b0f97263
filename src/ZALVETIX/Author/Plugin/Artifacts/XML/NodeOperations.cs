/*
 * Builds and serves a lazily created table that maps the kind of XML element a user has selected
 * to the element kinds that may be inserted relative to it. Each entry carries a template string
 * and an operation type, and some also carry a delegate that edits the document directly.
 * NodeLookup builds the table on first access through setupNodeLookup. The delegates turn incoming
 * XML text into a node with ZALRANEX.Utils.NodeFromString, often after templateParser fills a
 * template with fresh GUIDs, the current time and a default OI type from Settings. Inserted
 * riferimento_oi and gruppo_logico content can get new ids through RenewAllIdsInOI, partly after a
 * Yes/No prompt whose text comes from T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALRANEX.Plugin.DI;
using ZALRANEX.Plugin;
using System.Xml;
using System.Windows;

namespace ZALVETIX.Author.Plugin.Artifacts.XML
{
    /// <summary>
    /// All state here is static and created on demand, so the first reads of T, Settings and
    /// NodeLookup are what resolve services from EntryPoint.Instance.Container and fill the lookup
    /// table.
    /// </summary>
    public static class NodeOperations
    {
        /// <summary>
        /// Cache behind T; it stays null until resolution through the container succeeds.
        /// </summary>
        static ZALRANEX.Plugin.ITranslationItems _t;
        /// <summary>
        /// Resolves the translation service lazily and keeps it. Any exception from the container
        /// is swallowed, so this returns null when resolution fails, and the next read tries the
        /// container again. The operation delegates index it by message key and read CurrentValue
        /// for the prompt text and title.
        /// </summary>
        public static ITranslationItems T
        {
            get
            {
                if (_t == null)
                {
                    try
                    {
                        // Resolution runs only while the cache is null, so a successful result is
                        // reused for the life of the process.
                        _t = EntryPoint.Instance.Container.GetInstance<ITranslationItems>();
                    }
                    catch (Exception) { }
                }
                return _t;
            }
        }

        /// <summary>
        /// Internal rather than private, so code elsewhere in the assembly can set it before first
        /// use; the container is then never asked.
        /// </summary>
        internal static ISettings _settings;
        /// <summary>
        /// Lazily resolves the settings service. Unlike T, exceptions from the container are not
        /// caught here and reach the caller, which is templateParser when it fills a typeoi token.
        /// </summary>
        internal static ISettings Settings
        {
            get
            {
                if(_settings == null)
                {
                    _settings = EntryPoint.Instance.Container.GetInstance<ISettings>();
                }
                return _settings;
            }
        }
        /// <summary>
        /// Built once by setupNodeLookup and then only read through NodeLookup.
        /// </summary>
        static Dictionary<Node, List<NodeOperation>> _nodeLookup;
        /// <summary>
        /// Key is the Node for the element the action starts from; the value lists, in registration
        /// order, every element kind that can be inserted there with its template, operation type
        /// and optional delegate.
        /// </summary>
        public static Dictionary<Node, List<NodeOperation>> NodeLookup
        {
            get
            {
                if (_nodeLookup == null)
                {
                    // setupNodeLookup assigns _nodeLookup itself, so the field is non-null after
                    // this call.
                    setupNodeLookup();
                }
                return _nodeLookup;
            }
        }

        /// <summary>
        /// Shows a modal Yes/No box and turns the answer into a bool. Only an explicit Yes yields
        /// true; No or closing the box yields false.
        /// </summary>
        private static bool ZALRANEXMessageBoxYesNo(string text, string title)
        {
            bool returnVal = false;

            // MessageBox.Show blocks until the user answers, so the operation delegates that call
            // this pause mid-edit, after the new node is already in the document.
            if (MessageBox.Show(text, title, MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                returnVal = true;
            }

             return returnVal;
        }

        /// <summary>
        /// Fills the table with ten keys: gruppo_logico, riferimento_oi, box_ancorato, spaziale,
        /// tabella, immagine, spaziatore, blocco_testo, paragrafo and elemento. Each key is given a
        /// fresh operation list that is filled before the pair is added. Dictionary.Add throws
        /// ArgumentException on a key that compares equal to one already present, so every target
        /// element needs a distinct entry.
        /// </summary>
        private static void setupNodeLookup()
        {
            // A new dictionary is created on every call, so a second call would discard the first
            // table rather than merge into it.
            _nodeLookup = new Dictionary<Node, List<NodeOperation>>();

            /*...Determine the AFTER action for node(aka insert the new node after this node).*/
            /*...Here is where we determine whether a node can have a gruppo logico that is after it.  
                  If that is the case, then we dont want to insert the node after an image,
                  we want to insert the node after the gruppo logico and within an elemento, 
                  that sits withint a sequenza*/
            #region insert_node_after
            /*
             * 1 Gruppo logico
             */
            var insert_node_after_gruppo_logico_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("gruppo_logico", true) , new List<NodeOperation>());
            // Inserting a gruppo_logico relative to a gruppo_logico. This delegate does not run
            // templateParser; it wraps and places the text itself.
            NodeOperation insert_node_after_gruppo_logico_GRUPPO_LOGICO = new NodeOperation();
            insert_node_after_gruppo_logico_GRUPPO_LOGICO.NodeName = "gruppo_logico";
            // The {0} here is never filled by this delegate, which uses newString as given or
            // wraps it in contenuto below.
            insert_node_after_gruppo_logico_GRUPPO_LOGICO.NodeTemplate = "_node(Replace[gruppo_logico]){0}";
            // to is the selected node, newString is the XML text of the node being inserted, and
            // nn supplies the template in the delegates that use one.
            insert_node_after_gruppo_logico_GRUPPO_LOGICO.Operation = (to, newString, nn) =>
            {
                XmlNode targetParent = null;
                // The parent name is lowered before the substring test, so a parent such as
                // Campo_GL_x counts as campo_gl. In that case the text goes in unwrapped under the
                // parent. Any other parent means the text is wrapped in contenuto and appended to
                // the grandparent.
                if (!to.ParentNode.LocalName.ToLower().Contains("campo_gl")) 
                {
                    newString = String.Format("<contenuto xmlns='http://new.webservice.namespace'>{0}</contenuto>", newString);
                    // Appending to the grandparent puts the new contenuto beside the parent that
                    // holds to, not inside it.
                    targetParent = to.ParentNode.ParentNode;
                }
                else
                {
                    targetParent = to.ParentNode;
                }
                // The node is created in to's owner document so it can be appended there without
                // an import step.
                XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                // For a non-element target nothing is inserted, but the ids and the prompt below
                // still run on the detached node.
                if (to.NodeType == XmlNodeType.Element)
                {
                    targetParent.AppendChild(contentNode);
                }

                // This delegate does not add the ns binding itself, so the XPath below depends on
                // the manager from GetNamespaceManagerFromXmlNode already defining ns.
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);

                // descendant-or-self matches the new node too, so a bare gruppo_logico passed in
                // the campo_gl case gets its own id renewed as well.
                var contentIds = contentNode.SelectNodes("descendant-or-self::ns:gruppo_logico", nm);

                //set new ID for gruppo_logico nodes in the new node
                foreach (XmlNode node in contentIds)
                {
                    // Only elements that already carry an id attribute are touched; none is
                    // created where it is missing.
                    var id = (XmlAttribute)node.SelectSingleNode("@id", nm);


                    if (id != null)
                    {
                        // Each match gets its own GUID, so copies of an existing group do not
                        // share the original's id.
                        id.Value = Guid.NewGuid().ToString();
                    }
                }

                //check to Ask whether to set new ID for all nodes with mode w or OI_ in the new node
                if (ZALRANEXMessageBoxYesNo(T["XML_MSG_OI_CNG_IDS"].CurrentValue, T["XML_MSG_OI_CNG_IDS_TITLE"].CurrentValue))
                {
                    //set all mode to 'w' for newly inserted node
                    foreach (XmlNode node in contentIds)
                    {
                        ((XmlElement)node).SetAttribute("mode", "w");
                    }
                    
                    //Renew all ID's for nodes with ids in the new content node being inserted
                    var insertedOIs = contentNode.SelectNodes("descendant-or-self::ns:riferimento_oi", nm);
                    // After a Yes, every riferimento_oi inside the new content gets a new id and
                    // mode w through RenewAllIdsInOI, which also renews the tabella ids below it.
                    foreach (XmlNode node in insertedOIs)
                    {
                        RenewAllIdsInOI(node);
                    } 
                }
            };
            insert_node_after_gruppo_logico_GRUPPO_LOGICO.OperationType = NodeOperationType.Add;
            // Registration order in this list is kept by List.Add; the lookup exposes the
            // operations in this order.
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_GRUPPO_LOGICO);
            /*
             * 2 riferimento OI (addAfter)
             */
            NodeOperation insert_node_after_gruppo_logico_RIFERIMENTO = new NodeOperation();
            // Inserting a riferimento_oi relative to a gruppo_logico.
            insert_node_after_gruppo_logico_RIFERIMENTO.NodeName = "riferimento_oi";
            // For templateParser the only token is node, so the result is the incoming text
            // wrapped in contenuto. For example, <riferimento_oi>…</riferimento_oi> becomes
            // <contenuto …><riferimento_oi>…</riferimento_oi></contenuto>.
            insert_node_after_gruppo_logico_RIFERIMENTO.NodeTemplate = "_node(Add[versione])<contenuto xmlns='http://new.webservice.namespace'>{0}</contenuto>";
            insert_node_after_gruppo_logico_RIFERIMENTO.OperationType = NodeOperationType.Add;
            insert_node_after_gruppo_logico_RIFERIMENTO.Operation = (to, newString, nn) =>
            {
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                // Binding ns here lets the XPath work whatever prefixes the document itself
                // declares.
                nm.AddNamespace("ns", "http://new.webservice.namespace");

                    // The template is read from nn, so the text that is parsed is the wrapped
                    // form, not the raw newString.
                    newString = templateParser(nn.NodeTemplate, newString);
                    XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                    if (to.NodeType == XmlNodeType.Element)
                    {
                        // versione[1] on the descendant axis takes the first versione in document
                        // order under to. The target must contain one, otherwise SelectSingleNode
                        // yields null and the append fails.
                        to.SelectSingleNode("descendant::ns:versione[1]", nm).AppendChild(contentNode);
                    }
                    // Prompt uses the singular message keys; only the inserted content's first
                    // riferimento_oi id is renewed, as RenewAllIdsInOI works on the first match.
                    if (ZALRANEXMessageBoxYesNo(T["XML_MSG_OI_CNG_ID"].CurrentValue, T["XML_MSG_OI_CNG_ID_TITLE"].CurrentValue))
                    {
                        // The wrapper contenuto is passed, and RenewAllIdsInOI finds the
                        // riferimento_oi inside it through descendant-or-self.
                        RenewAllIdsInOI(contentNode);
                    }
            };
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_RIFERIMENTO);
            /*
             * 3 blocco testo (addAfter)
             */
            NodeOperation insert_node_after_gruppo_logico_BLOCCO_TESTO = new NodeOperation();
            // Inserting a text block relative to a gruppo_logico creates a whole new
            // riferimento_oi that holds it.
            insert_node_after_gruppo_logico_BLOCCO_TESTO.NodeName = "blocco_testo";
            // Tokens id, date, node and typeoi fill {0} to {3}. That yields a new GUID as the id,
            // the current time as both modification and creation date, the incoming text as the
            // componente, and the default OI type as tipo.
            insert_node_after_gruppo_logico_BLOCCO_TESTO.NodeTemplate = "_id_date_node_typeoi(Add[versione])<contenuto xmlns='http://new.webservice.namespace'><riferimento_oi controllo='' mode='' xml:lang=''><id>{0}</id><versione>1</versione><stato_vita>None</stato_vita><stato_lavorazione>None</stato_lavorazione><data_modifica>{1}</data_modifica><data_creazione>{1}</data_creazione><tipo>{3}</tipo><categoria>None</categoria><descrizione/><riferimenti_ekb><codice>AAAA</codice></riferimenti_ekb><natura_OI xml:lang=''><flusso><componente>{2}</componente></flusso></natura_OI></riferimento_oi></contenuto>";
            insert_node_after_gruppo_logico_BLOCCO_TESTO.OperationType = NodeOperationType.Add;
            // Same steps as the riferimento_oi delegate above but with no id prompt; the id is
            // already fresh from the id token.
            insert_node_after_gruppo_logico_BLOCCO_TESTO.Operation = (to, newString, nn) =>
            {
                
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                nm.AddNamespace("ns", "http://new.webservice.namespace");
                // The same timestamp string fills both date fields, since {1} appears twice in the
                // template.
                newString = templateParser(nn.NodeTemplate, newString);
                XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                if (to.NodeType == XmlNodeType.Element)
                {
                    // As above, the target needs a versione descendant for the new content to be
                    // appended.
                    to.SelectSingleNode("descendant::ns:versione[1]", nm).AppendChild(contentNode);
                }
            };
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_BLOCCO_TESTO);
            /*
             * 4 tabella (addAfter)
             */
            NodeOperation insert_node_after_gruppo_logico_TABELLA = new NodeOperation();
            // tabella, box_ancorato and spaziatore below use the same template and delegate body
            // as blocco_testo, so each becomes a new riferimento_oi with the element as its
            // componente.
            insert_node_after_gruppo_logico_TABELLA.NodeName = "tabella";
            insert_node_after_gruppo_logico_TABELLA.NodeTemplate = "_id_date_node_typeoi(Add[versione])<contenuto xmlns='http://new.webservice.namespace'><riferimento_oi controllo='' mode='' xml:lang=''><id>{0}</id><versione>1</versione><stato_vita>None</stato_vita><stato_lavorazione>None</stato_lavorazione><data_modifica>{1}</data_modifica><data_creazione>{1}</data_creazione><tipo>{3}</tipo><categoria>None</categoria><descrizione/><riferimenti_ekb><codice>AAAA</codice></riferimenti_ekb><natura_OI xml:lang=''><flusso><componente>{2}</componente></flusso></natura_OI></riferimento_oi></contenuto>";
            insert_node_after_gruppo_logico_TABELLA.OperationType = NodeOperationType.Add;
            insert_node_after_gruppo_logico_TABELLA.Operation = (to, newString, nn) =>
            {
                
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                nm.AddNamespace("ns", "http://new.webservice.namespace");
                // The new riferimento_oi id comes from the id token; any tabella id inside the
                // inserted text is left as given.
                newString = templateParser(nn.NodeTemplate, newString);
                    XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                    if (to.NodeType == XmlNodeType.Element)
                    {
                        to.SelectSingleNode("descendant::ns:versione[1]", nm).AppendChild(contentNode);
                    }
            };
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_TABELLA);
            /*
             * 5 box ancorato (addAfter)
             */
            NodeOperation insert_node_after_gruppo_logico_BOX_ANCORATO = new NodeOperation();
            // Same new-riferimento_oi template and steps as blocco_testo, with box_ancorato as the
            // inserted element.
            insert_node_after_gruppo_logico_BOX_ANCORATO.NodeName = "box_ancorato";
            insert_node_after_gruppo_logico_BOX_ANCORATO.NodeTemplate = "_id_date_node_typeoi(Add[versione])<contenuto xmlns='http://new.webservice.namespace'><riferimento_oi controllo='' mode='' xml:lang=''><id>{0}</id><versione>1</versione><stato_vita>None</stato_vita><stato_lavorazione>None</stato_lavorazione><data_modifica>{1}</data_modifica><data_creazione>{1}</data_creazione><tipo>{3}</tipo><categoria>None</categoria><descrizione/><riferimenti_ekb><codice>AAAA</codice></riferimenti_ekb><natura_OI xml:lang=''><flusso><componente>{2}</componente></flusso></natura_OI></riferimento_oi></contenuto>";
            insert_node_after_gruppo_logico_BOX_ANCORATO.OperationType = NodeOperationType.Add;
            insert_node_after_gruppo_logico_BOX_ANCORATO.Operation = (to, newString, nn) =>
            {
                
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                nm.AddNamespace("ns", "http://new.webservice.namespace");
                // Same templateParser fill as blocco_testo: {0} id, {1} date, {2} incoming text,
                // {3} tipo.
                newString = templateParser(nn.NodeTemplate, newString);
                    XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                    if (to.NodeType == XmlNodeType.Element)
                    {
                        to.SelectSingleNode("descendant::ns:versione[1]", nm).AppendChild(contentNode);
                    }
            };
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_BOX_ANCORATO);
            /*
             * 6 spaziatore (addAfter)
             */
            NodeOperation insert_node_after_gruppo_logico_SPAZIATORE = new NodeOperation();
            // Same new-riferimento_oi template and steps as blocco_testo, with spaziatore as the
            // inserted element.
            insert_node_after_gruppo_logico_SPAZIATORE.NodeName = "spaziatore";
            insert_node_after_gruppo_logico_SPAZIATORE.NodeTemplate = "_id_date_node_typeoi(Add[versione])<contenuto xmlns='http://new.webservice.namespace'><riferimento_oi controllo='' mode='' xml:lang=''><id>{0}</id><versione>1</versione><stato_vita>None</stato_vita><stato_lavorazione>None</stato_lavorazione><data_modifica>{1}</data_modifica><data_creazione>{1}</data_creazione><tipo>{3}</tipo><categoria>None</categoria><descrizione/><riferimenti_ekb><codice>AAAA</codice></riferimenti_ekb><natura_OI xml:lang=''><flusso><componente>{2}</componente></flusso></natura_OI></riferimento_oi></contenuto>";
            insert_node_after_gruppo_logico_SPAZIATORE.OperationType = NodeOperationType.Add;
            insert_node_after_gruppo_logico_SPAZIATORE.Operation = (to, newString, nn) =>
            {
                
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                nm.AddNamespace("ns", "http://new.webservice.namespace");
                // Same templateParser fill as blocco_testo.
                newString = templateParser(nn.NodeTemplate, newString);
                    XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                    if (to.NodeType == XmlNodeType.Element)
                    {
                        to.SelectSingleNode("descendant::ns:versione[1]", nm).AppendChild(contentNode);
                    }
            };
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_SPAZIATORE);
            /*
             * 7 spaziale (addAfter)
             */
            NodeOperation insert_node_after_gruppo_logico_SPAZIALE = new NodeOperation();
            // spaziale differs from the entries above: its template places the incoming text, {2},
            // directly inside flusso without a componente wrapper.
            insert_node_after_gruppo_logico_SPAZIALE.NodeName = "spaziale";
            insert_node_after_gruppo_logico_SPAZIALE.NodeTemplate = "_id_date_node_typeoi(Add[versione])<contenuto xmlns='http://new.webservice.namespace'><riferimento_oi controllo='' mode='' xml:lang=''><id>{0}</id><versione>1</versione><stato_vita>None</stato_vita><stato_lavorazione>None</stato_lavorazione><data_modifica>{1}</data_modifica><data_creazione>{1}</data_creazione><tipo>{3}</tipo><categoria>None</categoria><descrizione/><riferimenti_ekb><codice>AAAA</codice></riferimenti_ekb><natura_OI xml:lang=''><flusso>{2}</flusso></natura_OI></riferimento_oi></contenuto>";
            insert_node_after_gruppo_logico_SPAZIALE.OperationType = NodeOperationType.Add;
            insert_node_after_gruppo_logico_SPAZIALE.Operation = (to, newString, nn) =>
            {
                
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                nm.AddNamespace("ns", "http://new.webservice.namespace");
                // Same id, date and tipo handling as blocco_testo; only the placement of {2}
                // differs.
                newString = templateParser(nn.NodeTemplate, newString);
                    XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                    if (to.NodeType == XmlNodeType.Element)
                    {
                        to.SelectSingleNode("descendant::ns:versione[1]", nm).AppendChild(contentNode);
                    }
            };
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_SPAZIALE);
            /*
             * 8 box_contenuto_atipico (addAfter)
             */
            NodeOperation insert_node_after_gruppo_logico_BOX_ATIPICO = new NodeOperation();
            // box_contenuto_atipico uses the same flusso-level placement as spaziale.
            insert_node_after_gruppo_logico_BOX_ATIPICO.NodeName = "box_contenuto_atipico";
            // No Operation delegate is set for this entry, so it carries only its name, template
            // and type.
            insert_node_after_gruppo_logico_BOX_ATIPICO.NodeTemplate = "_id_date_node_typeoi(Add[versione])<contenuto xmlns='http://new.webservice.namespace'><riferimento_oi controllo='' mode='' xml:lang=''><id>{0}</id><versione>1</versione><stato_vita>None</stato_vita><stato_lavorazione>None</stato_lavorazione><data_modifica>{1}</data_modifica><data_creazione>{1}</data_creazione><tipo>{3}</tipo><categoria>None</categoria><descrizione/><riferimenti_ekb><codice>AAAA</codice></riferimenti_ekb><natura_OI xml:lang=''><flusso>{2}</flusso></natura_OI></riferimento_oi></contenuto>";
            insert_node_after_gruppo_logico_BOX_ATIPICO.OperationType = NodeOperationType.Add;
            insert_node_after_gruppo_logico_Valuepair.Value.Add(insert_node_after_gruppo_logico_BOX_ATIPICO);
            
            // The gruppo_logico key is added only after all eight operations are in its list.
            _nodeLookup.Add(insert_node_after_gruppo_logico_Valuepair.Key, insert_node_after_gruppo_logico_Valuepair.Value);
            
            /*
             * 2 riferimento OI
             */
            var insert_node_after_riferimento_oi_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("riferimento_oi", true), new List<NodeOperation>());
            // Inserting a gruppo_logico after a riferimento_oi places it as a sibling of to's
            // parent inside the versione ancestor.
            NodeOperation insert_node_after_riferimento_oi_GRUPPO_LOGICO = new NodeOperation();
            insert_node_after_riferimento_oi_GRUPPO_LOGICO.NodeName = "gruppo_logico";
            insert_node_after_riferimento_oi_GRUPPO_LOGICO.NodeTemplate = "_node(Add[versione])<contenuto xmlns='http://new.webservice.namespace'>{0}</contenuto>";
            insert_node_after_riferimento_oi_GRUPPO_LOGICO.OperationType = NodeOperationType.Add;
            insert_node_after_riferimento_oi_GRUPPO_LOGICO.Operation = (to, newString, nn) =>
            {
                
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                nm.AddNamespace("ns", "http://new.webservice.namespace");
                // Only the node token is present, so the incoming text is wrapped in contenuto.
                newString = templateParser(nn.NodeTemplate, newString);
                    XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                    if (to.NodeType == XmlNodeType.Element)
                    {
                        // InsertAfter requires to.ParentNode to be a direct child of the versione
                        // found. Otherwise the call throws ArgumentException; if there is no
                        // versione ancestor, the result is null and the call fails.
                        to.SelectSingleNode("ancestor::ns:versione", nm).InsertAfter(contentNode, to.ParentNode);
                    }

                    // Renews gruppo_logico ids and handles the prompt exactly as the
                    // gruppo_logico-on-gruppo_logico delegate does, but on the wrapped content.
                    var nodeIds = contentNode.SelectNodes("descendant-or-self::ns:gruppo_logico", nm);

                    //set new ID for gruppo_logico nodes in the new node
                    foreach (XmlNode node in nodeIds)
                    {
                        var id = (XmlAttribute)node.SelectSingleNode("@id", nm);


                        if (id != null)
                        {
                            id.Value = Guid.NewGuid().ToString();
                        }
                    }

                    //check to Ask whether to set new ID for all nodes with mode w or OI_ in the new node
                    if (ZALRANEXMessageBoxYesNo(T["XML_MSG_OI_CNG_IDS"].CurrentValue, T["XML_MSG_OI_CNG_IDS_TITLE"].CurrentValue))
                    {
                        //set all mode to 'w' for newly inserted node
                        foreach (XmlNode node in nodeIds)
                        {
                            ((XmlElement)node).SetAttribute("mode", "w");
                        }
                        
                        //Renew all ID's for nodes with ids in the new content node being inserted
                        var insertedOIs = contentNode.SelectNodes("descendant-or-self::ns:riferimento_oi", nm);
                        // After a Yes, each riferimento_oi inside the inserted groups is renewed
                        // separately.
                        foreach (XmlNode node in insertedOIs)
                        {
                            RenewAllIdsInOI(node);
                        }
                    }
            };
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_GRUPPO_LOGICO);

            NodeOperation insert_node_after_riferimento_oi_RIFERIMENTO = new NodeOperation();
            // Inserting a riferimento_oi relative to another riferimento_oi, with two outcomes
            // depending on whether a versione encloses the target.
            insert_node_after_riferimento_oi_RIFERIMENTO.NodeName = "riferimento_oi";
            insert_node_after_riferimento_oi_RIFERIMENTO.NodeTemplate = "_node(Add[versione])<contenuto xmlns='http://new.webservice.namespace'>{0}</contenuto>";
            insert_node_after_riferimento_oi_RIFERIMENTO.OperationType = NodeOperationType.Add;
            insert_node_after_riferimento_oi_RIFERIMENTO.Operation = (to, newString, nn) =>
            {
                
                var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(to);
                nm.AddNamespace("ns", "http://new.webservice.namespace");

                // This raw parse of newString is what the else branch uses. The if branch replaces
                // it with a parse of the templated text.
                XmlNode contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);
                if (to.NodeType == XmlNodeType.Element)
                {

                    // [1] on the ancestor axis counts from the nearest ancestor, so this is the
                    // closest enclosing versione.
                    var verNode = to.SelectSingleNode("ancestor::ns:versione[1]", nm);
                    if (verNode != null)
                    {
                            // The template wraps the incoming text in contenuto before it is
                            // parsed again.
                            newString = templateParser(nn.NodeTemplate, newString);
                        contentNode = ZALRANEX.Utils.NodeFromString(newString, to.OwnerDocument);

                            // As in the gruppo_logico case, to.ParentNode must be a direct child
                            // of verNode for InsertAfter to succeed.
                            verNode.InsertAfter(contentNode, to.ParentNode);

                            if (ZALRANEXMessageBoxYesNo(T["XML_MSG_OI_CNG_ID"].CurrentValue, T["XML_MSG_OI_CNG_ID_TITLE"].CurrentValue))
                            {
                                RenewAllIdsInOI(contentNode);
                            }
                    }
                    else
                    {
                        //means we are just inserting an oi node directly after another.
                        //Puts this node in an oi node just inserted and returns it to front end. Because front end only deals with overwrites to node being requested

                        to.InnerXml = contentNode.InnerXml;
                        
                    }
                }
            };
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_RIFERIMENTO);

            //for all content paragraph insertions into an OI  When Add is used, XML Server replaces the value of the element spaziale/natura_OI/flusso for OI of type RIGA_STAMPATA with the value of the OP Add and it replaces the element natura_OI for OI paragrafo_tetratopici with "al contenuto above".

            NodeOperation insert_node_after_riferimento_oi_BLOCCO_TESTO = new NodeOperation();
            // The next four entries set no delegate. Their templates wrap the incoming text in a
            // componente element under the Add[flusso] prefix, which templateParser skips.
            insert_node_after_riferimento_oi_BLOCCO_TESTO.NodeName = "blocco_testo";
            // With only the node token, templateParser turns <x/> into <componente
            // …><x/></componente>.
            insert_node_after_riferimento_oi_BLOCCO_TESTO.NodeTemplate = "_node(Add[flusso])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_riferimento_oi_BLOCCO_TESTO.OperationType = NodeOperationType.Add;
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_BLOCCO_TESTO);

            NodeOperation insert_node_after_riferimento_oi_TABELLA = new NodeOperation();
            insert_node_after_riferimento_oi_TABELLA.NodeName = "tabella";
            // Same componente wrapper and Add type as blocco_testo.
            insert_node_after_riferimento_oi_TABELLA.NodeTemplate = "_node(Add[flusso])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_riferimento_oi_TABELLA.OperationType = NodeOperationType.Add;
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_TABELLA);
            
            NodeOperation insert_node_after_riferimento_oi_BOX_ANCORATO = new NodeOperation();
            insert_node_after_riferimento_oi_BOX_ANCORATO.NodeName = "box_ancorato";
            // Same componente wrapper and Add type as blocco_testo.
            insert_node_after_riferimento_oi_BOX_ANCORATO.NodeTemplate = "_node(Add[flusso])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_riferimento_oi_BOX_ANCORATO.OperationType = NodeOperationType.Add;
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_BOX_ANCORATO);

            NodeOperation insert_node_after_riferimento_oi_SPAZIATORE = new NodeOperation();
            insert_node_after_riferimento_oi_SPAZIATORE.NodeName = "spaziatore";
            // Same componente wrapper and Add type as blocco_testo.
            insert_node_after_riferimento_oi_SPAZIATORE.NodeTemplate = "_node(Add[flusso])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_riferimento_oi_SPAZIATORE.OperationType = NodeOperationType.Add;
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_SPAZIATORE);

            NodeOperation insert_node_after_riferimento_oi_SPAZIALE = new NodeOperation();
            // spaziale and box_contenuto_atipico instead wrap the text in a natura_OI element with
            // an empty xml:lang and use the Replace type.
            insert_node_after_riferimento_oi_SPAZIALE.NodeName = "spaziale";
            insert_node_after_riferimento_oi_SPAZIALE.NodeTemplate = "_node(Replace[natura_oi])<natura_OI xmlns='http://new.webservice.namespace' xml:lang=''>{0}</natura_OI>";
            // Replace, not Add, is the type for both natura_OI entries.
            insert_node_after_riferimento_oi_SPAZIALE.OperationType = NodeOperationType.Replace;
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_SPAZIALE);

            NodeOperation insert_node_after_riferimento_oi_BOX_ATIPICO = new NodeOperation();
            // Same natura_OI wrapper and Replace type as spaziale.
            insert_node_after_riferimento_oi_BOX_ATIPICO.NodeName = "box_contenuto_atipico";
            insert_node_after_riferimento_oi_BOX_ATIPICO.NodeTemplate = "_node(Replace[natura_oi])<natura_OI xmlns='http://new.webservice.namespace' xml:lang=''>{0}</natura_OI>";
            insert_node_after_riferimento_oi_BOX_ATIPICO.OperationType = NodeOperationType.Replace;
            insert_node_after_riferimento_oi_Valuepair.Value.Add(insert_node_after_riferimento_oi_BOX_ATIPICO);
            // The riferimento_oi key is complete with eight operations.
            _nodeLookup.Add(insert_node_after_riferimento_oi_Valuepair.Key, insert_node_after_riferimento_oi_Valuepair.Value);
            /*
             * 5 box ancorato
             */
            var insert_node_after_box_ancorato_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("box_ancorato", true), new List<NodeOperation>());
            NodeOperation insert_node_after_box_ancorato_BOX_ANCORATO = new NodeOperation();
            insert_node_after_box_ancorato_BOX_ANCORATO.NodeName = "box_ancorato";
            // box_ancorato, blocco_testo and spaziatore wrap the text in componente and use
            // InsertAfter.
            insert_node_after_box_ancorato_BOX_ANCORATO.NodeTemplate = "_node(InsertAfter[box_ancorato])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_box_ancorato_BOX_ANCORATO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_box_ancorato_Valuepair.Value.Add(insert_node_after_box_ancorato_BOX_ANCORATO);

            NodeOperation insert_node_after_box_ancorato_BLOCCO_TESTO = new NodeOperation();
            insert_node_after_box_ancorato_BLOCCO_TESTO.NodeName = "blocco_testo";
            insert_node_after_box_ancorato_BLOCCO_TESTO.NodeTemplate = "_node(InsertAfter[box_ancorato])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_box_ancorato_BLOCCO_TESTO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_box_ancorato_Valuepair.Value.Add(insert_node_after_box_ancorato_BLOCCO_TESTO);
            
            NodeOperation insert_node_after_box_ancorato_TABELLA = new NodeOperation();
            insert_node_after_box_ancorato_TABELLA.NodeName = "tabella";
            // tabella alone uses the InsertTableAfter type and matching prefix, still with the
            // componente wrapper.
            insert_node_after_box_ancorato_TABELLA.NodeTemplate = "_node(InsertTableAfter[box_ancorato])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_box_ancorato_TABELLA.OperationType = NodeOperationType.InsertTableAfter;
            insert_node_after_box_ancorato_Valuepair.Value.Add(insert_node_after_box_ancorato_TABELLA);
            
            NodeOperation insert_node_after_box_ancorato_SPAZIATORE = new NodeOperation();
            insert_node_after_box_ancorato_SPAZIATORE.NodeName = "spaziatore";
            insert_node_after_box_ancorato_SPAZIATORE.NodeTemplate = "_node(InsertAfter[box_ancorato])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_box_ancorato_SPAZIATORE.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_box_ancorato_Valuepair.Value.Add(insert_node_after_box_ancorato_SPAZIATORE);


            NodeOperation insert_node_after_box_ancorato_IMMAGINE = new NodeOperation();
            insert_node_after_box_ancorato_IMMAGINE.NodeName = "immagine";
            // An image replaces rather than follows the box, wrapped in contenuto with the Replace
            // type.
            insert_node_after_box_ancorato_IMMAGINE.NodeTemplate = "_node(Replace[contenuto])<contenuto xmlns='http://new.webservice.namespace'>{0}</contenuto>";
            insert_node_after_box_ancorato_IMMAGINE.OperationType = NodeOperationType.Replace;
            insert_node_after_box_ancorato_Valuepair.Value.Add(insert_node_after_box_ancorato_IMMAGINE);

            // The box_ancorato key holds five operations.
            _nodeLookup.Add(insert_node_after_box_ancorato_Valuepair.Key, insert_node_after_box_ancorato_Valuepair.Value);
            /*
             * 7 spaziale
             */
            var insert_node_after_spaziale_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("spaziale", true), new List<NodeOperation>());
            NodeOperation insert_node_after_spaziale_SPAZIALE = new NodeOperation();
            insert_node_after_spaziale_SPAZIALE.NodeName = "spaziale";
            // The spaziale and box_contenuto_atipico entries pass the incoming text unwrapped,
            // since {0} is the whole body after the prefix.
            insert_node_after_spaziale_SPAZIALE.NodeTemplate = "_node(Replace[spaziale]){0}";
            insert_node_after_spaziale_SPAZIALE.OperationType = NodeOperationType.Replace;
            insert_node_after_spaziale_Valuepair.Value.Add(insert_node_after_spaziale_SPAZIALE);

            NodeOperation insert_node_after_spaziale_BOX_ATIPICO = new NodeOperation();
            insert_node_after_spaziale_BOX_ATIPICO.NodeName = "box_contenuto_atipico";
            insert_node_after_spaziale_BOX_ATIPICO.NodeTemplate = "_node(Replace[spaziale]){0}";
            insert_node_after_spaziale_BOX_ATIPICO.OperationType = NodeOperationType.Replace;
            insert_node_after_spaziale_Valuepair.Value.Add(insert_node_after_spaziale_BOX_ATIPICO);

            NodeOperation insert_node_after_spaziale_BLOCCO_TESTO = new NodeOperation();
            insert_node_after_spaziale_BLOCCO_TESTO.NodeName = "blocco_testo";
            // blocco_testo, tabella, box_ancorato and spaziatore are wrapped as flusso then
            // componente, giving a flusso-shaped replacement.
            insert_node_after_spaziale_BLOCCO_TESTO.NodeTemplate = "_node(Replace[spaziale])<flusso xmlns='http://new.webservice.namespace'><componente>{0}</componente></flusso>";
            insert_node_after_spaziale_BLOCCO_TESTO.OperationType = NodeOperationType.Replace;
            insert_node_after_spaziale_Valuepair.Value.Add(insert_node_after_spaziale_BLOCCO_TESTO);

            NodeOperation insert_node_after_spaziale_TABELLA = new NodeOperation();
            insert_node_after_spaziale_TABELLA.NodeName = "tabella";
            insert_node_after_spaziale_TABELLA.NodeTemplate = "_node(Replace[spaziale])<flusso xmlns='http://new.webservice.namespace'><componente>{0}</componente></flusso>";
            insert_node_after_spaziale_TABELLA.OperationType = NodeOperationType.Replace;
            insert_node_after_spaziale_Valuepair.Value.Add(insert_node_after_spaziale_TABELLA);
            
            NodeOperation insert_node_after_spaziale_BOX_ANCORATO = new NodeOperation();
            insert_node_after_spaziale_BOX_ANCORATO.NodeName = "box_ancorato";
            insert_node_after_spaziale_BOX_ANCORATO.NodeTemplate = "_node(Replace[spaziale])<flusso xmlns='http://new.webservice.namespace'><componente>{0}</componente></flusso>";
            insert_node_after_spaziale_BOX_ANCORATO.OperationType = NodeOperationType.Replace;
            insert_node_after_spaziale_Valuepair.Value.Add(insert_node_after_spaziale_BOX_ANCORATO);

            NodeOperation insert_node_after_spaziale_SPAZIATORE = new NodeOperation();
            insert_node_after_spaziale_SPAZIATORE.NodeName = "spaziatore";
            insert_node_after_spaziale_SPAZIATORE.NodeTemplate = "_node(Replace[spaziale])<flusso xmlns='http://new.webservice.namespace'><componente>{0}</componente></flusso>";
            insert_node_after_spaziale_SPAZIATORE.OperationType = NodeOperationType.Replace;
            insert_node_after_spaziale_Valuepair.Value.Add(insert_node_after_spaziale_SPAZIATORE);
            // The spaziale key holds six operations.
            _nodeLookup.Add(insert_node_after_spaziale_Valuepair.Key, insert_node_after_spaziale_Valuepair.Value);

            
            /*
             * 4 tabella
             */
            var insert_node_after_tabella_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("tabella", true), new List<NodeOperation>());
            NodeOperation insert_node_after_tabella_SPAZIATORE = new NodeOperation();
            insert_node_after_tabella_SPAZIATORE.NodeName = "spaziatore";
            // spaziatore, box_ancorato and blocco_testo use InsertAfter; tabella uses
            // InsertTableAfter.
            insert_node_after_tabella_SPAZIATORE.NodeTemplate = "_node(InsertAfter[tabella])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_tabella_SPAZIATORE.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_tabella_Valuepair.Value.Add(insert_node_after_tabella_SPAZIATORE);

            NodeOperation insert_node_after_tabella_TABELLA = new NodeOperation();
            insert_node_after_tabella_TABELLA.NodeName = "tabella";
            // Table-after-table is registered with InsertTableAfter, as in every key where a
            // tabella can follow.
            insert_node_after_tabella_TABELLA.NodeTemplate = "_node(InsertTableAfter[tabella])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_tabella_TABELLA.OperationType = NodeOperationType.InsertTableAfter;
            insert_node_after_tabella_Valuepair.Value.Add(insert_node_after_tabella_TABELLA);

            NodeOperation insert_node_after_tabella_BOX_ANCORATO = new NodeOperation();
            insert_node_after_tabella_BOX_ANCORATO.NodeName = "box_ancorato";
            insert_node_after_tabella_BOX_ANCORATO.NodeTemplate = "_node(InsertAfter[tabella])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_tabella_BOX_ANCORATO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_tabella_Valuepair.Value.Add(insert_node_after_tabella_BOX_ANCORATO);

            NodeOperation insert_node_after_tabella_BLOCCO_TESTO = new NodeOperation();
            insert_node_after_tabella_BLOCCO_TESTO.NodeName = "blocco_testo";
            insert_node_after_tabella_BLOCCO_TESTO.NodeTemplate = "_node(InsertAfter[tabella])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_tabella_BLOCCO_TESTO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_tabella_Valuepair.Value.Add(insert_node_after_tabella_BLOCCO_TESTO);
            // The tabella key holds four operations.
            _nodeLookup.Add(insert_node_after_tabella_Valuepair.Key, insert_node_after_tabella_Valuepair.Value);
            /*
             * 6 immagine
             */
            var insert_node_after_immagine_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("immagine", true), new List<NodeOperation>());
            NodeOperation insert_node_after_immagine_IMMAGINE = new NodeOperation();
            insert_node_after_immagine_IMMAGINE.NodeName = "immagine";
            // Image-on-image passes the incoming text bare as the replacement.
            insert_node_after_immagine_IMMAGINE.NodeTemplate = "_node(Replace[immagine]){0}";
            insert_node_after_immagine_IMMAGINE.OperationType = NodeOperationType.Replace;
            insert_node_after_immagine_Valuepair.Value.Add(insert_node_after_immagine_IMMAGINE);

            NodeOperation insert_node_after_immagine_BLOCCO_TESTO = new NodeOperation();
            insert_node_after_immagine_BLOCCO_TESTO.NodeName = "blocco_testo";
            // Text, table and spacer replacements are wrapped in flusso_testo then componente,
            // unlike the flusso wrapper used under spaziale.
            insert_node_after_immagine_BLOCCO_TESTO.NodeTemplate = "_node(Replace[immagine])<flusso_testo xmlns='http://new.webservice.namespace'><componente>{0}</componente></flusso_testo>";
            insert_node_after_immagine_BLOCCO_TESTO.OperationType = NodeOperationType.Replace;
            insert_node_after_immagine_Valuepair.Value.Add(insert_node_after_immagine_BLOCCO_TESTO);
            
            NodeOperation insert_node_after_immagine_TABELLA = new NodeOperation();
            insert_node_after_immagine_TABELLA.NodeName = "tabella";
            insert_node_after_immagine_TABELLA.NodeTemplate = "_node(Replace[immagine])<flusso_testo xmlns='http://new.webservice.namespace'><componente>{0}</componente></flusso_testo>";
            insert_node_after_immagine_TABELLA.OperationType = NodeOperationType.Replace;
            insert_node_after_immagine_Valuepair.Value.Add(insert_node_after_immagine_TABELLA);
            
            NodeOperation insert_node_after_immagine_SPAZIATORE = new NodeOperation();
            insert_node_after_immagine_SPAZIATORE.NodeName = "spaziatore";
            insert_node_after_immagine_SPAZIATORE.NodeTemplate = "_node(Replace[immagine])<flusso_testo xmlns='http://new.webservice.namespace'><componente>{0}</componente></flusso_testo>";
            insert_node_after_immagine_SPAZIATORE.OperationType = NodeOperationType.Replace;
            insert_node_after_immagine_Valuepair.Value.Add(insert_node_after_immagine_SPAZIATORE);
            // The immagine key holds three operations.
            _nodeLookup.Add(insert_node_after_immagine_Valuepair.Key, insert_node_after_immagine_Valuepair.Value);
            /*
             * 6 spaziatore
             */
            var insert_node_after_spaziatore_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("spaziatore", true), new List<NodeOperation>());
            NodeOperation insert_node_after_spaziatore_SPAZIATORE = new NodeOperation();
            insert_node_after_spaziatore_SPAZIATORE.NodeName = "spaziatore";
            insert_node_after_spaziatore_SPAZIATORE.NodeTemplate = "_node(InsertAfter[spaziatore])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_spaziatore_SPAZIATORE.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_spaziatore_Valuepair.Value.Add(insert_node_after_spaziatore_SPAZIATORE);

            NodeOperation insert_node_after_spaziatore_BLOCCO_TESTO = new NodeOperation();
            insert_node_after_spaziatore_BLOCCO_TESTO.NodeName = "blocco_testo";
            insert_node_after_spaziatore_BLOCCO_TESTO.NodeTemplate = "_node(InsertAfter[spaziatore])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_spaziatore_BLOCCO_TESTO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_spaziatore_Valuepair.Value.Add(insert_node_after_spaziatore_BLOCCO_TESTO);
            
            NodeOperation insert_node_after_spaziatore_TABELLA = new NodeOperation();
            insert_node_after_spaziatore_TABELLA.NodeName = "tabella";
            // tabella again uses InsertTableAfter while the other three use InsertAfter.
            insert_node_after_spaziatore_TABELLA.NodeTemplate = "_node(InsertTableAfter[spaziatore])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_spaziatore_TABELLA.OperationType = NodeOperationType.InsertTableAfter;
            insert_node_after_spaziatore_Valuepair.Value.Add(insert_node_after_spaziatore_TABELLA);

            NodeOperation insert_node_after_spaziatore_BOX_ANCORATO = new NodeOperation();
            insert_node_after_spaziatore_BOX_ANCORATO.NodeName = "box_ancorato";
            insert_node_after_spaziatore_BOX_ANCORATO.NodeTemplate = "_node(InsertAfter[spaziatore])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_spaziatore_BOX_ANCORATO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_spaziatore_Valuepair.Value.Add(insert_node_after_spaziatore_BOX_ANCORATO);

            // The spaziatore key holds four operations.
            _nodeLookup.Add(insert_node_after_spaziatore_Valuepair.Key, insert_node_after_spaziatore_Valuepair.Value);
            /*
             * 3 blocco testo
             */
            var insert_node_after_blocco_testo_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("blocco_testo", true), new List<NodeOperation>());
            NodeOperation insert_node_after_blocco_testo_SPAZIATORE = new NodeOperation();
            insert_node_after_blocco_testo_SPAZIATORE.NodeName = "spaziatore";
            insert_node_after_blocco_testo_SPAZIATORE.NodeTemplate = "_node(InsertAfter[blocco_testo])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_blocco_testo_SPAZIATORE.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_blocco_testo_Valuepair.Value.Add(insert_node_after_blocco_testo_SPAZIATORE);

            NodeOperation insert_node_after_blocco_testo_BLOCCO_TESTO = new NodeOperation();
            insert_node_after_blocco_testo_BLOCCO_TESTO.NodeName = "blocco_testo";
            insert_node_after_blocco_testo_BLOCCO_TESTO.NodeTemplate = "_node(InsertAfter[blocco_testo])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_blocco_testo_BLOCCO_TESTO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_blocco_testo_Valuepair.Value.Add(insert_node_after_blocco_testo_BLOCCO_TESTO);
            
            NodeOperation insert_node_after_blocco_testo_TABELLA = new NodeOperation();
            insert_node_after_blocco_testo_TABELLA.NodeName = "tabella";
            // tabella uses InsertTableAfter; spaziatore, blocco_testo and box_ancorato use
            // InsertAfter.
            insert_node_after_blocco_testo_TABELLA.NodeTemplate = "_node(InsertTableAfter[blocco_testo])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_blocco_testo_TABELLA.OperationType = NodeOperationType.InsertTableAfter;
            insert_node_after_blocco_testo_Valuepair.Value.Add(insert_node_after_blocco_testo_TABELLA);

            NodeOperation insert_node_after_blocco_testo_BOX_ANCORATO = new NodeOperation();
            insert_node_after_blocco_testo_BOX_ANCORATO.NodeName = "box_ancorato";
            insert_node_after_blocco_testo_BOX_ANCORATO.NodeTemplate = "_node(InsertAfter[blocco_testo])<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
            insert_node_after_blocco_testo_BOX_ANCORATO.OperationType = NodeOperationType.InsertAfter;
            insert_node_after_blocco_testo_Valuepair.Value.Add(insert_node_after_blocco_testo_BOX_ANCORATO);


            //Add / insert after inside of a paragraph.
            NodeOperation insert_node_after_blocco_testo_PARAGRAFO = new NodeOperation();
            insert_node_after_blocco_testo_PARAGRAFO.NodeName = "paragrafo";
            // A paragrafo is passed through bare, since {0} is the whole body.
            insert_node_after_blocco_testo_PARAGRAFO.NodeTemplate = "_node(Add[paragrafo]){0}";
            insert_node_after_blocco_testo_PARAGRAFO.OperationType = NodeOperationType.Add;
            insert_node_after_blocco_testo_Valuepair.Value.Add(insert_node_after_blocco_testo_PARAGRAFO);


            //elements are wrapped in a paragraph
            NodeOperation insert_node_after_blocco_testo_ELEMENT = new NodeOperation();
            insert_node_after_blocco_testo_ELEMENT.NodeName = "elemento";
            // An elemento is wrapped in a paragrafo whose tipo attribute is None, so it arrives as
            // a whole paragraph, and it is registered with the Add type.
            insert_node_after_blocco_testo_ELEMENT.NodeTemplate = "_node(Replace[paragrafo])<paragrafo xmlns='http://new.webservice.namespace' tipo=\"None\">{0}</paragrafo>";
            insert_node_after_blocco_testo_ELEMENT.OperationType = NodeOperationType.Add;
            insert_node_after_blocco_testo_Valuepair.Value.Add(insert_node_after_blocco_testo_ELEMENT);

            // The blocco_testo key holds six operations.
            _nodeLookup.Add(insert_node_after_blocco_testo_Valuepair.Key, insert_node_after_blocco_testo_Valuepair.Value);
            #endregion

            #region addAfter_node
            /*...Determine the AFTER action for node(which node to insert after)...*/
            var add_after_paragrafo_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("paragrafo", true), new List<NodeOperation>());
            NodeOperation add_after_paragrafo_PARAGRAFO = new NodeOperation();
            add_after_paragrafo_PARAGRAFO.NodeName = "paragrafo";
            // AddAfter is used only here, for a paragraph following a paragraph; the text passes
            // bare.
            add_after_paragrafo_PARAGRAFO.NodeTemplate = "_node(AddAfter[paragrafo]){0}";
            add_after_paragrafo_PARAGRAFO.OperationType = NodeOperationType.AddAfter;
            add_after_paragrafo_Valuepair.Value.Add(add_after_paragrafo_PARAGRAFO);   

            NodeOperation add_after_paragrafo_ELEMENT = new NodeOperation();
            add_after_paragrafo_ELEMENT.NodeName = "elemento";
            // elemento is passed bare with the Add type.
            add_after_paragrafo_ELEMENT.NodeTemplate = "_node(Add[elemento]){0}";
            add_after_paragrafo_ELEMENT.OperationType = NodeOperationType.Add;
            add_after_paragrafo_Valuepair.Value.Add(add_after_paragrafo_ELEMENT);
         
            _nodeLookup.Add(add_after_paragrafo_Valuepair.Key, add_after_paragrafo_Valuepair.Value);

            // Tenth and last key: an elemento selection accepts only another elemento, passed bare
            // with Add.
            var add_after_elemento_Valuepair = new KeyValuePair<Node, List<NodeOperation>>(new Node("elemento", true), new List<NodeOperation>());
            NodeOperation add_after_elemento_ELEMENT = new NodeOperation();
            add_after_elemento_ELEMENT.NodeName = "elemento";
            add_after_elemento_ELEMENT.NodeTemplate = "_node(Add[elemento]){0}";
            add_after_elemento_ELEMENT.OperationType = NodeOperationType.Add;
            add_after_elemento_Valuepair.Value.Add(add_after_elemento_ELEMENT);

            _nodeLookup.Add(add_after_elemento_Valuepair.Key, add_after_elemento_Valuepair.Value);
            #endregion
        }

        /// <summary>
        /// Fills a template of the form _tok_tok(prefix)body. The token list before the first (
        /// chooses the values, the text up to the first ) is dropped, and the rest is formatted
        /// with the values in token order. For example,
        /// _id_date_node_typeoi(Add[versione])…{0}…{1}…{2}…{3} gives {0} a new GUID, {1} the
        /// current time, {2} newNode and {3} the Tipo_OI_Default setting.
        /// </summary>
        private static string templateParser(string template, string newNode)
        {
            //remove text before op and after closing )
            int opIndexOf = template.IndexOf("(");
            // The template must contain ( at index 0 or later; with none, IndexOf returns -1 and
            // Substring(0, -1) throws ArgumentOutOfRangeException.
            int cpIndexOf = template.IndexOf(")");
            

            // Splitting on underscore with empty entries removed turns _id_date_node_typeoi into
            // id, date, node, typeoi, and _node into a single node token.
            var nodeToks = template.Substring(0, opIndexOf).Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            //nodeToks now in the format [id, date, node, typeoi]
            for (var i = 0; i < nodeToks.Length;i++)
            {
                // Tokens are compared in lower case, so _Node_ and _node_ both match.
                var curTok = nodeToks[i].ToLower().Replace("_", "");
                
                //if(Id) replace with id, else if node, then we are replacing with the node provided, else if dat replace with the data stamp
                if (curTok.Equals("id")){
                    // Each id token gets its own GUID, so two id tokens in one template would
                    // receive different values.
                    nodeToks[i] = Guid.NewGuid().ToString();
                }
                else if (curTok.Equals("node"))
                {
                    // newNode goes in as a format argument, not as format text, so braces inside
                    // the XML are not read as placeholders.
                    nodeToks[i] = newNode;  
                }
                else if (curTok.Equals("date"))
                {
                    // DateTime.Now.ToString uses the current culture's general date format, so the
                    // stored date text depends on the machine settings.
                    nodeToks[i] = DateTime.Now.ToString();
                }
                else if (curTok.Equals("typeoi"))
                {
                    // This is the only step that reads Settings, so templates without typeoi never
                    // resolve the settings service.
                    nodeToks[i] = Settings["Tipo_OI_Default"];
                }
            }
            // The string array is passed as the format argument list, so token i fills placeholder
            // {i}. A token that matches none of the four names stays as its own text.
            return String.Format(template.Substring(template.IndexOf(")") +1), nodeToks);            
        }

        

        /// <summary>
        /// Gives the first riferimento_oi at or below oiNode mode w and a new GUID id, then new
        /// GUIDs for the id attributes of every tabella beneath oiNode. It returns without changes
        /// when no riferimento_oi, or no riferimento_oi with an id child, is found.
        /// </summary>
        private static void RenewAllIdsInOI(XmlNode oiNode)
        {

            var nm = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(oiNode);
            // The ns binding is added here too, so callers can pass any node from the document or
            // a detached fragment created in it.
            nm.AddNamespace("ns", "http://new.webservice.namespace");
            // descendant-or-self lets callers pass either the riferimento_oi itself or a wrapper
            // such as contenuto.
            var riferimentoOiNode = oiNode.SelectSingleNode("descendant-or-self::ns:riferimento_oi", nm);

            if (riferimentoOiNode == null)
            {
                return;
            }

            // This takes the first id child of any matching riferimento_oi in document order,
            // which is usually the one found above.
            var oiID = oiNode.SelectSingleNode("descendant-or-self::ns:riferimento_oi/ns:id", nm);

            if (oiID == null)
            {
                return;
            }

            ((XmlElement)riferimentoOiNode).SetAttribute("mode", "w");
            // Only this first id is changed; nested riferimento_oi elements keep their ids here
            // unless renewed by their own call.
            oiID.InnerText = Guid.NewGuid().ToString();

            //rewrite tabella ids
            var tableNodes = oiNode.SelectNodes("descendant::ns:tabella", nm);


            // The tabella search covers every descendant of oiNode, including those in nested
            // riferimento_oi elements. Tables without an id attribute are skipped.
            foreach (XmlNode node in tableNodes)
            {
                var id = (XmlAttribute)node.SelectSingleNode("@id", nm);


                if (id != null)
                {
                    id.Value = Guid.NewGuid().ToString();
                }
            }
        }
    }
}
