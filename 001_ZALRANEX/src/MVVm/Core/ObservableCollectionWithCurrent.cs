using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MVVm.Core
{
    /// <summary>
    /// An ObservableCollection that also holds the item currently selected in it.
    /// </summary>
    public class ObservableCollectionWithCurrent<T> : ObservableCollection<T>
    {
        private T _current;

        public ObservableCollectionWithCurrent()
        {
        }

        public ObservableCollectionWithCurrent(IEnumerable<T> collection) : base(collection)
        {
        }

        public T Current
        {
            get { return _current; }
            set
            {
                _current = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Current"));
            }
        }
    }
}
