using Comfort.Communication.Core;

namespace Comfort.Communication.Proxies
{
    /// <summary>
    /// Builds the proxy object (a delegate or an interface implementation) that sends calls to the
    /// remote handler with the given id. Offset 255 marks a top-level handler.
    /// </summary>
    public delegate object ProxyFactory(ref CommunicationId id, byte offset, IPipe pipe);
}
