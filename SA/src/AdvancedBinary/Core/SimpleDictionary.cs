/*
 * Presents a fixed array of key/value pairs as a read-only dictionary through both the generic and
 * non-generic dictionary interfaces. Lookups scan the array in order with the default equality
 * comparer, so their cost grows with its length and the first pair with a matching key wins. Keys
 * and Values are projections over that same array, wrapped in SimpleCollection or copied into a
 * List depending on which interface asks. The nested Enumerator turns pairs into DictionaryEntry
 * values for non-generic callers. Members that would change the contents throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedBinary.Core
{
    class SimpleDictionary<TKey, TValue> : IDictionary<TKey,TValue> , IDictionary
    {
        public SimpleDictionary()
        {
            _kvpArray = new KeyValuePair<TKey, TValue>[0];
        }

        public SimpleDictionary(KeyValuePair<TKey, TValue>[] kvpArray)
        {
            // The array is kept as given, not copied, so later changes the caller makes to its
            // elements show through this dictionary.
            _kvpArray = kvpArray;
        }

        private readonly KeyValuePair<TKey, TValue>[] _kvpArray;

        public int Count
        {
            // Counts array slots, so each duplicate key adds to the count even though lookups only
            // ever return the first of them.
            get { return _kvpArray.Length; }
        }

        /// <summary>
        /// Adapts the pair enumerator to IDictionaryEnumerator; Entry, Key and Value all read the
        /// current pair, so each needs a successful MoveNext first.
        /// </summary>
        public sealed class Enumerator : IDictionaryEnumerator
        {
            private readonly IEnumerator<KeyValuePair<TKey, TValue>> _enumerator;

            public Enumerator(IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
            {
                _enumerator = keyValuePairs.GetEnumerator();
            }

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }

            public void Reset()
            {
                _enumerator.Reset();
            }

            public object Current
            {
                get { return Entry; }
            }

            public DictionaryEntry Entry
            {
                get
                {
                    var keyValuePair = _enumerator.Current;
                    return new DictionaryEntry(keyValuePair.Key, keyValuePair.Value);
                }
            }

            public object Key
            {
                get { return _enumerator.Current.Key; }
            }

            public object Value
            {
                get { return _enumerator.Current.Value; }
            }
        }

        public bool IsSynchronized { get; private set; }
        public object SyncRoot { get; private set; }
        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Casts the object key to TKey, so a key of another type throws InvalidCastException; the
        /// setter ends in the typed setter, which throws NotSupportedException.
        /// </summary>
        object IDictionary.this[object key]
        {
            get { return this[(TKey) key]; }
            set { this[(TKey) key] = (TValue) value; }
        }

        public IEnumerable<TKey> Keys
        {
            // The projection is lazy, so each enumeration walks the array again.
            get { return _kvpArray.Select(kvp => kvp.Key); }
        }

        ICollection IDictionary.Values
        {
            // Copies into a List because the non-generic interface needs an ICollection, which
            // SimpleCollection is not.
            get { return new List<TValue>(Values); }
        }

        ICollection IDictionary.Keys
        {
            get { return new List<TKey>(Keys); }
        }

        public void CopyTo(Array array, int index)
        {
            throw new System.NotSupportedException();
        }

        public IEnumerable<TValue> Values
        {
            get { return _kvpArray.Select(kvp => kvp.Value); }
        }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            // Passes Count along because SimpleCollection does not count its items itself; the two
            // agree because both come from the same array.
            get { return new SimpleCollection<TKey>(Keys,Count); }
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get { return new SimpleCollection<TValue>(Values, Count); }
        }

        public bool ContainsKey(TKey key)
        {
            var comparer = EqualityComparer<TKey>.Default;
            foreach (var kvp in _kvpArray)
            {
                // Stops at the first match; with keys {1,2,1}, looking up 1 returns true after
                // checking index 0 only.
                if (comparer.Equals(kvp.Key, key))
                    return true;
            }
            return false;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            var comparer = EqualityComparer<TKey>.Default;
            foreach (var kvp in _kvpArray)
            {
                // With pairs ("a",1), ("b",2), ("a",3), looking up "a" yields 1 from the first
                // slot; a missing key ends with default(TValue) and false.
                if (!comparer.Equals(kvp.Key, key)) continue;
                
                value = kvp.Value;
                return true;
            }
            value = default(TValue);
            return false;
        }

        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (TryGetValue(key, out value))
                    return value;
                // A missing key throws, with the key's text as the message, instead of returning a
                // default value.
                throw new KeyNotFoundException(key.ToString());
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool Contains(object key)
        {
            return ContainsKey((TKey)key);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return new Enumerator(_kvpArray);
        }

        public void Remove(object key)
        {
            Remove((TKey)key);
        }

        public bool IsFixedSize { get; private set; }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // The cast selects the array's generic IEnumerable implementation, since an array's
            // own GetEnumerator is non-generic.
            return ((IEnumerable<KeyValuePair<TKey, TValue>>) _kvpArray).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(TKey key, TValue value)
        {
            throw new System.NotSupportedException();
        }

        public bool Remove(TKey key)
        {
            throw new System.NotSupportedException();
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            throw new System.NotSupportedException();
        }

        public void Add(object key, object value)
        {
            // Casts key and value first and then forwards to the typed Add, so this overload also
            // ends in NotSupportedException.
            Add((TKey) key, (TValue) value);
        }

        public void Clear()
        {
            throw new System.NotSupportedException();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            throw new System.NotSupportedException();
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            throw new System.NotSupportedException();
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new System.NotSupportedException();
        }
    }
}
