using System;
using System.Collections.Generic;

namespace SA.Common.SharedProviders
{
    /// <summary>
    /// Pool of shared objects: Pop hands out a free object (made by the factory when none is free), Push takes it
    /// back. onPop runs on every object handed out, onPush on every object taken back (e.g. to clear a list).
    /// </summary>
    public class SharedPool<T> : ISharedPool<T> where T : class
    {
        private readonly Stack<T> _free = new Stack<T>();
        private readonly Func<T> _factory;
        private readonly Action<T> _onPop;
        private readonly Action<T> _onPush;

        public SharedPool(Func<T> factory, Action<T> onPop = null, Action<T> onPush = null)
        {
            _factory = factory;
            _onPop = onPop;
            _onPush = onPush;
        }

        public T Pop()
        {
            T item = _free.Count > 0 ? _free.Pop() : _factory();
            _onPop?.Invoke(item);
            return item;
        }

        public void Push(T list)
        {
            if (list == null)
            {
                return;
            }

            _onPush?.Invoke(list);
            _free.Push(list);
        }
    }
}
