/*
 * Both overloads wrap the protocols in a ProtocolSeparator. Without a factory, or when the factory
 * returns null, each protocol gets its own MessengerCodec.
 */
using SA.Network.Framing.Abstract;
using System;

namespace SA.Network.Serialization
{
    public static class DataCodecFactory
    {
        public static IDataCodec Create(params ProtocolContract[] protocols)
        {
            return new ProtocolSeparator(null, protocols);
        }

        public static IDataCodec Create(Func<IDataCodec> codecFactory, params ProtocolContract[] protocols)
        {
            return new ProtocolSeparator(codecFactory, protocols);
        }
    }
}
