/*
 * Wraps a Dictionary and raises CollectionChanged, then PropertyChanged for Count, Item[], Keys
 * and Values, after each add, replace, remove or clear. Reads pass straight through to the inner
 * dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace MVVm.Core
{
    /// <summary>
    /// A dictionary that raises CollectionChanged and PropertyChanged ("Count", "Item[]", "Keys",
    /// "Values") when entries are added, replaced or removed.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds every entry; the class keeps no other state besides its two events.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting an existing key raises Replace with the new and old pairs; setting a missing key
        /// goes through Add and raises Add.
        /// </summary>
        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException, as Dictionary does.
            get { return _dictionary[key]; }
            set
            {
                TValue old;
                if (_dictionary.TryGetValue(key, out old))
                {
                    _dictionary[key] = value;
                    Changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old)));
                }
                else
                    Add(key, value);
            }
        }

        /// <summary>
        /// Keys and Values are the inner dictionary's own live collections, not copies.
        /// </summary>
        public ICollection<TKey> Keys { get { return _dictionary.Keys; } }
        public ICollection<TValue> Values { get { return _dictionary.Values; } }
        public int Count { get { return _dictionary.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(TKey key, TValue value)
        {
            // A duplicate key throws here, before any event is raised.
            _dictionary.Add(key, value);
            Changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            if (!_dictionary.Remove(key))
                return false;
            // Removal raises Reset rather than Remove, so listeners must reload all entries.
            Changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when both the key and the value match the stored pair.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item) && Remove(item.Key);
        }

        public void Clear()
        {
            _dictionary.Clear();
            // Reset is raised even when the dictionary was already empty.
            Changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) { return _dictionary.ContainsKey(key); }
        public bool TryGetValue(TKey key, out TValue value) { return _dictionary.TryGetValue(key, out value); }
        public bool Contains(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item); }
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return _dictionary.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _dictionary.GetEnumerator(); }

        /// <summary>
        /// Runs after every change. The four property notifications follow the collection event
        /// even when Count is unchanged, as on Replace.
        /// </summary>
        private void Changed(NotifyCollectionChangedEventArgs e)
        {
            var h = CollectionChanged;
            if (h != null)
                h(this, e);
            OnPropertyChanged("Count");
            // "Item[]" is the name WPF bindings listen on for indexer changes.
            OnPropertyChanged("Item[]");
            OnPropertyChanged("Keys");
            OnPropertyChanged("Values");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
