/*
 * Every mutator changes the inner List<T> first and calls OnChanged only afterwards. So a call
 * that throws, for example with an index out of range, raises nothing. OnChanged either raises
 * Changed at once or marks it as pending while a transaction is open, and the outermost
 * CommitTransaction raises the pending notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;

namespace Core.Utilities.ExtendedTypes
{
    /// <summary>
    /// A list that raises Changed after each change. Between StartTransaction and
    /// CommitTransaction changes are collected and Changed is raised once, at the commit, if
    /// anything changed.
    /// </summary>
    public class ExtendedList<T> : IList<T>, IReadOnlyList<T>, IListSource<T>
    {
        private readonly List<T> _items;
        /// <summary>
        /// The nesting depth of transactions. Changed is held back while it is above zero.
        /// </summary>
        private int _transactionDepth;
        /// <summary>
        /// Set by any change inside a transaction and cleared only when the outermost commit raises
        /// Changed.
        /// </summary>
        private bool _changedInTransaction;

        public event Action Changed;

        public ExtendedList()
        {
            _items = new List<T>();
        }

        public ExtendedList(IEnumerable<T> items)
        {
            _items = new List<T>(items);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
            set
            {
                // Raises even when the value assigned equals the one already there.
                _items[index] = value;
                OnChanged();
            }
        }

        public T Get(int index)
        {
            return _items[index];
        }

        public void StartTransaction()
        {
            // Transactions nest. Start, Start, Add, Commit, Commit raises Changed once, at the
            // second Commit.
            _transactionDepth++;
        }

        public void CommitTransaction()
        {
            // A Commit without a matching Start is ignored, so the depth never goes below zero.
            if (_transactionDepth == 0)
            {
                return;
            }

            _transactionDepth--;
            if (_transactionDepth == 0 && _changedInTransaction)
            {
                _changedInTransaction = false;
                RaiseChanged();
            }
        }

        public void Add(T item)
        {
            _items.Add(item);
            OnChanged();
        }

        public void AddRange(IEnumerable<T> items)
        {
            // Raises even when the sequence is empty; InsertRange and RemoveRange with count 0
            // also raise.
            _items.AddRange(items);
            OnChanged();
        }

        public void Insert(int index, T item)
        {
            _items.Insert(index, item);
            OnChanged();
        }

        public void InsertRange(int index, IEnumerable<T> items)
        {
            _items.InsertRange(index, items);
            OnChanged();
        }

        public void RemoveRange(int index, int count)
        {
            _items.RemoveRange(index, count);
            OnChanged();
        }

        public bool Remove(T item)
        {
            // Raises only when an item was actually removed.
            var removed = _items.Remove(item);
            if (removed)
            {
                OnChanged();
            }

            return removed;
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            OnChanged();
        }

        public void Clear()
        {
            // Clearing an empty list raises nothing.
            if (_items.Count == 0)
            {
                return;
            }

            _items.Clear();
            OnChanged();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The public struct enumerator lets foreach run without boxing. Changing the list during
        /// enumeration throws, as it does for List&lt;T&gt;.
        /// </summary>
        public List<T>.Enumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        private void OnChanged()
        {
            if (_transactionDepth > 0)
            {
                _changedInTransaction = true;
                return;
            }

            RaiseChanged();
        }

        private void RaiseChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
