/*
 * Wraps a one-argument delegate: Parse reads the argument with the stored deserializer and invokes
 * the delegate with it. When a drop value exists, Drop delivers it to the delegate only if no
 * Parse has completed, so a delegate that never received a real call still receives one.
 */
using System;
using System.IO;
using AdvancedBinary.Core;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    internal sealed class Wrapper4ActionT : IWrapper
    {
        private Delegate _action;
        private TypeDeserializer _deserializer;
        private Func<object> _dropDeserializer;

        internal Wrapper4ActionT(long registryId, Delegate action, TypeDeserializer deserializer, Func<object> dropDeserializer)
        {
            RegistryId = registryId;
            _action = action;
            _deserializer = deserializer;
            _dropDeserializer = dropDeserializer;
        }

        public long RegistryId { get; private set; }

        void IWrapper.Drop()
        {
            if (_dropDeserializer != null)
            {
                _action.DynamicInvoke(_dropDeserializer());
                _dropDeserializer = null;
            }
            _action = null;
            _deserializer = null;
        }

        void IWrapper.Parse(BinaryReader reader, IPipe pipe)
        {
            _action.DynamicInvoke(_deserializer(reader, pipe));
            // Cleared only after the call returns, so if the deserializer or the delegate throws,
            // the drop value is still pending.
            _dropDeserializer = null;
        }
    }
}
