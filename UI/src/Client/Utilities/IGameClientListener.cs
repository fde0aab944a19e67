/*
 * A named listener that can reconnect, report its validity and clear its event.
 */
namespace Client.Utilities
{
    public interface IGameClientListener
    {
        void Reconnect();

        string ListenerName { get; }

        bool ListenerValid { get; }
        
        void ClearEvent();
    }
}
