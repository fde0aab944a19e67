using System;

namespace SA.Common.SharedProviders
{
    /// <summary>
    /// The server's clock as this side knows it: local UTC plus the offset measured when the
    /// server last told its time.
    /// </summary>
    public class SharedTimeProviderBase
    {
        private long _offsetTicks;

        public DateTime Now
        {
            get { return DateTime.UtcNow.AddTicks(System.Threading.Interlocked.Read(ref _offsetTicks)); }
        }

        /// <summary>
        /// requestSystemTime is the local UTC time the request was sent at, serverUtc the server's
        /// time in the answer; without a request time the time of this call is used.
        /// </summary>
        public void SetOffset(DateTime? requestSystemTime, DateTime serverUtc)
        {
            var local = requestSystemTime ?? DateTime.UtcNow;
            System.Threading.Interlocked.Exchange(ref _offsetTicks, (serverUtc - local).Ticks);
        }
    }

    /// <summary>
    /// Holder of the time provider shared code reads. Until Init it uses a provider with no
    /// offset.
    /// </summary>
    public sealed class SharedTime
    {
        public static readonly SharedTime Instance = new SharedTime();

        private SharedTimeProviderBase _provider = new SharedTimeProviderBase();

        public void Init(SharedTimeProviderBase provider)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        public DateTime Now => _provider.Now;

        public void SetOffset(DateTime? requestSystemTime, DateTime serverUtc)
        {
            _provider.SetOffset(requestSystemTime, serverUtc);
        }
    }
}
