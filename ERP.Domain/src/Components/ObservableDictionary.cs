/*
 * Wraps a private Dictionary and raises events after each change made through the indexer, Add,
 * Remove or Clear, while reads go straight to the inner dictionary. Every change also raises
 * PropertyChanged for Count, "Item[]", Keys and Values, so bindings re-read all of them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ERP.Domain.Components
{
    /// <summary>
    /// A dictionary that tells bound views when entries are added, replaced or removed (the
    /// indexer binding "Stocks[key]" refreshes through the "Item[]" notification).
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> _dictionary;

        public ObservableDictionary()
        {
            _dictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// A dictionary that starts with a copy of the given entries.
        /// </summary>
        public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
        {
            // Copies the entries, so later changes to the source are not seen here; a null source
            // throws ArgumentNullException from Dictionary.
            _dictionary = new Dictionary<TKey, TValue>(dictionary);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public TValue this[TKey key]
        {
            get => _dictionary[key];
            set
            {
                // The old value is read first so that a replacement can report both the new and
                // the old pair; a new key reports Add instead.
                bool exists = _dictionary.TryGetValue(key, out TValue old);
                _dictionary[key] = value;
                if (exists)
                    _raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old)));
                else
                    _raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
            }
        }

        /// <summary>
        /// Keys and Values are the inner dictionary's live collections, not copies.
        /// </summary>
        public ICollection<TKey> Keys => _dictionary.Keys;
        public ICollection<TValue> Values => _dictionary.Values;
        public int Count => _dictionary.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            // A duplicate key throws from Dictionary.Add before any event is raised.
            _dictionary.Add(key, value);
            _raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Remove(TKey key)
        {
            if (!_dictionary.TryGetValue(key, out TValue value))
                return false;
            _dictionary.Remove(key);
            // Removal raises Reset rather than Remove with the item, so listeners reload the whole
            // collection.
            _raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return true;
        }

        /// <summary>
        /// Removes the entry only when both key and value match, with the value compared by its
        /// type's default equality.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public void Clear()
        {
            _dictionary.Clear();
            _raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => _dictionary.ContainsKey(key);
        public bool Contains(KeyValuePair<TKey, TValue> item) => _dictionary.Contains(item);
        public bool TryGetValue(TKey key, out TValue value) => _dictionary.TryGetValue(key, out value);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dictionary.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void _raise(NotifyCollectionChangedEventArgs args)
        {
            CollectionChanged?.Invoke(this, args);
            // These fire on every change, a replacement included, even though Count then stays the
            // same; handlers run synchronously on the thread that made the change.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Keys)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Values)));
        }
    }
}
