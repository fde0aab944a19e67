/*
 * Wraps a three-argument delegate; Parse deserializes the arguments from one stream and passes
 * them to DynamicInvoke, and Drop releases the delegate and all three deserializers so nothing is
 * held after the wrapper is dropped.
 */
using System;
using System.IO;
using AdvancedBinary.Core;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    internal sealed class Wrapper4ActionTTT : IWrapper
    {
        private Delegate _action;
        private TypeDeserializer _deserializer0;
        private TypeDeserializer _deserializer1;
        private TypeDeserializer _deserializer2;

        internal Wrapper4ActionTTT(long registryId, Delegate action, TypeDeserializer deserializer0, TypeDeserializer deserializer1, TypeDeserializer deserializer2)
        {
            RegistryId = registryId;
            _action = action;
            _deserializer0 = deserializer0;
            _deserializer1 = deserializer1;
            _deserializer2 = deserializer2;
        }

        public long RegistryId { get; private set; }

        void IWrapper.Drop()
        {
            _action = null;
            _deserializer0 = null;
            _deserializer1 = null;
            _deserializer2 = null;
        }

        void IWrapper.Parse(BinaryReader reader, IPipe pipe)
        {
            // Arguments are read strictly in parameter order, since C# evaluates them left to
            // right.
            _action.DynamicInvoke(_deserializer0(reader, pipe), _deserializer1(reader, pipe), _deserializer2(reader, pipe));
        }
    }
}
