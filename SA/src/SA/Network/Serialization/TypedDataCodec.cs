/*
 * Per-message-type MessagePack codec. The abstract base lets DataCodec keep codecs for different
 * types in one map, and the generic subclass casts to its type and serializes with it.
 */
using System;
using DotNetty.Buffers;
using SA.Network.Messages;
using SA.Network.Common;
using MessagePack;

namespace SA.Network.Serialization
{
    internal abstract class TypedDataCodec
    {
        public abstract TypeCode TypeCode { get; }

        public abstract void Write(INetworkMessage networkMessage, IByteBuffer buffer);

        public abstract INetworkMessage Read(IByteBuffer buffer);
    }

    internal sealed class TypedDataCodec<TNetworkMessage> : TypedDataCodec where TNetworkMessage : INetworkMessage
    {
        public TypedDataCodec(TypeCode typeCode)
        {
            TypeCode = typeCode;
        }

        public override TypeCode TypeCode { get; }

        /// <summary>
        /// Throws InvalidCastException if it is given another message type. DataCodec avoids this
        /// by choosing the codec by exact type.
        /// </summary>
        public override void Write(INetworkMessage networkMessage, IByteBuffer buffer) => Write((TNetworkMessage)networkMessage, buffer);

        private void Write(TNetworkMessage networkMessage, IByteBuffer buffer)
        {
            buffer.WriteTypeCode(TypeCode);

            var stream = new ByteBufferStream(buffer, canWrite: true);

            MessagePackSerializer.Serialize(stream, networkMessage);
        }

        /// <summary>
        /// Unlike Write, which writes the type code, Read does not read it. The caller must already
        /// have consumed the code, as DataCodec.Read does.
        /// </summary>
        public override INetworkMessage Read(IByteBuffer buffer)
        {
            var stream = new ByteBufferStream(buffer, canWrite: false);

            return MessagePackSerializer.Deserialize<TNetworkMessage>(stream);
        }
    }
}
