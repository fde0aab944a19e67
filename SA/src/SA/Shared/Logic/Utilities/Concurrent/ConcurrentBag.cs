/*
 * A thread-safe wrapper over ConcurrentQueue with bag-style Add, TryTake and Count. Items come
 * back in the order they were added.
 */
using System.Collections.Concurrent;

namespace SA.Shared.Logic.Utilities.Concurrent
{
    public sealed class ConcurrentBag<T>
    {
        private readonly ConcurrentQueue<T> _concurrentQueue = new ConcurrentQueue<T>();

        public int Count
        {
            // A snapshot only, since concurrent Add or TryTake calls can change it right away.
            get { return _concurrentQueue.Count; }
        }

        public bool TryTake(out T result)
        {
            return _concurrentQueue.TryDequeue(out result);
        }

        public void Add(T item)
        {
            _concurrentQueue.Enqueue(item);
        }
    }
}
