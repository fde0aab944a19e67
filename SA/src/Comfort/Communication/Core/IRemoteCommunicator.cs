namespace Comfort.Communication.Core
{
    /// <summary>
    /// The control channel between two communicators, reached at index 0 of its registry id.
    /// Each side validates the other's protocol, then announces the handlers it holds.
    /// </summary>
    [RemoteProcedure]
    public interface IRemoteCommunicator
    {
        void Validate(CommunicatorDefinition definition);
        void Register(CommunicationId id);
        void Register(CommunicationId[] ids);
        void Unregister(CommunicationId id);
        void Unregister(CommunicationId[] ids);
    }
}
