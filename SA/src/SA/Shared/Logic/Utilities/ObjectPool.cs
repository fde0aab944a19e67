/*
 * Pools objects at two levels. The static ObjectPool registry maps each object type to one
 * IObjectPool, and ObjectPool<T> stores reusable instances in a thread-safe queue with an optional
 * size cap. Init must run before Take or Release; otherwise Release only logs an error, while Take
 * logs and then throws. ObjectPoolWithCreation creates items on demand and resets them with a
 * sanitizer on release.
 */
using System;
using System.Collections.Generic;

using SA.Common.SharedProviders;

using SA.Shared.Logic.Utilities.Concurrent;

namespace SA.Shared.Logic.Utilities
{
    public sealed class ObjectPool
    {
        /// <summary>
        /// Each Init call replaces this reference wholesale, and it is read without locking.
        /// </summary>
        private static ObjectPool _instance;

        private readonly Dictionary<Type, IObjectPool> _pools;

        private ObjectPool(Dictionary<Type, IObjectPool> pools)
        {
            _pools = pools;
        }

        public static void Init(ICollection<IObjectPool> pools)
        {
            if (pools == null)
            {
                throw new ArgumentNullException("pools");
            }

            var poolsByType = new Dictionary<Type, IObjectPool>(pools.Count);

            foreach (var pool in pools)
            {
                // Dictionary.Add throws ArgumentException when two pools report the same
                // ObjectType, and the previous instance stays in place.
                poolsByType.Add(pool.ObjectType, pool);
            }

            _instance = new ObjectPool(poolsByType);
        }

        public static T Take<T>() where T : IPoolable
        {
            var objectPool = GetInstance();
            var type = typeof(T);
            // Null results when Init has not run, when no pool exists for T, or when the pool was
            // empty and cannot create items. All three cases end in the exception below.
            var value = objectPool?.Take(type);
            if (value == null)
            {
                throw new Exception($"Can't take {type.FullName} from pool");
            }

            return (T)value;
        }

        public object Take(Type type)
        {
            var pool = GetPool(type);
            return pool?.TakeObject();
        }

        public static void Release(IPoolable handler)
        {
            var objectPool = GetInstance();
            objectPool?.ReleaseInternal(handler);
        }

        private void ReleaseInternal(IPoolable handler)
        {
            // Uses the runtime type, so the object goes to the pool registered for its concrete
            // class. An unknown type is logged, and the object is not stored.
            var type = handler.GetType();
            var pool = GetPool(type);
            pool?.Release(handler);
        }

        private static ObjectPool GetInstance()
        {
            var objectPool = _instance;
            if (objectPool == null)
            {
                SharedLogs.Instance.LogError("ObjectPool is uninited");
            }

            return objectPool;
        }

        private IObjectPool GetPool(Type type)
        {
            // On a miss, pool stays null, and callers treat null as "no pool" after this error is
            // logged.
            if (!_pools.TryGetValue(type, out var pool))
            {
                SharedLogs.Instance.LogError($"Pooling is not supported for {type.FullName}");
            }

            return pool;
        }
    }

    public class ObjectPool<T> : IPooledObjectProvider<T>, IObjectPool, IPooledObjectProvider, IPooledObjectReleaser where T : class
    {
        private readonly Action<T> _release;
        
        private readonly ConcurrentBag<T> _pool = new ConcurrentBag<T>();

        private readonly int _limit;

        protected int Size => _pool.Count;

        public ObjectPool(int limit = -1)
        {
            // The release strategy is chosen once. A negative limit (the default -1) means
            // unbounded, and 0 or more caps the stored count. With limit 0, every release is
            // discarded.
            _release = limit >= 0 ? ReleaseInternalWithLimit : ReleaseInternal;
            _limit = limit;
        }

        public Type ObjectType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Adds count items without checking the limit, so a prefill can exceed it. A count of 0
        /// adds nothing.
        /// </summary>
        public void Init(int count, Func<T> itemFactory)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (itemFactory == null)
            {
                throw new ArgumentNullException("itemFactory");
            }

            for (int i = 0; i < count; i++)
            {
                var item = itemFactory();
                _pool.Add(item);
            }
        }

        public virtual T Take()
        {
            T result;
            // On an empty pool, TryTake leaves result at default, so Take returns null.
            _pool.TryTake(out result);
            return result;
        }

        public object TakeObject()
        {
            return Take();
        }

        public void Release(object obj)
        {
            // Throws InvalidCastException when obj is not a T.
            Release((T)obj);
        }

        public virtual void Release(T item)
        {
            _release(item);
        }

        private void ReleaseInternal(T item)
        {
            _pool.Add(item);
        }

        private void ReleaseInternalWithLimit(T item)
        {
            // Example: with limit 2 and 2 items stored, the released item is not added and is left
            // for garbage collection.
            if (Size < _limit)
            {
                _pool.Add(item);
            }
        }
    }
    
    public sealed class ObjectPoolWithCreation<T> : ObjectPool<T> where T : class
    {
        private readonly Func<T> _objectFactory;

        private readonly Action<T> _sanitizer;

        public ObjectPoolWithCreation(Func<T> objectFactory, Action<T> sanitizer, int initialCount = 0, int limit = -1) :
            base (limit)
        {
            _objectFactory = objectFactory;
            _sanitizer = sanitizer;

            if (initialCount > 0)
            {
                // Prefill calls the factory directly, and new items are not passed through the
                // sanitizer.
                Init(initialCount, objectFactory);
            }
        }

        #region Overrides of ObjectPool<T>

        public override T Take()
        {
            T item = base.Take();

            if (item == null)
            {
                // Creates an item on demand when the pool is empty, so Take returns null only if
                // the factory does.
                item = _objectFactory();
            }

            return item;
        }

        public override void Release(T item)
        {
            // Sanitizing runs before the base limit check, so even items that will be dropped are
            // reset.
            _sanitizer(item);
            base.Release(item);
        }


        #endregion
    }
}
