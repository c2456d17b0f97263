/*
 * View model for editing a single spreadsheet cell. A mediator message carrying an XmlElement
 * points CurrentValue at that element's document and XPath and opens the editor by setting
 * IsEditCell. A second mediator message or the close command sets IsEditCell back to false.
 * CurrentValue is built lazily with an empty document, the root XPath and a namespace manager
 * holding the ns prefix, so bindings have a source before any cell arrives.
 */
using ZALRANEX;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;

namespace ZALVETIX.Author.ViewModel.Spreadsheet
{
    public class EditCell : AuthorViewModel
    {
        private ICommand _editCellCloseCommand;

        public ICommand EditCellCloseCommand
        {
            get 
            {                
                // A new command object is built on each read of this property; running it closes
                // the editor.
                _editCellCloseCommand = new MVVm.Core.RelayCommand(param => {
                    IsEditCell = false; 
                });
                return _editCellCloseCommand;
            }
        }
        /// <summary>
        /// Fixed to true for this view model.
        /// </summary>
        public bool IsEdit
        {
            get
            {
                    return true;
            }            
        }
        private bool _isEditCell;
        public bool IsEditCell
        {
            get { return _isEditCell; }
            set {
                // The notification is raised only when the value actually changes.
                if (_isEditCell != value)
                {
                    _isEditCell = value;
                    OnPropertyChanged("IsEditCell");
                }
            }
        }

        private XmlDataProvider _currentValue;
        public XmlDataProvider CurrentValue
        {
            get
            {
                if (_currentValue == null)
                {
                    _currentValue = new XmlDataProvider();

                    // When the new provider has no namespace manager, it gets one with the ns
                    // prefix, plus an empty document and the root XPath, and the editor starts
                    // closed.
                    if (_currentValue.XmlNamespaceManager == null)
                    {
                        XmlDocument xd = new XmlDocument();
                        _currentValue.XmlNamespaceManager = new XmlNamespaceManager(xd.NameTable);
                        _currentValue.XmlNamespaceManager.AddNamespace("ns", "http://new.webservice.namespace");
                        _currentValue.Document = xd;
                        _currentValue.XPath = "/";
                        IsEditCell = false;
                    }
                }
                return _currentValue;
            }
        }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.Spreadsheet.EditCell.CellContent")]
        public void ManageCellContent(object tr)
        {
            // A message carrying anything other than an XmlElement is ignored and leaves the
            // editor state unchanged.
            if (tr != null && tr is XmlElement)
            {
                // The provider switches to the element's own document and is then narrowed to the
                // element by the XPath that Utils.FindXPath builds for it.
                CurrentValue.Document = (tr as XmlElement).OwnerDocument;
                CurrentValue.XPath = Utils.FindXPath(tr as XmlElement);
                CurrentValue.XPath.ToString();

                // The editor is opened only after the document and XPath are in place.
                IsEditCell = true;
            }
        }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.ViewModel.Spreadsheet.EditCell.SetFalse")]
        public void EditCellFalse(object oParams)
        {
            IsEditCell = false;
        }
    }
}
