/*
 * Holds the state shared by the event info view and its view model: the bound event source, the
 * active state and the two sub-view param objects. ShownRatings and LeagueId are proxies, so the
 * single stored copy lives in the nested params. Setup chooses an initial state; Default stays
 * unresolved until the view model's DefaultState replaces it in SetState.
 */
using Client.Wrappers;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.EventsScreen
{
    public class EventInfoViewParams : ViewParamsBase
    {
        public ClientEventsStore.EventModelSource EventModelSource;

        public State ActiveState;

        public EventRewardsViewParams RewardsViewParams = new EventRewardsViewParams();
        public EventRatingsViewParams RatingsViewParams = new EventRatingsViewParams();

        public EventRatingsViewParams.RatingsShown ShownRatings
        {
            get { return RatingsViewParams.ShownRatings; }
            set { RatingsViewParams.ShownRatings = value; }
        }

        public int LeagueId
        {
            get { return RewardsViewParams.LeagueId; }
            set { RewardsViewParams.LeagueId = value; }
        }

        /// <summary>
        /// Binds the source here and in both nested params so that all three refer to the same
        /// event.
        /// </summary>
        public void Activate(ClientEventsStore.EventModelSource eventModelSource)
        {
            EventModelSource = eventModelSource;

            RewardsViewParams.Activate(eventModelSource);
            RatingsViewParams.Activate(eventModelSource);
        }

        public void Setup(State state = State.Default, EventRatingsViewParams.RatingsShown ratingsShown =
                EventRatingsViewParams.RatingsShown.Default)
        {
            ActiveState = state;
            RatingsViewParams.ShownRatings = ratingsShown;
        }

        public enum State
        {
            /// <summary>
            /// Default is a placeholder that SetState turns into Rewards or Ratings; it is never
            /// shown as such.
            /// </summary>
            Default,
            Rewards,
            Ratings
        }
    }
}
