using System.Collections.Generic;

namespace QUATELOR.Common.Pools
{
    /// <summary>
    /// A pool of data objects that makes its own objects: Get hands out a free one (or a new one) and remembers it as
    /// used; ReleaseUsedItems deactivates every used object and takes them all back; ClearPool forgets everything.
    /// The capacity only sizes the lists up front.
    /// </summary>
    public class AutonomicDataPool<T> where T : class, IDataPoolable, new()
    {
        private readonly Stack<T> _free;
        private readonly List<T> _used;

        public AutonomicDataPool() : this(0)
        {
        }

        public AutonomicDataPool(int capacity)
        {
            _free = new Stack<T>(capacity);
            _used = new List<T>(capacity);
        }

        public int UsedCount => _used.Count;

        public T Get()
        {
            var item = _free.Count > 0 ? _free.Pop() : new T();
            _used.Add(item);
            return item;
        }

        public void ReleaseUsedItems()
        {
            foreach (var item in _used)
            {
                item.Deactivate();
                _free.Push(item);
            }

            _used.Clear();
        }

        public void ClearPool()
        {
            foreach (var item in _used)
            {
                item.Deactivate();
            }

            _used.Clear();
            _free.Clear();
        }
    }
}
