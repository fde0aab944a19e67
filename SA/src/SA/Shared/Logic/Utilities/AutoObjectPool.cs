/*
 * An ObjectPool whose Take never hands back an empty result. When the bag is empty, it builds a
 * new item with a factory that receives the pool itself. Each item is sanitized before it returns
 * to the pool.
 */
using System;

namespace SA.Shared.Logic.Utilities
{
    public sealed class AutoObjectPool<T> : ObjectPool<T> where T : class, IPoolable
    {
        private readonly Func<AutoObjectPool<T>, T> _objectFactory;

        public AutoObjectPool(Func<AutoObjectPool<T>, T> objectFactory, int initialCount = 0, int limit = -1) : base(limit)
        {
            _objectFactory = objectFactory;

            if (initialCount > 0)
            {
                // Prefills through the base Init. The lambda passes this pool to the factory for
                // every item it creates.
                Init(initialCount, () => _objectFactory(this));
            }
        }

        #region Overrides of ObjectPool<T>

        public override T Take()
        {
            T item = base.Take();

            if (item == null)
            {
                item = _objectFactory(this);
            }

            return item;
        }

        public override void Release(T item)
        {
            item.Sanitize();
            // When a limit is set and the pool is full, the item is sanitized and then dropped.
            base.Release(item);
        }


        #endregion
    }
}
