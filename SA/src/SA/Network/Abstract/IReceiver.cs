namespace SA.Network.Abstract
{
    /// <summary>
    /// Marks an object whose ISyncReceiverT / IAsyncReceiverT (and ...WithResponse) interfaces
    /// receive messages; ReceiverFactoryBase maps them by message type.
    /// </summary>
    public interface IReceiver
    {
    }
}
