/*
 * Carries several protocols over one stream by prefixing each message with its protocol's type
 * byte and passing the rest to that protocol's codec. The constructor maps every message type to
 * its protocol byte and codec for writing, and each protocol byte to its codec for reading. Write
 * and Read then only do lookups. All message types of one protocol share one codec instance.
 */
using DotNetty.Buffers;
using SA.Messenger.Common;
using SA.Network.Common;
using SA.Network.Framing.Abstract;
using SA.Network.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SA.Network.Serialization
{
    internal sealed class ProtocolSeparator : IDataCodec
    {
        /// <summary>
        /// Pairs a protocol byte with its codec. Equality compares the byte directly and the codec
        /// through object.Equals.
        /// </summary>
        struct DataCodecTuple : IEquatable<DataCodecTuple>
        {
            public readonly byte ProtocolType;
            public readonly IDataCodec ActualCodec;

            public DataCodecTuple(byte protocolType, IDataCodec actualCodec)
            {
                ProtocolType = protocolType;
                ActualCodec = actualCodec;
            }

            public void Deconstruct(out byte protocolType, out IDataCodec actualCodec)
            {
                protocolType = ProtocolType;
                actualCodec = ActualCodec;
            }

            public bool Equals(DataCodecTuple other)
            {
                return this.ProtocolType == other.ProtocolType && object.Equals(this.ActualCodec, other.ActualCodec);
            }

            public override bool Equals(object obj)
            {
                if (Object.ReferenceEquals(null, obj)) return false;

                return obj is DataCodecTuple && Equals((DataCodecTuple)obj);
            }

            public override int GetHashCode()
            {
                // Combines the two hashes by multiplying by 397 and XOR-ing, and a null codec
                // contributes 0.
                return (this.ProtocolType.GetHashCode() * 397) ^ (this.ActualCodec != null ? this.ActualCodec.GetHashCode() : 0);
            }
        }

        private readonly Dictionary<Type, DataCodecTuple> _messageTypeToCodec;
        private readonly Dictionary<byte, IDataCodec> _protocolTypeToCodec;

        public ProtocolSeparator(Func<IDataCodec> codecFactory, params ProtocolContract[] protocols)
        {
            if (protocols == null)
                throw new ArgumentNullException(nameof(protocols));

            // Capacities are the total type count and the protocol count. The per-protocol type
            // codes are not kept here, only the types.
            _messageTypeToCodec = new Dictionary<Type, DataCodecTuple>(protocols.Sum(p => p.Types.Count));
            _protocolTypeToCodec = new Dictionary<byte, IDataCodec>(protocols.Length);

            foreach (var protocol in protocols)
            {
                // The factory runs once per protocol, so each protocol gets its own codec
                // instance.
                var codec = codecFactory?.Invoke();

                if (codec == null)
                    codec = new MessengerCodec();

                // The enum value is cast to a byte, and that byte is the wire prefix. For example,
                // a protocol type of 2 puts 0x02 before each of its messages.
                var protocolType = (byte)protocol.ProtocolType;

                // Dictionary.Add throws ArgumentException if a message type appears in two
                // protocols, or if two protocols share a protocol type.
                foreach (var (messageType, _) in protocol.Types)
                    _messageTypeToCodec.Add(messageType, new DataCodecTuple(protocolType, codec));

                _protocolTypeToCodec.Add(protocolType, codec);
            }
        }

        public void Write(INetworkMessage networkMessage, IByteBuffer buffer)
        {
            // The lookup uses the exact runtime type, so a derived message type must itself be
            // listed in a protocol.
            if (!_messageTypeToCodec.TryGetValue(networkMessage.GetType(), out DataCodecTuple dataCodec))
                throw new NetworkException($"Failed to retreive codec for {networkMessage.GetType().FullName}");

            buffer.WriteByte(dataCodec.ProtocolType);
            dataCodec.ActualCodec.Write(networkMessage, buffer);
        }

        public INetworkMessage Read(IByteBuffer buffer)
        {
            // Reads the prefix byte that Write put down, and the matching codec then reads the
            // remainder of the message.
            var protocolType = buffer.ReadByte();

            if (!_protocolTypeToCodec.TryGetValue(protocolType, out IDataCodec codec))
                throw new NetworkException($"Failed to retreive codec for protocol {protocolType}");

            return codec.Read(buffer);
        }
    }
}
