namespace SA.Network.Messages
{
    /// <summary>
    /// Anything that travels over a DotNetty connection as one frame.
    /// </summary>
    public interface INetworkMessage
    {
    }

    /// <summary>
    /// A request: it goes out wrapped with a response id, and the peer answers under that id.
    /// </summary>
    public interface INetworkMessageWithResponse : INetworkMessage
    {
    }

    public interface INetworkMessageWithResponse<TResponse> : INetworkMessageWithResponse
    {
    }
}
