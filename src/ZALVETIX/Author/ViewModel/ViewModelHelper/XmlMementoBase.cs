/*
 * Document view model that keeps an XmlDocument inside a WPF XmlDataProvider, validates it against
 * a schema set shared by all instances, searches it and records undo history. Setting Document
 * replaces the provider's document when its XML differs, attaches the schemas and node change
 * handlers, and queues a background traversal and validation. Value changes and removals
 * revalidate, and insertions do so while CanValidate is set. NodeChanging stores a Memento in
 * History before each value change. Choosing a row in the error or search list sets CurrentError.
 */
using ZALVETIX.Author.Plugin.ViewModel;
using ZALRANEX.GenericUndoRedo;
using MVVm.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using System.Xml.Schema;
using ZALRANEX;
using ZALVETIX.Author.Plugin.Artifacts.XML;
using Environment = System.Environment;
using System.Windows.Threading;
using Microsoft.Win32;
using ZALRANEX.Plugin.DI;

namespace ZALVETIX.Author.ViewModel.ViewModelHelper
{
    public class XmlMementoBase : DocumentViewModelBase, IDocumentOwner
    {
        /// <summary>
        /// Static, so the first instance that reads SchemaSet builds it, and every instance and
        /// document shares the same set afterwards.
        /// </summary>
        private static XmlSchemaSet _schemaSet;

        public XmlSchemaSet SchemaSet
        {
            get
            {
                // Built once. Schemas from the schema folder beside the executing assembly are
                // added first, then those in the configured schema directory, on which
                // CreateEkbsSchema is called beforehand when validation is enabled.
                if (_schemaSet == null)
                {
                    _schemaSet = new XmlSchemaSet();

                    //Recupero la cartella degli schemi inclusi nell'applicazione
                    string zalranexPath = Utils.GetAssemblyDirectory(Assembly.GetExecutingAssembly());
                    AddSchemasFromDir(Path.Combine(zalranexPath, "schema"));


                    if (_useSchemas)
                        Plugin.Artifacts.XML.Manager.CreateEkbsSchema(Settings.SpecialFoldersProperty.ZalvetixSchemaDir);

                    AddSchemasFromDir(Settings.SpecialFoldersProperty.ZalvetixSchemaDir);
                }

                return _schemaSet;
            }
        }

        /// <summary>
        /// Does nothing when the folder is missing or validation is off. An existing ekbs.xsd in
        /// the folder is deleted first; a failed delete is logged and loading continues. Every .xsd
        /// file then goes through AddSchema.
        /// </summary>
        private void AddSchemasFromDir(String dir)
        {

            if (Directory.Exists(dir) && _useSchemas)
            {
                if (File.Exists(Path.Combine(dir, "ekbs.xsd")))
                {
                    try
                    {
                        File.Delete(Path.Combine(dir, "ekbs.xsd"));
                    }
                    catch (Exception ex)
                    {
                        l.error(ex, ex.Message);
                    }
                }

                foreach (string file in Directory.GetFiles(dir, "*.xsd"))
                {
                    AddSchema(file);
                }
            }

        }

        /// <summary>
        /// Validation is on unless the Validate setting exists and its value contains an f in any
        /// letter case; for example, "False" and "off" both turn it off.
        /// </summary>
        private bool _useSchemas
        {
            get
            {
                bool use = true;

                var validateSetting = new MVVm.Core.StringWrapper("true");

                if (Settings.Settings.TryGetValue("Validate", out validateSetting) &&
                    validateSetting.Value.ToLower().Contains("f"))
                {
                    use = false;
                }

                return use;
            }
        }

        public static void AddSchema(String path)
        {
            AddSchema(new FileInfo(path));
        }

        /// <summary>
        /// Reads the file once only to take the root's targetNamespace, which is empty when missing
        /// or blank, then adds the file under that namespace through a new reader. External
        /// resolution is disabled for both reads. The static _schemaSet must already exist, which
        /// the SchemaSet getter ensures before it calls this; a file that does not exist is
        /// ignored.
        /// </summary>
        public static void AddSchema(FileInfo fi)
        {
            if (fi.Exists)
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;

                xd.Load(fi.FullName);

                string nameSpace = "";
                if (!(xd.DocumentElement == null || xd.DocumentElement.Attributes == null ||
                      xd.DocumentElement.Attributes["targetNamespace"] == null ||
                      string.IsNullOrEmpty(xd.DocumentElement.Attributes["targetNamespace"].Value)))
                {
                    nameSpace = xd.DocumentElement.Attributes["targetNamespace"].Value;
                }

                // The first parse serves only to find the namespace, so its document is dropped
                // before the schema is read again from the stream.
                xd = null;

                using (FileStream fs = fi.OpenRead())
                {
                    XmlTextReader reader = new XmlTextReader(fs);
                    reader.XmlResolver = null;

                    _schemaSet.Add(nameSpace, reader);
                }
            }
        }
        private ObservableCollectionWithCurrent<XmlDocumentTreeNode> _documentErrors;
        public ObservableCollectionWithCurrent<XmlDocumentTreeNode> DocumentErrors
        {
            get
            {
                // Created on first read with the selection handler attached, so HasErrors can
                // count it without a null check.
                if (_documentErrors == null)
                {
                    _documentErrors = new ObservableCollectionWithCurrent<XmlDocumentTreeNode>();
                    _documentErrors.DefaultView.CurrentChanged += _documentErrors_DefaultView_CurrentChanged;
                }
                return _documentErrors;
            }
            // Each new collection gets the selection handler on its default view, so CurrentError
            // keeps following the selection after Validate replaces the list.
            set
            {
                _documentErrors = value;
                _documentErrors.DefaultView.CurrentChanged += _documentErrors_DefaultView_CurrentChanged;
                OnPropertyChanged("DocumentErrors");
            }
        }

        private XmlDocumentTreeNode _currentError;

        public XmlDocumentTreeNode CurrentError
        {
            get
            {
                return _currentError;
            }
            set
            {
                if (_currentError != value)
                {
                    _currentError = value;
                    OnPropertyChanged("CurrentError");
                }
            }
        }
        
        /// <summary>
        /// Shared by the error list and the search list: whichever list's current item changes sets
        /// CurrentError; items of another type or other views leave it unchanged.
        /// </summary>
        private void _documentErrors_DefaultView_CurrentChanged(object sender, EventArgs e)
        {
            if (sender is ListCollectionView)
            {
                var view = sender as ListCollectionView;
                if (view.CurrentItem is XmlDocumentTreeNode)
                {
                    CurrentError = view.CurrentItem as XmlDocumentTreeNode;
                }
            }
        }

        /// <summary>
        /// Returns early for a document without a root element and runs only when schemas are
        /// loaded. Schemas for the xml namespace are removed from the shared set, the set is
        /// assigned to the document when it is not already, and a new DocumentErrors receives one
        /// row per validation event.
        /// </summary>
        public void Validate()
        {
            if (Document.DocumentElement == null)
                return;

            if (SchemaSet != null && SchemaSet.Count > 0)
            {
                if (SchemaSet.Contains("http://www.w3.org/XML/1998/namespace"))
                {
                    var toremove = SchemaSet.Schemas("http://www.w3.org/XML/1998/namespace");

                    foreach (XmlSchema xmlSchema in toremove)
                    {
                        SchemaSet.Remove(xmlSchema);
                    }
                }
                if(XmlDataProvider.Document.Schemas != SchemaSet)
                    XmlDataProvider.Document.Schemas = SchemaSet;

                DocumentErrors = new ObservableCollectionWithCurrent<XmlDocumentTreeNode>();

                // Because a handler is given, XmlDocument.Validate reports each error and warning
                // to it instead of throwing, and each report becomes one row.
                XmlDataProvider.Document.Validate((sender, e) => DocumentErrors.Add(new XmlDocumentTreeNode(e)));

                // Raised after the rows have been added; the DocumentErrors setter fired earlier,
                // while the list was still empty.
                OnPropertyChanged("HasErrors");
                OnPropertyChanged("DocumentErrors");
            }
        }

        public void Search(string searchString)
        {
            // Starts from the document node, so the root element is reached as its first element
            // child; each search replaces the previous results.
            DocumentSearchResults = Search(searchString, Document, new ObservableCollectionWithCurrent<XmlDocumentTreeNode>());
        }
        /// <summary>
        /// Collects text and attribute matches below node, ignoring case. Text matches point at the
        /// parent element. Attributes of each element are checked when that element is met as a
        /// child while looping. Duplicates are
        /// dropped by Contains, which depends on how the row type compares.
        /// </summary>
        private ObservableCollectionWithCurrent<XmlDocumentTreeNode> Search(string searchString, XmlNode node, ObservableCollectionWithCurrent<XmlDocumentTreeNode> nodesFound)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Attribute)
                {
                    var att = childNode as XmlAttribute;
                    if (!att.Name.ToLower().Contains("xmlns:") &&
                        att.Value.ToLower().Contains(searchString.ToLower()))
                    {
                        var isf = new XmlDocumentTreeNode(att, searchString, att.Value);
                        if (!nodesFound.Contains(isf))
                            nodesFound.Add(isf);
                    }
                }
                else if (childNode.NodeType == XmlNodeType.Text)
                {
                    // A text match records the parent element, with the matching text as context.
                    if (childNode.Value.ToLower().Contains(searchString.ToLower()))
                    {
                        var isf = new XmlDocumentTreeNode(node, searchString, childNode.Value);

                        if (!nodesFound.Contains(isf))
                            nodesFound.Add(isf);
                    }
                }
                else if (childNode.NodeType == XmlNodeType.Element)
                {
                    if (childNode.Attributes != null && childNode.Attributes.Count > 0)
                    {
                        //Now check Attributes of this node
                        foreach (XmlAttribute att in childNode.Attributes)
                        {
                            // Namespace declarations with a prefix are skipped, and both sides are
                            // lowered; for example, "AB" matches an attribute value of "xaby".
                            if (!att.Name.ToLower().Contains("xmlns:") && att.Value.ToLower().Contains(searchString.ToLower()))
                            {
                                var isf = new XmlDocumentTreeNode(att, searchString, att.Value);
                                if (!nodesFound.Contains(isf))
                                    nodesFound.Add(isf);
                            }
                        }
                    }
                    //Recurse
                    nodesFound.AddRange(Search(searchString, childNode, new ObservableCollectionWithCurrent<XmlDocumentTreeNode>()));
                }
            }

            return nodesFound;
        }

        private ObservableCollectionWithCurrent<XmlDocumentTreeNode> _documentSearchResults;
        public ObservableCollectionWithCurrent<XmlDocumentTreeNode> DocumentSearchResults
        {
            get
            {
                if (_documentSearchResults == null)
                {
                    _documentSearchResults = new ObservableCollectionWithCurrent<XmlDocumentTreeNode>();
                    _documentSearchResults.DefaultView.CurrentChanged += _documentErrors_DefaultView_CurrentChanged;
                }
                return _documentSearchResults;
            }
            set
            {
                _documentSearchResults = value;
                // Attaching the shared selection handler lets a chosen search hit set CurrentError
                // as well; HasSearchResults is announced with the new list.
                _documentSearchResults.DefaultView.CurrentChanged += _documentErrors_DefaultView_CurrentChanged;
                OnPropertyChanged("DocumentSearchResults");
                OnPropertyChanged("HasSearchResults");
            }
        }

        private RelayCommand _validateDocumentCommand;
        public ICommand ValidateDocumentCommand
        {
            get
            {
                if (_validateDocumentCommand == null)
                {
                    _validateDocumentCommand = new RelayCommand(param => this.Validate(), param => this.Document != null);
                }
                return _validateDocumentCommand;
            }
        }

        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (value != _searchText)
                {
                    _searchText = value;
                    OnPropertyChanged("SearchText");
                }
            }
        }

        private RelayCommand _searchDocumentCommand;
        public ICommand SearchDocumentCommand
        {
            get
            {
                if (_searchDocumentCommand == null)
                {
                    // Enabled only with non-blank search text.
                    _searchDocumentCommand = new RelayCommand(param => this.Search(this.SearchText), param => !string.IsNullOrWhiteSpace(SearchText) && Document != null);
                }
                return _searchDocumentCommand;
            }
        }
        private RelayCommand _saveDocumentCommand;
        public ICommand SaveDocumentCommand
        {
            get
            {
                if (_saveDocumentCommand == null)
                {
                    // Shows a save dialog and writes the document to the chosen file; a cancelled
                    // dialog writes nothing.
                    _saveDocumentCommand = new RelayCommand(param =>
                    {
                        if(Document != null)
                        {
                            SaveFileDialog dialog = new SaveFileDialog();
                            var result = dialog.ShowDialog();
                            if(result.HasValue && result.Value == true)
                            {
                                this.Document.Save(dialog.FileName);
                            }
                        }
                    },
                            param => Document !=null);
                }
                return _saveDocumentCommand;
            }
        }

        private RelayCommand _openDocumentCommand;
        public ICommand OpenDocumentCommand
        {
            get
            {
                if (_openDocumentCommand == null)
                {
                    // Loads the chosen file with external resolution disabled and hands it to
                    // Document, which validates it; any load error is swallowed and the current
                    // document stays in place.
                    _openDocumentCommand = new RelayCommand(param =>
                    {
                        if(Document != null)
                        {
                            OpenFileDialog dialog = new OpenFileDialog();
                            var result = dialog.ShowDialog();
                            if(result.HasValue && result.Value == true)
                            {
                                try
                                {
                                    XmlDocument xDoc = new XmlDocument();
                                    xDoc.XmlResolver = null;
                                    xDoc.Load(dialog.FileName);
                                    this.Document = xDoc;
                                }
                                catch(Exception)
                                {   
                                }
                            }
                        }
                    });
                }
                return _openDocumentCommand;
            }
        }

        /// <summary>
        /// Starts with no prefixes; NSMan builds a manager holding the ns prefix only after this
        /// field has been set to null.
        /// </summary>
        XmlNamespaceManager nsman = new XmlNamespaceManager(new NameTable());
        
        public XmlMementoBase()
        {
            try
            {
                History = new UndoRedoHistory<IDocumentOwner>(this, 15);

                // Document changes are re-raised as DocumentObject so that bindings to the
                // object-typed property refresh; failures in this constructor are only written to
                // the console.
                this.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName.Equals("Document"))
                    {
                        this.OnPropertyChanged("DocumentObject");
                    }
                };
            }     catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        
        public XmlMementoBase(System.Windows.Data.XmlDataProvider xmlDataProvider):this()
        {
            try
            {
                XmlDataProvider = xmlDataProvider;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private object _xmlDataProvider; // object: Mono cannot load a class with a WPF-typed field
        public System.Windows.Data.XmlDataProvider XmlDataProvider
        {
            get
            {
                if (_xmlDataProvider == null)
                {
                    _xmlDataProvider = new XmlDataProvider();
                }
                // Created on first read, so this getter never returns null.
                return (XmlDataProvider)_xmlDataProvider;
            }
            private set {
                _xmlDataProvider = value;
                OnPropertyChanged("XmlDataProvider");
            }
        }

        public XmlNamespaceManager NSMan
        {
            get { 
                if (nsman == null) {
                    nsman = new XmlNamespaceManager(new NameTable());
                    nsman.AddNamespace("ns", "http://new.webservice.namespace");
                }
                return nsman; 
            }
            set { nsman = value; }
        }

        public object DocumentObject
        {
            get { return Document; }
            // Values that are not an XmlDocument are ignored.
            set
            {
                if (value is System.Xml.XmlDocument)
                {
                    this.Document = value as System.Xml.XmlDocument;
                }
            }
        }
        public System.Xml.XmlDocument Document
        {
            get
            {
                // When the provider has no document, an empty XmlDocument is created and kept
                // there, so this getter never returns null.
                if(XmlDataProvider == null || XmlDataProvider.Document == null)
                {
                    XmlDataProvider.Document = new XmlDocument();
                }

                return XmlDataProvider.Document;
            }
            set
            {
                // Each assignment turns on validation for insertions and clears the error list,
                // even when the document ends up not being replaced. Null clears the provider's
                // document, and the next read then creates an empty one.
                this.CanValidate = true;
                DocumentErrors = new ObservableCollectionWithCurrent<XmlDocumentTreeNode>();
                if (value == null)
                {
                    XmlDataProvider.Document = null;
                    return;
                }
                
                // Comparing OuterXml means a document with the same content, even a different
                // object, is not taken over and gets no handlers; for example, reopening an
                // unchanged file keeps the current instance.
                if (XmlDataProvider.Document == null ||
                    !XmlDataProvider.Document.OuterXml.Equals(value.OuterXml))
                {
                    XmlDataProvider.Document = value;
                    
                    if(SchemaSet != null && SchemaSet.Count > 0)
                    {
                        XmlDataProvider.Document.Schemas = SchemaSet;
                    }
                    // Handlers are attached to each newly taken document: NodeChanging records
                    // undo history before edits, and the others revalidate.
                    XmlDataProvider.Document.NodeChanging += Document_NodeChanging;
                    XmlDataProvider.Document.NodeChanged += Document_NodeChanged;
                    XmlDataProvider.Document.NodeInserted += Document_NodeInserted;
                    XmlDataProvider.Document.NodeRemoved += Document_NodeRemoved;

                    // Queued at background priority on the current thread's dispatcher, so the
                    // traversal and validation run after the Document notification below has been
                    // handled.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => 
                    {
                        Utils.TraverseXmlDocumentTree(this.XmlDataProvider.Document);
                        Validate();
                    }), DispatcherPriority.Background, null);
                    OnPropertyChanged("Document");
                }
            }
        }

        protected XmlElement _currentNode;
        public virtual XmlElement CurrentNode
        {
            get { return _currentNode; }
            set
            {
                if (_currentNode != value)
                {
                    _currentNode = value;
                    OnPropertyChanged("CurrentNode");
                }
            }
        }

        /// <summary>
        /// Set to true by every Document assignment; while false, insertions skip both the
        /// traversal and the validation.
        /// </summary>
        protected bool CanValidate;
        public bool HasSearchResults
        {
            get { return DocumentSearchResults.Count > 0; }
        }
        public bool HasErrors
        {
            get { return DocumentErrors.Count > 0; }
        }

         public static String GetNodeValue(XmlNode node, string xpath, XmlNamespaceManager nsman)
        {
            string result = "";

            if (node != null)
            {
                XmlNode selectedNode = node.SelectSingleNode(xpath, nsman);
                if (selectedNode != null)
                {
                    result = selectedNode.Value;
                }
            }

            return result;
        }
         protected virtual void Document_NodeInserted(object sender, XmlNodeChangedEventArgs e)
         {
             if (this.CanValidate)
             {
                 Utils.TraverseXmlDocumentTree(e.Node);
                 // An inserted node whose inner text is exactly "{0}" is traversed but not
                 // validated.
                 if (!e.Node.InnerText.Equals("{0}"))
                 {
                     Validate();
                 }
             }
         }
         protected virtual void Document_NodeChanged(object sender, XmlNodeChangedEventArgs e)
         {
             // Every value change revalidates the whole document, whatever CanValidate holds.
             Validate();
         }
         protected virtual void Document_NodeRemoved(object sender, XmlNodeChangedEventArgs e)
         {
             Validate();
         }
         protected virtual void Document_NodeChanging(object sender, XmlNodeChangedEventArgs e)
         {
             // NodeChanging fires before a node value changes, so the Memento is built from the
             // document before the new value is applied.
             this.History.Do(new Memento(this.Document));
         }
        
    }
}
