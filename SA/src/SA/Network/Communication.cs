/*
 * Represents one connected channel as a message sender, identified by an integer id. Plain
 * messages are written and flushed straight to the channel, and any failure is logged and reported
 * as false. Request messages reserve a promise from the shared response manager and are sent
 * wrapped with that promise's id; the call then awaits the promise until the reply arrives. Status
 * set through SetStatus is stored under a lock, and the constructor's subscription fans it out to
 * the active and inactive events. Equality and hashing use only the id.
 */
using System;
using System.Threading.Tasks;
using DotNetty.Transport.Channels;
using Microsoft.Extensions.Logging;
using SA.Common;
using SA.Network.Common;
using SA.Network.Messages;

namespace SA.Network
{
    public sealed class Communication : Abstract.INetworkMessageSender, IEquatable<Communication>
    {
        private readonly IChannel _channel;
        private readonly NetworkResponseManager _responseManager;
        private readonly ILogger _logger;

        private readonly object _syncLock = new object();
        private ConnectionStatus _connectionStatus;

        public Communication(int communicationId, IChannel channel, NetworkResponseManager responseManager,
            ILogger logger)
        {
            if (channel == null)
            {
                throw new ArgumentNullException(nameof(channel));
            }

            if (responseManager == null)
            {
                throw new ArgumentNullException(nameof(responseManager));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            CommunicationId = communicationId;
            _channel = channel;
            _responseManager = responseManager;
            _logger = logger;

            // Every status change also raises the matching specific event through this
            // subscription. Any status other than Active or Inactive throws inside the handler.
            ConnectionStateChangedEvent += (communication, status) =>
            {
                switch (status)
                {
                    case ConnectionStatus.Active:
                        ActiveEvent?.Invoke(communication);
                        break;
                    case ConnectionStatus.Inactive:
                        InactiveEvent?.Invoke(communication);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(status), status, null);
                }
            };
        }

        public int CommunicationId { get; }

        /// <summary>
        /// The status is read under the same lock that SetStatus writes under, so a reader on
        /// another thread sees the latest assigned status.
        /// </summary>
        public ConnectionStatus ConnectionStatus
        {
            get
            {
                lock (_syncLock)
                {
                    return _connectionStatus;
                }
            }
        }

        public event Action<Communication, ConnectionStatus> ConnectionStateChangedEvent;
        public event Action<Communication> ActiveEvent;
        public event Action<Communication> InactiveEvent;

        /// <summary>
        /// An error from closing the channel is logged and returned as false instead of
        /// propagating.
        /// </summary>
        public async Task<bool> DisconnectAsync()
        {
            try
            {
                await _channel.CloseAsync();
                return true;
            }
            catch (Exception e)
            {
                _logger.LogException(e);
                return false;
            }

        }

        /// <summary>
        /// Starts the close without awaiting it and hands the task to TaskUtilities.WrapAsync.
        /// </summary>
        public void Disconnect()
        {
            TaskUtilities.WrapAsync(DisconnectAsync());
        }

        public async Task<bool> Send(INetworkMessage networkMessage)
        {
            try
            {
                await _channel.WriteAndFlushAsync(networkMessage);
                return true;
            }
            catch (Exception e)
            {
                _logger.LogException(e);
                return false;
            }
        }

        public async Task<SendResult<TResponse>> Send<TResponse>(INetworkMessageWithResponse<TResponse> message)
        {
            // The promise is reserved before anything is sent, so its id is already registered
            // when the request leaves. The id travels inside the wrapper for the other side to
            // echo back.
            var responsePromise = _responseManager.ReserveResponsePromise();
            var wrapper = new NetworkMessageWithResponseWrapper();
            wrapper.Setup(message, responsePromise.ResponseId);

            var sendResult = await Send(wrapper);

            // On a failed send the promise is removed so it does not stay reserved. The error code
            // becomes a SendResult through an implicit conversion, just as the TResponse returns
            // below do.
            if (!sendResult)
            {
                TryRemoveResponsePromise(responsePromise);
                _logger.LogWarning("Failed to send {MessageType}", message.GetType());
                return ErrorCode.SendFailed;
            }

            // There is no timeout here: the call finishes only when the promise's task completes.
            var responseNetworkMessage = await responsePromise.Task;

            try
            {
                // A typed response wrapper yields its payload. Any other message is cast directly
                // to TResponse, which throws InvalidCastException when the types do not match.
                if (responseNetworkMessage is NetworkMessageResponse<TResponse> typedResponse)
                {
                    return typedResponse.Response;
                }

                return (TResponse)(object)responseNetworkMessage;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Replies to an incoming request, tagging the reply with that request's response id so the
        /// sender can match it to its promise.
        /// </summary>
        internal Task<bool> Send(NetworkMessageResponse response, long responseId)
        {
            var wrapper = new NetworkMessageResponseWrapper();
            wrapper.Setup(response, responseId);
            return Send(wrapper);
        }

        private void TryRemoveResponsePromise(ResponsePromise responsePromise)
        {
            if (responsePromise == null)
            {
                return;
            }

            _responseManager.RemovePromise(responsePromise.ResponseId);
        }

        /// <summary>
        /// The status is written under the lock, but the event is raised outside the lock through
        /// TaskUtilities.SafeRunTask, so handlers never run while the lock is held. Copying the
        /// delegate first keeps a concurrent unsubscribe from nulling it between the check and the
        /// call.
        /// </summary>
        internal void SetStatus(ConnectionStatus status)
        {
            lock (_syncLock)
            {
                _connectionStatus = status;
            }

            var connectionStateChangedEvent = ConnectionStateChangedEvent;

            if (connectionStateChangedEvent != null)
            {
                TaskUtilities.SafeRunTask(() => connectionStateChangedEvent.Invoke(this, status), false);
            }
        }

        public override string ToString()
        {
            return CommunicationId.ToString();
        }

        #region IEquatable

        public bool Equals(Communication other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return CommunicationId == other.CommunicationId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is Communication other && Equals(other);
        }

        /// <summary>
        /// Matches Equals, which compares only CommunicationId, so equal instances always hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return CommunicationId;
        }

        #endregion
    }
}
