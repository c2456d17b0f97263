using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MVVm.Core
{
    /// <summary>
    /// An ObservableCollection that also holds the item currently selected in it, and a cursor
    /// (MoveFirst, MoveNext, CurrentItem, RemoveCurrent) for walking it while removing items.
    /// </summary>
    public class ObservableCollectionWithCurrent<T> : ObservableCollection<T>
    {
        private T _current;
        private int _cursor;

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

        /// <summary>
        /// The WPF view that the controls bound to this collection share.
        /// </summary>
        public ICollectionView DefaultView
        {
            get { return System.Windows.Data.CollectionViewSource.GetDefaultView(this); }
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        /// <summary>
        /// The item at the cursor; default(T) once the cursor is past the end.
        /// </summary>
        public T CurrentItem
        {
            get { return _cursor >= 0 && _cursor < Count ? this[_cursor] : default(T); }
        }

        public void MoveFirst()
        {
            _cursor = 0;
        }

        public void MoveNext()
        {
            _cursor++;
        }

        /// <summary>
        /// Removes the item at the cursor and steps back, so the next MoveNext reaches the item
        /// that followed it.
        /// </summary>
        public void RemoveCurrent()
        {
            if (_cursor < 0 || _cursor >= Count)
                return;
            RemoveAt(_cursor);
            _cursor--;
        }
    }
}
