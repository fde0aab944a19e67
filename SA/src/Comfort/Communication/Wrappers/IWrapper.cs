using System.IO;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    /// <summary>
    /// A local handler as the communicator holds it: Parse reads one incoming call and runs it.
    /// </summary>
    public interface IWrapper
    {
        long RegistryId { get; }
        void Parse(BinaryReader reader, IPipe pipe);
        void Drop();
    }

    public delegate IWrapper WrapperFactory(object obj);
}
