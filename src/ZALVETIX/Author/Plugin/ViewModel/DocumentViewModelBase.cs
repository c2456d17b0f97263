using MVVm.Core;
using ZALRANEX.GenericUndoRedo;

namespace ZALVETIX.Author.Plugin.ViewModel
{
    /// <summary>
    /// Base of a document's view model. Messages reach every open document, so the view model
    /// knows the view showing it (whose DocumentName is the document's code) and whether that
    /// view is the main window's active document. It also keeps the document's undo history, the
    /// ids of the units changed since the last save, and whether the document is new or its
    /// structure changed.
    /// </summary>
    public abstract class DocumentViewModelBase : AuthorViewModelBase
    {
        private readonly ObservableCollectionWithCurrent<string> _modifiedObjects = new ObservableCollectionWithCurrent<string>();
        private bool _isStructureModified;
        private bool _isNew;
        private bool _isCurrentDocument;
        // Held as object: under Mono a class with a field of a WPF-derived type fails to load.
        private object _documentControl;

        public DocumentBase DocumentControl
        {
            get { return _documentControl as DocumentBase; }
            set { _documentControl = value; }
        }

        public UndoRedoHistory<IDocumentOwner> History { get; set; }

        public ObservableCollectionWithCurrent<string> ModifiedObjects { get { return _modifiedObjects; } }

        public bool IsStructureModified
        {
            get { return _isStructureModified; }
            set
            {
                if (_isStructureModified != value)
                {
                    _isStructureModified = value;
                    OnPropertyChanged("IsStructureModified");
                }
            }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if (_isNew != value)
                {
                    _isNew = value;
                    OnPropertyChanged("IsNew");
                }
            }
        }

        public bool IsCurrentDocument
        {
            get { return _isCurrentDocument; }
            set
            {
                if (_isCurrentDocument != value)
                {
                    _isCurrentDocument = value;
                    OnPropertyChanged("IsCurrentDocument");
                }
            }
        }

        /// <summary>
        /// Its document was closed: the view model leaves the mediator, and each kind drops the
        /// data models' events it follows.
        /// </summary>
        public virtual void Release()
        {
            Mediator.Unregister(this);
        }
    }
}
