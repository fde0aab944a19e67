using SA.Shared.Client;

namespace Client.Wrappers
{
    /// <summary>
    /// The quest system of the client's user; the shared quest logic with its events (started,
    /// completed, claimed) that the client's screens listen to.
    /// </summary>
    public sealed class ClientQuestSystem : SharedClientQuestSystem
    {
    }
}
