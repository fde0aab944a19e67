/*
 * A value stamped with the time it was cached. HasTimedOut subtracts the stamp from SharedTime's
 * current time and compares with >=, so a zero timeout counts as expired at once.
 */
using System;
using SA.Common.SharedProviders;

namespace SA.Shared.Client.Corporations
{
    public struct SharedCachedEntry<T>
    {
        public readonly DateTime TimeStamp;
        public readonly T Value;

        public SharedCachedEntry(DateTime timeStamp, T value)
        {
            TimeStamp = timeStamp;
            Value = value;
        }

        public bool HasTimedOut(TimeSpan timeout)
        {
            return SharedTime.Instance.Now - TimeStamp >= timeout;
        }
    }
}
