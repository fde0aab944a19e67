/*
 * Wraps a two-argument delegate: Parse reads both arguments from the stream and invokes it, and
 * Drop clears every reference.
 */
using System;
using System.IO;
using AdvancedBinary.Core;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    internal sealed class Wrapper4ActionTT : IWrapper
    {
        private Delegate _action;
        private TypeDeserializer _typeDeserializer0;
        private TypeDeserializer _typeDeserializer1;


        internal Wrapper4ActionTT(long registryId, Delegate action, TypeDeserializer typeDeserializer0, TypeDeserializer typeDeserializer1)
        {
            RegistryId = registryId;
            _action = action;
            _typeDeserializer0 = typeDeserializer0;
            _typeDeserializer1 = typeDeserializer1;
        }

        public long RegistryId { get; private set; }

        void IWrapper.Drop()
        {
            _action = null;
            _typeDeserializer0 = null;
            _typeDeserializer1 = null;
        }

        void IWrapper.Parse(BinaryReader reader, IPipe pipe)
        {
            // C# evaluates arguments left to right, so the first deserializer always reads first
            // and the wire order must match parameter order.
            _action.DynamicInvoke(_typeDeserializer0(reader, pipe), _typeDeserializer1(reader, pipe));
        }
    }
}
