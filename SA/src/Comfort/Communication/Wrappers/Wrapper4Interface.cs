/*
 * Routes a message for an interface to one of its methods: the first byte indexes the per-method
 * wrappers, whose order follows the interface methods the factory enumerated, and that wrapper
 * reads the rest.
 */
using System.IO;
using AdvancedBinary.Core;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    internal sealed class Wrapper4Interface : IWrapper
    {
        private IWrapper[] _wrappers;

        public Wrapper4Interface(long registryId, IWrapper[] wrappers)
        {
            RegistryId = registryId;
            _wrappers = wrappers;
        }
        public long RegistryId { get; private set; }

        public void Parse(BinaryReader reader, IPipe pipe)
        {
            var index = reader.ReadByte();
            var wrapper = _wrappers[index];
            wrapper.Parse(reader, pipe);
        }

        public void Drop()
        {
            _wrappers = null;
        }
    }
}
