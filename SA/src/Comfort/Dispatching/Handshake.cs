using System;
using System.IO;
using Comfort.Net.Dispatching;
using Comfort.Net.Tcp;

namespace Comfort.Dispatching
{
    /// <summary>
    /// The session handshake that runs on a fresh socket before any connection packet. Each
    /// handshake message is an Int32 length (little-endian) and a body.
    /// Request body: a kind byte, then for Connect the transport edition, the connection edition,
    /// profileId and productId (BinaryWriter strings); for Reconnect the connection id, the session
    /// id (Int64 each) and the bytes received so far (UInt64).
    /// Answer body: an ErrorCode byte; on None it is followed by ConnectResponse for Connect or
    /// ReconnectResponse for Reconnect. Packets of the connection may follow in the same stream.
    /// </summary>
    internal static class Handshake
    {
        internal const byte ConnectKind = 1;
        internal const byte ReconnectKind = 2;
        internal const string TransportEdition = "Tcp.E";

        internal static byte[] Build(Action<BinaryWriter> write)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(0);
                write(writer);
                writer.Flush();
                var bytes = stream.ToArray();
                var length = bytes.Length - sizeof(int);
                bytes[0] = (byte)length;
                bytes[1] = (byte)(length >> 8);
                bytes[2] = (byte)(length >> 16);
                bytes[3] = (byte)(length >> 24);
                return bytes;
            }
        }

        /// <summary>
        /// Sends the whole message, continuing after partial sends, then calls sent. Returns false
        /// if the transport refused the send; it is then closed or closing.
        /// </summary>
        internal static bool Send(ITransport transport, byte[] message, Action sent = null)
        {
            return Send(transport, message, 0, sent);
        }

        private static bool Send(ITransport transport, byte[] message, int offset, Action onSent)
        {
            var segment = new ArraySegment<byte>(message, offset, message.Length - offset);
            return transport.Send(ref segment, sent =>
            {
                if (offset + sent < message.Length)
                    Send(transport, message, offset + sent, onSent);
                else if (onSent != null)
                    onSent();
            });
        }
    }

    /// <summary>
    /// Reads one handshake message from the transport. The callback gets a reader over the body
    /// and the bytes that came after it.
    /// </summary>
    internal sealed class HandshakeReader
    {
        private readonly ITransport _transport;
        private readonly Action<BinaryReader, ArraySegment<byte>> _callback;
        private byte[] _buffer = new byte[4096];
        private int _count;
        private bool _cancelled;

        internal HandshakeReader(ITransport transport, Action<BinaryReader, ArraySegment<byte>> callback)
        {
            _transport = transport;
            _callback = callback;
        }

        internal void Start()
        {
            ReceiveNext();
        }

        internal void Cancel()
        {
            _cancelled = true;
        }

        private void ReceiveNext()
        {
            if (_cancelled)
                return;
            if (_buffer.Length - _count < 1024)
                Array.Resize(ref _buffer, _buffer.Length * 2);
            var segment = new ArraySegment<byte>(_buffer, _count, _buffer.Length - _count);
            _transport.Receive(ref segment, OnReceived);
        }

        private void OnReceived(int count)
        {
            if (_cancelled)
                return;
            _count += count;
            if (_count >= sizeof(int))
            {
                var length = BitConverter.ToInt32(_buffer, 0);
                if (length < 0)
                {
                    _transport.Close();
                    return;
                }
                var total = sizeof(int) + length;
                if (_count >= total)
                {
                    var reader = new BinaryReader(new MemoryStream(_buffer, sizeof(int), length, false));
                    _callback(reader, new ArraySegment<byte>(_buffer, total, _count - total));
                    return;
                }
                if (total > _buffer.Length)
                    Array.Resize(ref _buffer, total + 1024);
            }
            ReceiveNext();
        }
    }

    /// <summary>
    /// Moves bytes between one transport and one connection once the handshake is done: the
    /// connection's send buffer out, incoming bytes into its receive buffer. onReceived is told
    /// after each arrival; delivery to the connection's receiver is Deliver, on the dispatching
    /// thread.
    /// </summary>
    internal sealed class TransportLink
    {
        private readonly ITransport _transport;
        private readonly Connection.Context _context;
        private readonly Action _onReceived;
        private readonly object _syncObject = new object();
        private bool _sending;
        private bool _stopped;

        internal TransportLink(ITransport transport, Connection.Context context, Action onReceived)
        {
            _transport = transport;
            _context = context;
            _onReceived = onReceived;
        }

        private bool CloseWhenSent { get; set; }

        /// <summary>
        /// Closes the transport once everything queued, such as a close packet, has gone out.
        /// </summary>
        internal void CloseWhenAllSent()
        {
            CloseWhenSent = true;
            Send();
        }

        internal void Start()
        {
            ReceiveNext();
            _context.SenderSet(Send);
            Send();
        }

        internal void Stop()
        {
            lock (_syncObject)
                _stopped = true;
        }

        internal void Deliver()
        {
            if (!_stopped)
                _context.Receive();
        }

        private void Send()
        {
            ArraySegment<byte> segment;
            Action<int> callback;
            lock (_syncObject)
            {
                if (_stopped || _sending)
                    return;
                if (!_context.SendBuffer.Pop(out segment, out callback))
                {
                    if (CloseWhenSent)
                        CloseTransport();
                    return;
                }
                _sending = true;
            }

            var started = _transport.Send(ref segment, sent =>
            {
                callback(sent);
                lock (_syncObject)
                    _sending = false;
                Send();
            });
            if (!started)
            {
                lock (_syncObject)
                    _sending = false;
            }
        }

        private void CloseTransport()
        {
            _stopped = true;
            _transport.Close();
        }

        private void ReceiveNext()
        {
            ArraySegment<byte> segment;
            Action<int> commit;
            if (_stopped || !_context.ReceiveBuffer.Reserve(out segment, out commit))
                return;
            _transport.Receive(ref segment, received =>
            {
                commit(received);
                if (_stopped)
                    return;
                _onReceived();
                ReceiveNext();
            });
        }
    }
}
