/*
 * Thread-safe counters, one 32-bit and one 64-bit, that hand out ids 1, 2, 3 and so on under a
 * lock.
 */
namespace SA.Network.Common
{
    public sealed class SequentalInt32Generator : Abstract.IIdGenerator<int>
    {
        private const int MinGlobalIdValue = 1;

        private readonly object _syncLock = new object();
        private int _nextId = MinGlobalIdValue;

        public int GetId()
        {
            lock (_syncLock)
            {
                var id = _nextId;

                // After handing out MaxValue the counter restarts at 1, so 0 and negatives are
                // never returned. For example, a call returning int.MaxValue is followed by one
                // returning 1, and ids repeat from then on.
                if (id == int.MaxValue)
                    _nextId = MinGlobalIdValue;
                else
                    ++_nextId;

                return id;
            }
        }
    }


    public sealed class SequentalInt64Generator : Abstract.IIdGenerator<long>
    {
        private const long MinGlobalIdValue = 1;

        private readonly object _syncLock = new object();
        private long _nextId = MinGlobalIdValue;

        public long GetId()
        {
            lock (_syncLock)
            {
                var id = _nextId;

                // Same wrap-around rule as the 32-bit counter: long.MaxValue is followed by 1.
                if (id == long.MaxValue)
                    _nextId = MinGlobalIdValue;
                else
                    ++_nextId;

                return id;
            }
        }
    }
}
