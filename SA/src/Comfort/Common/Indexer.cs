using System.Threading;

namespace Comfort.Common
{
    /// <summary>
    /// A thread-safe counter; the first Increment returns 1.
    /// </summary>
    public sealed class Indexer
    {
        private long _value;

        public long Increment()
        {
            return Interlocked.Increment(ref _value);
        }
    }
}
