using System;
using System.IO;

namespace Comfort.Transceivers
{
    /// <summary>
    /// Collects one message. Dispose sends it through the transceiver as a single segment: an
    /// Int32 body length (little-endian) and then the body, which DataPacketReader splits again.
    /// </summary>
    public sealed class DataPacketWriter : BinaryWriter
    {
        private readonly Transceiver _transceiver;
        private readonly MemoryStream _stream;
        private bool _sent;

        public DataPacketWriter(Transceiver transceiver) : this(transceiver, new MemoryStream())
        {
        }

        private DataPacketWriter(Transceiver transceiver, MemoryStream stream) : base(stream)
        {
            _transceiver = transceiver;
            _stream = stream;
            // Room for the length, filled in when the message is sent.
            Write(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_sent)
            {
                _sent = true;
                Flush();
                var buffer = _stream.GetBuffer();
                var length = (int)_stream.Length;
                var bodyLength = length - sizeof(int);
                buffer[0] = (byte)bodyLength;
                buffer[1] = (byte)(bodyLength >> 8);
                buffer[2] = (byte)(bodyLength >> 16);
                buffer[3] = (byte)(bodyLength >> 24);
                var segment = new ArraySegment<byte>(buffer, 0, length);
                _transceiver(ref segment);
            }
            base.Dispose(disposing);
        }
    }
}
