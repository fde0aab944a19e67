using System;
using Comfort.Transceivers;

namespace Comfort.Net
{
    /// <summary>
    /// One session between two peers. It outlives reconnects of the transport below it: it is
    /// Losted while no transport carries it and Restored when one does again.
    /// </summary>
    public interface IConnection
    {
        long Id { get; }
        string ProfileId { get; }
        TimeSpan Ping { get; }
        ConnectionState State { get; }
        Transceiver Receiver { get; set; }
        event Action<ConnectionLostedEventArgs> LostedEvent;
        event Action<ConnectionRestoredEventArgs> RestoredEvent;
        event Action<ConnectionClosingEventArgs> ClosingEvent;
        event Action<ConnectionClosedEventArgs> ClosedEvent;
        int Send(ref ArraySegment<byte> segment);
        void Close(ErrorCode errorCode);
    }
}
