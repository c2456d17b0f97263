/*
 * Defines a set of search results with one selected entry, and a view model that implements it
 * with change notifications. List is created on first read, so reading it never gives null.
 * CurrentResult falls back to the first entry of List until a result is chosen.
 */
using ZALVETIX.WS.EKB;
using MVVm.Core;
using System.Collections.ObjectModel;
namespace ZALVETIX.Author.ViewModel
{
    public interface IRicercaResult
    {
        ObservableCollection<ricercaCodiceEKBSOUTEKBSEKB> List { get; set; }
        ricercaCodiceEKBSOUTEKBSEKB CurrentResult { get; set; }
    }

    public class RicercaResult : ViewModelBase, IRicercaResult
    {
        private ObservableCollection<ricercaCodiceEKBSOUTEKBSEKB> _list;
        public ObservableCollection<ricercaCodiceEKBSOUTEKBSEKB> List
        {
            get
            {
                // On first read, and on the next read after null is assigned, an empty collection
                // is created without raising a change notification.
                if (_list == null)
                {
                    _list = new ObservableCollection<ricercaCodiceEKBSOUTEKBSEKB>();
                }
                return _list;
            }
            set 
            {
                _list = value;
                OnPropertyChanged("List");
            }
        }

        private ricercaCodiceEKBSOUTEKBSEKB _currentSearchResult;

        public ricercaCodiceEKBSOUTEKBSEKB CurrentResult
        {
            get
            {
                // Returns the chosen result. When none is set it returns List[0], which needs List
                // to hold at least one entry. Assigning null brings this fallback back.
                if (_currentSearchResult != null)
                {
                    return _currentSearchResult;
                }
                else
                {
                    return List[0];
                }
            }
            set
            {
                _currentSearchResult = value;
                OnPropertyChanged("CurrentResult");
            }
        }

    }
}
