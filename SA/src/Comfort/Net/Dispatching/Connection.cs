/*
 * Frames an application byte stream for one logical connection and tracks whether it is opened,
 * lost, closing or closed. Outgoing data passes through Send or SendPing into Write, which
 * prefixes a 26-byte header with two clock values and the body length, appends both to SendBuffer,
 * then calls the current sender delegate. Incoming bytes are popped from ReceiveBuffer by Receive,
 * stripped of headers by TryReceive and ParsePacketHeader, and handed to the receiver delegate in
 * pieces no longer than the current body. State changes run under the EventsCollection monitor and
 * raise Losted, Restored, Closing and Closed to handles kept in that same collection.
 */
using Comfort.Net.Monitoring;
using Comfort.Transceivers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// The constructor is private, so each instance is created by a Context and forwards Send,
    /// Close, State and Receiver to it.
    /// </summary>
    internal sealed class Connection : IConnection
    {
        /// <summary>
        /// Header layout: marker and kind byte (2), four check bytes (4), sender's UTC ticks (8),
        /// sender's estimate of the receiver's clock (8) and body length (4), 26 bytes in all.
        /// </summary>
        private const int DataHeaderWithPingSize = 26;
        /// <summary>
        /// Every incoming packet must start with this marker; the second byte picks the kind:
        /// DataIndicator1 marks a three-byte close packet whose third byte is the ErrorCode, and
        /// DataIndicator2 a data packet whose next four bytes must be DataIndicator3 to
        /// DataIndicator6.
        /// </summary>
        private const byte DataMarker = 7;
        private const byte DataIndicator1 = 255;
        private const byte DataIndicator2 = 1;
        private const byte DataIndicator3 = 10;
        private const byte DataIndicator4 = 11;
        private const byte DataIndicator5 = 12;
        private const byte DataIndicator6 = 13;
        public const string Edition = ".D1";
        private readonly Context _context;
        private readonly long _connectionId;
        private readonly string _profileId;
        /// <summary>
        /// The last clock value read from the peer and the local UTC time at which it was stored;
        /// RemoteDateTime combines them to extrapolate.
        /// </summary>
        private DateTime _remoteDateTime;
        private DateTime _localDateTime;
        /// <summary>
        /// Holds the event handles and is also the monitor that Context locks around every state
        /// change after construction, so subscription changes and state transitions do not
        /// interleave.
        /// </summary>
        private readonly EventsCollection _eventsCollection = new EventsCollection();
        private Connection(Context context, long id, string profileId)
        {
            _context = context;
            _connectionId = id;
            _profileId = profileId;
        }
        public long Id
        {
            get
            {
                return _connectionId;
            }
        }
        public string ProfileId
        {
            get
            {
                return _profileId;
            }
        }
        Transceiver IConnection.Receiver
        {
            get
            {
                return _context.Receiver;
            }
            set
            {
                _context.Receiver = value;
            }
        }
        ConnectionState IConnection.State
        {
            get
            {
                return _context.State;
            }
        }

        /// <summary>
        /// Half the round trip measured from the latest data header; written only by
        /// ParsePacketHeader.
        /// </summary>
        public TimeSpan Ping { get; private set; }
        /// <summary>
        /// Estimated current peer clock: the stored peer ticks plus the local time elapsed since
        /// they were stored. Example: peer ticks R stored, 500 ms later the getter returns R plus
        /// 500 ms. Before any header arrives both fields are zero ticks, so it returns the local
        /// UtcNow.
        /// </summary>
        private DateTime RemoteDateTime
        {
            get
            {
                return _remoteDateTime.Add(TimeSpan.FromTicks(DateTime.UtcNow.Ticks) - TimeSpan.FromTicks(_localDateTime.Ticks));
            }
            set
            {
                _remoteDateTime = value;
                _localDateTime = DateTime.UtcNow;
            }
        }
        /// <summary>
        /// All four events share one handle list; each handle reacts only to the Raise overload for
        /// its own argument type.
        /// </summary>
        event Action<ConnectionLostedEventArgs> IConnection.LostedEvent
        {
            add
            {
                _eventsCollection.Add(value);
            }
            remove
            {
                _eventsCollection.Remove(value);
            }
        }
        event Action<ConnectionRestoredEventArgs> IConnection.RestoredEvent
        {
            add
            {
                _eventsCollection.Add(value);
            }
            remove
            {
                _eventsCollection.Remove(value);
            }
        }
        event Action<ConnectionClosingEventArgs> IConnection.ClosingEvent
        {
            add
            {
                _eventsCollection.Add(value);
            }
            remove
            {
                _eventsCollection.Remove(value);
            }
        }
        event Action<ConnectionClosedEventArgs> IConnection.ClosedEvent
        {
            add
            {
                _eventsCollection.Add(value);
            }
            remove
            {
                _eventsCollection.Remove(value);
            }
        }
        int IConnection.Send(ref ArraySegment<byte> segment)
        {
            return _context.Send(ref segment);
        }
        void IConnection.Close(ErrorCode errorCode)
        {
            _context.Close(errorCode);
        }
        /// <summary>
        /// Owns the buffers, the sender and receiver delegates and the state of one Connection;
        /// SenderSet, SenderUnset, Receive and SetClosed are its internal entry points, while the
        /// Connection forwards Send and Close here.
        /// </summary>
        internal sealed class Context
        {
            private readonly Connection _connection;
            private Transceiver _receiver;
            private Action _sender;
            internal readonly SendBuffer SendBuffer;
            internal readonly ReceiveBuffer ReceiveBuffer;
            /// <summary>
            /// Body bytes of the current incoming data packet not yet passed to the receiver; zero
            /// means the next bytes must be a header. It persists across Receive calls, so one body
            /// may span several pops.
            /// </summary>
            private int _packetSize = 0;
            /// <summary>
            /// Empty body: SendPing writes it through Write, producing a header-only packet with
            /// length 0 that refreshes the peer's clock and ping values.
            /// </summary>
            private ArraySegment<byte> _pingSegment = new ArraySegment<byte>(new byte[0]);
            /// <summary>
            /// Reused for every outgoing header; it is filled and copied only while SendBuffer is
            /// locked in Write.
            /// </summary>
            private ArraySegment<byte> _header = new ArraySegment<byte>(new byte[DataHeaderWithPingSize]);
            /// <summary>
            /// The send buffer starts at 32 KiB with an 8 KiB backup of sent bytes and the receive
            /// buffer at 32 KiB; the Connection is created here, so Context and Connection come in
            /// pairs.
            /// </summary>
            public Context(ConnectionPerformance performance, long connectionId, string profileId)
            {
                State = ConnectionState.Opened;
                SendBuffer = new SendBuffer(32 * 1024, 8 * 1024, performance);
                ReceiveBuffer = new ReceiveBuffer(32 * 1024, performance);
                _connection = new Connection(this, connectionId, profileId);
            }
            internal ConnectionState State { get; private set; }
            internal IConnection Connection
            {
                get
                {
                    return _connection;
                }
            }
            internal Transceiver Receiver
            {
                get
                {
                    return _receiver;
                }
                // Setting a receiver at once tries to process bytes already waiting in
                // ReceiveBuffer.
                set
                {
                    _receiver = value;
                    Receive();
                }
            }
            internal Action Sender
            {
                get
                {
                    return _sender;
                }
            }
            /// <summary>
            /// From Losted, setting a sender makes the connection Opened and raises Restored once,
            /// after the lock is released. In any other state, only the sender is replaced and no
            /// event fires.
            /// </summary>
            internal void SenderSet(Action sender)
            {
                lock (_connection._eventsCollection)
                {
                    _sender = sender;

                    if (State != ConnectionState.Losted)
                    {
                        return;
                    }
                    else
                    {
                        State = ConnectionState.Opened;
                    }
                }
                _connection._eventsCollection.RaiseRestoredEvent(ErrorCode.None);
            }
            /// <summary>
            /// Clearing the sender moves Opened to Losted and raises Losted once, after the lock is
            /// released; in Losted, Closing or Closed only the sender is cleared.
            /// </summary>
            internal void SenderUnset(ErrorCode errorCode)
            {
                lock (_connection._eventsCollection)
                {
                    _sender = null;

                    if (State != ConnectionState.Opened)
                    {
                        return;
                    }
                    else
                    {
                        State = ConnectionState.Losted;
                    }
                }
                _connection._eventsCollection.RaiseLostedEvent(errorCode);
            }
            /// <summary>
            /// An empty segment writes nothing, so no header-only packet can come from here.
            /// Otherwise the framed bytes stay queued in SendBuffer even when no sender is set, and
            /// the result is 26 plus the body length.
            /// </summary>
            internal int Send(ref ArraySegment<byte> segment)
            {
                if (segment.Count == 0)
                {
                    return 0;
                }
                var result = Write(ref segment);
                var send = _sender;
                if (send != null)
                    send();
                return result;
            }
            /// <summary>
            /// Unlike Send, returns at once while no sender is set, so pings are not queued while
            /// the connection is lost.
            /// </summary>
            internal void SendPing()
            {
                var send = _sender;
                if (send == null)
                    return;
                Write(ref _pingSegment);
                send();
            }
            private int Write(ref ArraySegment<byte> segment)
            {
                lock (SendBuffer)
                {
                // Bytes 2 to 5 are fixed check bytes the receiver verifies; the clock values and
                // the length follow, least significant byte first.
                var header = _header.Array;
                var head = 0;
                header[head++] = DataMarker;
                header[head++] = DataIndicator2;

                header[head++] = DataIndicator3;
                header[head++] = DataIndicator4;
                header[head++] = DataIndicator5;
                header[head++] = DataIndicator6;

                // This side's own UTC ticks; the peer stores them as the base of its
                // RemoteDateTime.
                long timestamp = DateTime.UtcNow.Ticks;
                for (int i = 0; i < sizeof(long); i++)
                {
                    header[head++] = (byte)(timestamp >> (i * 8));
                }

                // The peer's clock as last seen plus time elapsed here; the peer subtracts it from
                // its own now to get the round trip without the time this side held the value.
                long remote = _connection.RemoteDateTime.Ticks;
                for (int i = 0; i < sizeof(long); i++)
                {
                    header[head++] = (byte)(remote >> (i * 8));
                }

                // Length of the body only, excluding the 26 header bytes.
                var count = segment.Count;
                header[head++] = (byte)count;
                header[head++] = (byte)(count >> 8);
                header[head++] = (byte)(count >> 16);
                header[head] = (byte)(count >> 24);

                // The header is filled and appended with the body under one lock, so another Write
                // cannot overwrite it or land between them. The result is 26 plus the body length.
                var result = SendBuffer.Write(ref _header);
                result += SendBuffer.Write(ref segment);
                return result;
                }
            }
            /// <summary>
            /// Marker, DataIndicator1 and the error code as one byte, with no 26-byte header, so
            /// the peer's ParsePacketHeader recognises it before its full-header length check.
            /// </summary>
            private void WriteClosePacket(ErrorCode errorCode)
            {
                var segment = new ArraySegment<byte>(new byte[] { DataMarker, DataIndicator1, (byte)errorCode });
                SendBuffer.Write(ref segment);
                var send = _sender;
                if (send != null)
                    send();
            }
            /// <summary>
            /// Handles at most one popped chunk per call and does nothing without a receiver, once
            /// closing has begun, while another pop is open or when nothing is unread. The callback
            /// must run even with 0, because it releases the pop lock; unconsumed bytes stay for
            /// the next call.
            /// </summary>
            internal void Receive()
            {
                var receiveDelegate = _receiver;
                ArraySegment<byte> segment;
                Action<int> callback;
                if (receiveDelegate == null || State == ConnectionState.Closing || State == ConnectionState.Closed) return;
                if (!ReceiveBuffer.Pop(out segment, out callback)) return;
                var consumed = TryReceive(ref segment, receiveDelegate);
                callback(consumed);
            }
            /// <summary>
            /// Returns the bytes of the chunk consumed, headers included, and stops early when the
            /// receiver accepts 0 bytes. Example: 26 header bytes plus 10 body bytes, receiver
            /// taking 4 then 6: header 26, then 4 leaves _packetSize 6, then 6 gives 36 handled.
            /// </summary>
            private int TryReceive(ref ArraySegment<byte> segment, Transceiver receiveDelegate)
            {
                if (receiveDelegate == null)
                {
                    return 0;
                }
                var handled = 0;
                var buffer = segment.Array;
                var offset = segment.Offset;
                var length = segment.Count;
                while (length > 0)
                {
                    if (_packetSize == 0)
                    {
                        var headerLength = ParsePacketHeader(buffer, offset, length);

                        // -1 means the header closed the connection, so nothing counts as
                        // consumed; 0 means fewer bytes than a header, kept for the next pop.
                        switch (headerLength)
                        {
                            case -1: return 0;
                            case 0: return handled;
                        }
                        length -= headerLength;
                        handled += headerLength;
                        offset += headerLength;
                    }

                    // The receiver never gets more than the remaining body, so bytes of the next
                    // header are not passed to it.
                    var eventLength = length < _packetSize ? length : _packetSize;

                    if (eventLength == 0)
                    {
                        return handled;
                    }
                    var eventSegment = new ArraySegment<byte>(buffer, offset, eventLength);

                    var received = receiveDelegate(ref eventSegment);

                    if (received == 0)
                    {
                        return handled;
                    }
                    _packetSize -= received;
                    length -= received;
                    handled += received;
                    offset += received;
                }
                return handled;
            }
            /// <summary>
            /// Returns -1 after closing on a bad or close packet, otherwise the header bytes
            /// consumed. Zero-length packets are skipped in a loop, so it stops with _packetSize
            /// above 0 or with less than a full header left; two pings followed by 5 bytes of a
            /// third header return 52.
            /// </summary>
            private int ParsePacketHeader(byte[] buffer, int offset, int count)
            {
                var handled = 0;
                // Three bytes are enough to read a whole close packet.
                while (count >= 3)
                {
                    var packetMarker = buffer[offset++];
                    var packetIndicator = buffer[offset++];

                    // A foreign first byte closes through SetClosed, which writes no close packet
                    // back.
                    if (packetMarker != DataMarker)
                    {
                        SetClosed(ErrorCode.BadPacket);
                        return -1;
                    }
                    // A close packet from the peer closes this side with the peer's error code.
                    if (packetMarker == DataMarker && packetIndicator == DataIndicator1)
                    {
                        SetClosed((ErrorCode)(buffer[offset++]));
                        return -1;
                    }
                    // An unknown kind byte goes through Close, which from Opened also queues a
                    // close packet for the peer.
                    if (packetIndicator != DataIndicator2)
                    {
                        Close(ErrorCode.BadPacket);
                        return -1;
                    }
                    if (count < DataHeaderWithPingSize)
                    {
                        return handled;
                    }
                    if (buffer[offset++] != DataIndicator3 || buffer[offset++] != DataIndicator4 || buffer[offset++] != DataIndicator5 || buffer[offset++] != DataIndicator6)
                    {
                        Close(ErrorCode.BadPacket);
                        return -1;
                    }
                    // The peer's own ticks become the base for RemoteDateTime.
                    _connection.RemoteDateTime = new DateTime(BitConverter.ToInt64(buffer, offset));
                    offset += sizeof(long);
                    // The second value is this side's ticks as the peer last saw them plus the
                    // peer's holding time, so now minus it is the network round trip. Example:
                    // sent at T, held 30 ms by the peer, back at T plus 130 ms: (130 - 30) / 2
                    // gives a 50 ms Ping.
                    _connection.Ping = TimeSpan.FromMilliseconds((DateTime.UtcNow - new DateTime(BitConverter.ToInt64(buffer, offset))).TotalMilliseconds / 2.0);
                    offset += sizeof(long);
                    _packetSize = BitConverter.ToInt32(buffer, offset);
                    handled += DataHeaderWithPingSize;
                    if (_packetSize < 0)
                    {
                        Close(ErrorCode.BadPacket);
                        return -1;
                    }
                    // A positive length leaves the body to TryReceive; length 0 is a ping, so the
                    // loop steps past its length field and reads the next header.
                    if (_packetSize > 0)
                    {
                        return handled;
                    }
                    offset += 4;
                    count -= DataHeaderWithPingSize;
                }
                return handled;
            }
            /// <summary>
            /// From Opened it moves to Closing, drops the receiver, queues a close packet and
            /// raises Closing after the lock. From Losted it closes directly through SetClosed
            /// without a close packet; in Closing or Closed it does nothing. The nested lock in
            /// SetClosed takes the same reentrant monitor.
            /// </summary>
            internal void Close(ErrorCode errorCode)
            {
                lock (_connection._eventsCollection)
                {
                    if (State == ConnectionState.Losted)
                    {
                        SetClosed(errorCode);
                        return;
                    }
                    else if (State == ConnectionState.Closing || State == ConnectionState.Closed)
                    {
                        return;
                    }
                    else
                    {
                        State = ConnectionState.Closing;
                    }
                    _receiver = null;
                }
                WriteClosePacket(errorCode);
                _connection._eventsCollection.RaiseClosingEvent(errorCode);
            }
            /// <summary>
            /// Runs its transition once; later calls return at once. From Opened it passes through
            /// Closing and raises Closing inside the lock before Closed; both delegates are dropped
            /// so nothing more is sent or received through them.
            /// </summary>
            internal void SetClosed(ErrorCode errorCode)
            {
                lock (_connection._eventsCollection)
                {
                    if (State == ConnectionState.Closed)
                    {
                        return;
                    }
                    _sender = null;
                    _receiver = null;

                    if (State == ConnectionState.Opened)
                    {
                        State = ConnectionState.Closing;
                        _connection._eventsCollection.RaiseClosingEvent(errorCode);
                    }
                    State = ConnectionState.Closed;
                }
                _connection._eventsCollection.RaiseClosedEvent(errorCode);
            }
            /// <summary>
            /// The callback is inserted ahead of the other handles, so it runs before any Closing
            /// subscriber.
            /// </summary>
            internal void SetClosingCallback(Action<ConnectionClosingEventArgs> action)
            {
                _connection._eventsCollection.SetCloseCallback(action);
            }
        }
        /// <summary>
        /// Raise methods copy the handle list under the lock and call handlers outside it, so
        /// handlers may subscribe or unsubscribe meanwhile; an exception from a handler is
        /// swallowed and skips the remaining handlers of that raise.
        /// </summary>
        internal sealed class EventsCollection
        {
            private readonly List<Handle> _handles = new List<Handle>(5);
            public EventsCollection()
            {

            }
            internal void Add(Action<ConnectionLostedEventArgs> action)
            {
                var handle = new StateLostedHandle(action);
                lock (this)
                {
                    _handles.Add(handle);
                }
            }
            internal void Add(Action<ConnectionRestoredEventArgs> action)
            {
                var handle = new StateRestoredHandle(action);
                lock (this)
                {
                    _handles.Add(handle);
                }
            }
            internal void Add(Action<ConnectionClosingEventArgs> action)
            {
                var handle = new StateClosingHandle(action);
                lock (this)
                {
                    _handles.Add(handle);
                }
            }
            internal void Add(Action<ConnectionClosedEventArgs> action)
            {
                var handle = new StateClosedHandle(action);
                lock (this)
                {
                    _handles.Add(handle);
                }
            }
            /// <summary>
            /// Matches by delegate equality; an absent delegate removes nothing, while the same
            /// delegate added twice makes SingleOrDefault throw.
            /// </summary>
            internal void Remove(Delegate action)
            {
                lock (this)
                {
                    _handles.Remove(_handles.SingleOrDefault(value => value.Action.Equals(action)));
                }
            }
            internal void SetCloseCallback(Action<ConnectionClosingEventArgs> action)
            {
                var handle = new StateClosingHandle(action);
                lock (this)
                {
                    _handles.Insert(0, handle);
                }
            }

            internal void RaiseLostedEvent(ErrorCode errorCode)
            {
                try
                {
                    Handle[] handles;
                    lock (this)
                    {
                        handles = _handles.ToArray();
                    }
                    var args = new ConnectionLostedEventArgs(errorCode);
                    foreach (var handle in handles)
                    {
                        handle.Raise(args);
                    }
                }
                catch (Exception)
                {

                }
            }
            internal void RaiseRestoredEvent(ErrorCode errorCode)
            {
                try
                {
                    Handle[] handles;
                    lock (this)
                    {
                        handles = _handles.ToArray();
                    }
                    var args = new ConnectionRestoredEventArgs(errorCode);
                    foreach (var handle in handles)
                    {
                        handle.Raise(args);
                    }
                }
                catch (Exception)
                {

                }
            }
            internal void RaiseClosingEvent(ErrorCode errorCode)
            {
                try
                {
                    Handle[] handles;
                    lock (this)
                    {
                        handles = _handles.ToArray();
                    }
                    var args = new ConnectionClosingEventArgs(errorCode);
                    foreach (var handle in handles)
                    {
                        handle.Raise(args);
                    }
                }
                catch (Exception)
                {

                }
            }
            /// <summary>
            /// The snapshot also clears every handle, so Closed is the last event any subscriber
            /// receives and no subscription survives closing.
            /// </summary>
            internal void RaiseClosedEvent(ErrorCode errorCode)
            {
                try
                {
                    Handle[] handles;
                    lock (this)
                    {
                        handles = _handles.ToArray();
                        _handles.Clear();
                    }
                    var args = new ConnectionClosedEventArgs(errorCode);
                    foreach (var handle in handles)
                    {
                        handle.Raise(args);
                    }
                }
                catch (Exception)
                {

                }
            }
            /// <summary>
            /// The base overloads do nothing and each subclass overrides only its own, so one Raise
            /// call reaches only handles of the matching event.
            /// </summary>
            private abstract class Handle
            {
                internal abstract Delegate Action
                {
                    get;
                }
                internal virtual void Raise(ConnectionLostedEventArgs args) { }
                internal virtual void Raise(ConnectionRestoredEventArgs args) { }
                internal virtual void Raise(ConnectionClosingEventArgs args) { }
                internal virtual void Raise(ConnectionClosedEventArgs args) { }

            }
            private sealed class StateLostedHandle : Handle
            {
                private readonly Action<ConnectionLostedEventArgs> _action;
                internal StateLostedHandle(Action<ConnectionLostedEventArgs> action)
                {
                    _action = action;
                }
                internal override Delegate Action
                {
                    get
                    {
                        return _action;
                    }
                }
                internal override void Raise(ConnectionLostedEventArgs args)
                {
                    _action(args);
                }

            }
            private sealed class StateRestoredHandle : Handle
            {
                private readonly Action<ConnectionRestoredEventArgs> _action;
                internal StateRestoredHandle(Action<ConnectionRestoredEventArgs> action)
                {
                    _action = action;
                }
                internal override Delegate Action
                {
                    get
                    {
                        return _action;
                    }
                }
                internal override void Raise(ConnectionRestoredEventArgs args)
                {
                    _action(args);
                }
            }
            private sealed class StateClosingHandle : Handle
            {
                private readonly Action<ConnectionClosingEventArgs> _action;
                internal StateClosingHandle(Action<ConnectionClosingEventArgs> action)
                {
                    _action = action;
                }
                internal override Delegate Action
                {
                    get
                    {
                        return _action;
                    }
                }
                internal override void Raise(ConnectionClosingEventArgs args)
                {
                    _action(args);
                }
            }
            private sealed class StateClosedHandle : Handle
            {
                private readonly Action<ConnectionClosedEventArgs> _action;
                internal StateClosedHandle(Action<ConnectionClosedEventArgs> action)
                {
                    _action = action;
                }
                internal override Delegate Action
                {
                    get
                    {
                        return _action;
                    }
                }
                internal override void Raise(ConnectionClosedEventArgs args)
                {
                    _action(args);
                }
            }
        }
    }
}
