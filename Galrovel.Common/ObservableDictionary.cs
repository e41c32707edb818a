using System;
using System.Collections;
using System.Collections.Generic;

namespace Galrovel.Common
{
    public enum DictionaryChangeType
    {
        Added,
        Replaced,
        Removed,
        Cleared
    }

    public class DictionaryChangedEventArgs<TKey, TValue> : EventArgs
    {
        public DictionaryChangedEventArgs(DictionaryChangeType changeType, TKey key, TValue value)
        {
            ChangeType = changeType;
            Key = key;
            Value = value;
        }

        public DictionaryChangeType ChangeType { get; private set; }

        public TKey Key { get; private set; }

        /// <summary>
        /// The new value; for Removed the value taken out.
        /// </summary>
        public TValue Value { get; private set; }
    }

    /// <summary>
    /// A dictionary that raises Changed after every change of its content.
    /// </summary>
    [Serializable]
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        [field: NonSerialized]
        public event EventHandler<DictionaryChangedEventArgs<TKey, TValue>> Changed;

        private void OnChanged(DictionaryChangeType changeType, TKey key, TValue value)
        {
            var handler = Changed;
            if (handler != null)
                handler(this, new DictionaryChangedEventArgs<TKey, TValue>(changeType, key, value));
        }

        public void Add(TKey key, TValue value)
        {
            _items.Add(key, value);
            OnChanged(DictionaryChangeType.Added, key, value);
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public ICollection<TKey> Keys
        {
            get { return _items.Keys; }
        }

        public bool Remove(TKey key)
        {
            TValue value;
            if (!_items.TryGetValue(key, out value))
                return false;
            _items.Remove(key);
            OnChanged(DictionaryChangeType.Removed, key, value);
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public ICollection<TValue> Values
        {
            get { return _items.Values; }
        }

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            set
            {
                var existed = _items.ContainsKey(key);
                _items[key] = value;
                OnChanged(existed ? DictionaryChangeType.Replaced : DictionaryChangeType.Added, key, value);
            }
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _items.Clear();
            OnChanged(DictionaryChangeType.Cleared, default(TKey), default(TValue));
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Contains(item) && Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
