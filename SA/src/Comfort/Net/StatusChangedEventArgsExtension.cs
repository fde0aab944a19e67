/*
 * Sorts peer state and status-change events into connect, reconnect and disconnect cases. It uses
 * fixed error-code sets and pairs of statuses. The peer checks read an IPeer's Status, ErrorCode
 * and ConnectionCached, and the event checks compare Status with StatusOld.
 */
using System.Linq;

namespace Comfort.Net
{
    public static class StatusChangedEventArgsExtension
    {
        /// <summary>
        /// Lists the error codes with which a Disconnected peer may connect again;
        /// ReconnectAllowedCodes narrows this to Timeout alone for reconnects.
        /// </summary>
        public static readonly ErrorCode[] ConnectAllowedCodes =
        {
            ErrorCode.None,
            ErrorCode.CacheMiss,
            ErrorCode.Timeout,
        };

        public static readonly ErrorCode[] ReconnectAllowedCodes =
        {
            ErrorCode.Timeout,
        };

        public static readonly ErrorCode[] DisconnectedCodes =
        {
            ErrorCode.Disconnected,
            ErrorCode.Destroyed,
            ErrorCode.ClosedByServer,
            ErrorCode.WrongVersion,
        };

        /// <summary>
        /// Scans the array by equality: a null array throws and an empty one gives false.
        /// </summary>
        public static bool IsContain(this Status[] statuses, Status status)
        {
            for (int i = 0, count = statuses.Count(); i < count; i++)
            {
                if (statuses[i] == status)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsContain(this ErrorCode[] codes, ErrorCode error)
        {
            for (int i = 0, count = codes.Count(); i < count; i++)
            {
                if (codes[i] == error)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ReconnectingTimeout allows a connect whatever the error code. Disconnected allows one
        /// only with None, CacheMiss or Timeout, so Disconnected with ClosedByServer gives false.
        /// </summary>
        public static bool IsConnectAllowed(this IPeer peer)
        {
            return peer.Status == Status.Disconnected && ConnectAllowedCodes.IsContain(peer.ErrorCode) || peer.Status == Status.ReconnectingTimeout;
        }

        /// <summary>
        /// Has the same shape as IsConnectAllowed but also needs a cached connection, and from
        /// Disconnected only a Timeout code qualifies.
        /// </summary>
        public static bool IsReconnectAllowed(this IPeer peer)
        {
            return peer.ConnectionCached &&
                   (peer.Status == Status.Disconnected && ReconnectAllowedCodes.IsContain(peer.ErrorCode) ||
                    peer.Status == Status.ReconnectingTimeout);
        }

        public static bool IsDisconnectedErrorCode(this ErrorCode errorCode)
        {
            return DisconnectedCodes.IsContain(errorCode);
        }

        /// <summary>
        /// Only the move from Connecting to Connected counts here; a move from Reconnecting to
        /// Connected is reported by IsReconnectedEvent.
        /// </summary>
        public static bool IsConnectedEvent(this StatusChangedEventArgs args)
        {
            return args.Status == Status.Connected && args.StatusOld == Status.Connecting;
        }

        public static bool IsReconnectingEvent(this StatusChangedEventArgs args)
        {
            return args.Status == Status.Reconnecting;
        }

        public static bool IsReconnectedEvent(this StatusChangedEventArgs args)
        {
            return args.Status == Status.Connected && args.StatusOld == Status.Reconnecting;
        }

        public static bool IsReconnectingFailedEvent(this StatusChangedEventArgs args)
        {
            // A reconnect has failed when the status leaves Reconnecting for either Disconnecting
            // or Disconnected.
            return (args.Status == Status.Disconnecting || args.Status == Status.Disconnected) && args.StatusOld == Status.Reconnecting;
        }

        public static bool IsReconnectingTimeoutEvent(this StatusChangedEventArgs args)
        {
            return args.Status == Status.ReconnectingTimeout;
        }
    }
}
