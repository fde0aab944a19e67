using System;

namespace Comfort.Transceivers
{
    /// <summary>
    /// Joins incoming bytes back into the messages DataPacketWriter sent (Int32 length, then the
    /// body) and hands each complete message to the receiver. Bytes of an unfinished message are
    /// kept until the rest arrives, so every offered byte is taken.
    /// </summary>
    public sealed class DataPacketReader
    {
        private readonly BinaryReceiver _receiver;
        private byte[] _buffer = new byte[1024];
        private int _count;

        public DataPacketReader(BinaryReceiver receiver)
        {
            _receiver = receiver;
        }

        public int Transceive(ref ArraySegment<byte> segment)
        {
            if (_count + segment.Count > _buffer.Length)
            {
                var buffer = new byte[Math.Max(_buffer.Length * 2, _count + segment.Count)];
                Buffer.BlockCopy(_buffer, 0, buffer, 0, _count);
                _buffer = buffer;
            }
            Buffer.BlockCopy(segment.Array, segment.Offset, _buffer, _count, segment.Count);
            _count += segment.Count;

            var offset = 0;
            while (_count - offset >= sizeof(int))
            {
                var length = BitConverter.ToInt32(_buffer, offset);
                if (length < 0)
                    throw new InvalidOperationException("Bad data packet length: " + length);
                if (_count - offset - sizeof(int) < length)
                    break;
                offset += sizeof(int);
                _receiver.Receive(_buffer, offset, length);
                offset += length;
            }

            if (offset > 0)
            {
                _count -= offset;
                if (_count > 0)
                    Buffer.BlockCopy(_buffer, offset, _buffer, 0, _count);
            }
            return segment.Count;
        }
    }
}
