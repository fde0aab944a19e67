using QUATELOR.Screens;

namespace UI.NScreens.NMessengerScreen
{
    /// <summary>
    /// Opens the messenger screen on one of its views; for a chat view Id is the group id (group chat) or the
    /// contact id (private chat).
    /// </summary>
    public class NMessengerScreenParameters : AbstractScreenParameters
    {
        public enum View
        {
            Channels,
            Friends,
            GroupChat,
            PrivateChat,
            SearchForFriends
        }

        public View CurrentView { get; private set; }

        public long Id { get; private set; }

        public NMessengerScreenParameters(View view, long id = 0L)
        {
            CurrentView = view;
            Id = id;
        }
    }
}
