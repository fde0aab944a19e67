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

        /// <summary>
        /// The same view of the same chat is equal; another view or chat is another place on the same screen.
        /// </summary>
        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            var other = (NMessengerScreenParameters)screenParameters;
            return other.CurrentView == CurrentView && other.Id == Id
                ? ScreenParametersCompareResult.I_AM_EQUAL
                : ScreenParametersCompareResult.I_AM_TOTALLY_DIFFERENT;
        }
    }
}
