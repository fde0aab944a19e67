/*
 * Wraps a parameterless delegate so an incoming message invokes it; Parse reads nothing from the
 * stream, and Drop releases the delegate, after which Parse can no longer run.
 */
using System;
using System.IO;
using AdvancedBinary.Core;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    internal sealed class Wrapper4Action : IWrapper
    {
        private Delegate _action;

        internal Wrapper4Action(long registryId, Delegate action)
        {
            RegistryId = registryId;
            _action = action;
        }

        public long RegistryId { get; private set; }

        void IWrapper.Drop()
        {
            _action = null;
        }

        void IWrapper.Parse(BinaryReader reader, IPipe pipe)
        {
            _action.DynamicInvoke();
        }
    }
}
