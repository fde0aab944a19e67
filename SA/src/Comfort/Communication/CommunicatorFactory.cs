using Comfort.Communication.Core;

namespace Comfort.Communication
{
    /// <summary>
    /// Builds a communicator over a registry. Both sides of a link must use registries built from
    /// the same protocol types.
    /// </summary>
    public static class CommunicatorFactory
    {
        public static ICommunicator Create(ITypesRegistry typesRegistry)
        {
            return new Communicator(new CodeFactory(typesRegistry));
        }
    }
}
