/*
 * Carries the event model source from which the rules view model reads its rule list.
 */
using QUATELOR.Screens;
using static Client.Wrappers.ClientEventsStore;

namespace UI.NSubScreens.EventRulesSubScreen
{
    public class EventRulesSubScreenViewParams : SubwindowScreenParameters
    {
        public EventModelSource EventModelSource;

        public EventRulesSubScreenViewParams(EventModelSource eventModelSource)
        {
            EventModelSource = eventModelSource;
        }
    }
}
