/*
 * Wraps an existing sequence as a read-only ICollection whose Count is a number supplied by the
 * caller rather than one counted from the items; SimpleDictionary uses it to expose its keys and
 * values. Only Count, IsReadOnly and enumeration work, and every other member throws
 * NotSupportedException.
 */
using System.Collections;
using System.Collections.Generic;

namespace AdvancedBinary.Core
{
    class SimpleCollection<T> : ICollection<T>
    {
        private readonly IEnumerable<T> _items;
        /// <summary>
        /// Must match the number of items the sequence yields; nothing in this class checks it.
        /// </summary>
        private readonly int _count;

        public SimpleCollection()
        {
            // The parameterless form is empty, and Count stays at 0.
            _items = new T[0];
        }

        public SimpleCollection(IEnumerable<T> items, int count)
        {
            _items = items;
            _count = count;
        }

        public int Count
        {
            get { return _count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Each call enumerates the wrapped sequence afresh, so a lazy query is run again on
            // every pass.
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            throw new System.NotSupportedException();
        }

        public void Clear()
        {
            throw new System.NotSupportedException();
        }

        public bool Contains(T item)
        {
            throw new System.NotSupportedException();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            throw new System.NotSupportedException();
        }

        public bool Remove(T item)
        {
            throw new System.NotSupportedException();
        }
    }
}
