using System.Collections.Concurrent;
using System.Threading.Tasks;
using SA.Network.Common.Abstract;
using SA.Network.Messages;

namespace SA.Network.Common
{
    /// <summary>
    /// A request waiting for its response under ResponseId.
    /// </summary>
    public sealed class ResponsePromise
    {
        private readonly TaskCompletionSource<NetworkMessageResponse> _source =
            new TaskCompletionSource<NetworkMessageResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

        public ResponsePromise(long responseId)
        {
            ResponseId = responseId;
        }

        public long ResponseId { get; }
        public Task<NetworkMessageResponse> Task => _source.Task;

        internal bool Complete(NetworkMessageResponse response) => _source.TrySetResult(response);
        internal bool Cancel() => _source.TrySetCanceled();
    }

    /// <summary>
    /// Hands out response ids for outgoing requests and completes each promise when the response
    /// with its id comes in.
    /// </summary>
    public sealed class NetworkResponseManager
    {
        private readonly IIdGenerator<long> _idGenerator;
        private readonly ConcurrentDictionary<long, ResponsePromise> _promises = new ConcurrentDictionary<long, ResponsePromise>();

        public NetworkResponseManager(IIdGenerator<long> idGenerator)
        {
            _idGenerator = idGenerator;
        }

        public ResponsePromise ReserveResponsePromise()
        {
            var promise = new ResponsePromise(_idGenerator.GetId());
            _promises[promise.ResponseId] = promise;
            return promise;
        }

        /// <summary>
        /// Returns false for an id that nothing waits for (already answered or removed).
        /// </summary>
        public bool Complete(long responseId, NetworkMessageResponse response)
        {
            return _promises.TryRemove(responseId, out var promise) && promise.Complete(response);
        }

        public void RemovePromise(long responseId)
        {
            if (_promises.TryRemove(responseId, out var promise))
                promise.Cancel();
        }
    }
}
