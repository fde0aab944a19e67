/*
 * Serializes network messages with MessagePack through one codec per message type. Writing looks
 * the codec up by the message's exact runtime type, and reading first takes a one-byte type code
 * and looks the codec up by that. Both maps are filled once from a ProtocolContract and are only
 * read afterwards.
 */
using DotNetty.Buffers;
using MessagePack;
using MessagePack.Resolvers;
using SA.Network.Messages;
using SA.Network.Common;
using SA.Network.Framing.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SA.Network.Serialization
{
    internal sealed class DataCodec : IDataCodec
    {
        private readonly Dictionary<Type, TypedDataCodec> _messageTypeToCodecMap;
        private readonly Dictionary<TypeCode, TypedDataCodec> _indexToCodecMap;

        static DataCodec()
        {
            // This runs once, before the first DataCodec is used. It changes the default resolver
            // for every MessagePack call in the process, not only for these codecs.
            MessagePackSerializer.SetDefaultResolver(ContractlessStandardResolver.Instance);
        }

        public DataCodec(ProtocolContract protocol)
        {
            if (protocol == null)
                throw new ArgumentNullException(nameof(protocol));

            var messageTypes = protocol.Types;

            _messageTypeToCodecMap = new Dictionary<Type, TypedDataCodec>(messageTypes.Count);
            _indexToCodecMap = new Dictionary<TypeCode, TypedDataCodec>(messageTypes.Count);

            var openCodecType = typeof(TypedDataCodec<>);

            foreach (var (messageType, typeCode) in messageTypes)
            {
                // Builds TypedDataCodec<messageType> by reflection and passes the type code to its
                // constructor. Add throws if a type or a code is repeated.
                var codec = (TypedDataCodec)Activator.CreateInstance(openCodecType.MakeGenericType(messageType), typeCode);

                _messageTypeToCodecMap.Add(messageType, codec);
                _indexToCodecMap.Add(typeCode, codec);
            }
        }

        public void Write(INetworkMessage networkMessage, IByteBuffer buffer)
        {
            try
            {
                // The lookup uses the exact runtime type, so a subclass of a registered message
                // has no codec.
                if (!_messageTypeToCodecMap.TryGetValue(networkMessage.GetType(), out TypedDataCodec codec))
                    throw new NetworkException("Failed to retreive codec");

                codec.Write(networkMessage, buffer);
            }
            catch (Exception exception)
            {
                // Every failure, including the missing-codec exception just above, leaves as a
                // NetworkException that names the message type and carries the cause as its inner
                // exception.
                throw new NetworkException($"Serialization failed for {networkMessage.GetType()}", exception);
            }
        }

        public INetworkMessage Read(IByteBuffer buffer)
        {
            // If too few bytes are readable, success is set to false and nothing is consumed.
            buffer.ReadTypeCode(out TypeCode code, out bool success);
            
            if (!success)
                throw new NetworkException("Failed to retreive type code");

            if (!_indexToCodecMap.TryGetValue(code, out TypedDataCodec codec))
                throw new NetworkException($"Failed to retreive codec for index {code}");

            return codec.Read(buffer);
        }
    }
}
