/*
 * Adapts a DotNetty IByteBuffer to the Stream API for one direction, chosen at construction:
 * reading when canWrite is false, writing when it is true. Reads and writes move the buffer's own
 * reader and writer indices, and the stream never releases the buffer.
 */
using System;
using System.IO;
using DotNetty.Buffers;

namespace SA.Network.Common
{
    public sealed class ByteBufferStream : Stream
    {
        private readonly bool _canWrite;
        private readonly IByteBuffer _byteBuffer;

        public ByteBufferStream(IByteBuffer byteBuffer, bool canWrite)
        {
            _byteBuffer = byteBuffer;
            _canWrite = canWrite;
        }
        
        public override bool CanRead => !_canWrite;
        public override bool CanWrite => _canWrite;
        public override bool CanSeek => false;

        public override int Read(byte[] buffer, int offset, int count)
        {
            // The count is clamped to what is readable. Asking for 100 bytes with 30 readable
            // copies 30 and returns 30, and the next call returns 0, which is the Stream
            // end-of-data value.
            var bytesToRead = Math.Min(count, _byteBuffer.ReadableBytes);
            
            _byteBuffer.ReadBytes(buffer, offset, bytesToRead);

            return bytesToRead;
        }

        public override int ReadByte()
        {
            // The buffer's byte is widened to int, so the result lies in the range 0 to 255.
            return _byteBuffer.ReadByte();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _byteBuffer.WriteBytes(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            _byteBuffer.WriteByte(value);
        }

        /// <summary>
        /// There is nothing to flush, because writes go straight into the buffer.
        /// </summary>
        public override void Flush()
        {
            // Not supported.
        }

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }
        
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }
    }

}
