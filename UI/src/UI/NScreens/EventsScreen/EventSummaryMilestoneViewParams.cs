/*
 * Carries the event model source from which EventSummaryMilestoneViewModel reads the event
 * parameters, the ranking and the ranking-change notices.
 */
using Client.Wrappers;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.EventsScreen
{
    public class EventSummaryMilestoneViewParams : ViewParamsBase
    {
        public ClientEventsStore.EventModelSource EventModelSource;

        public EventSummaryMilestoneViewParams(ClientEventsStore.EventModelSource eventModelSource)
        {
            EventModelSource = eventModelSource;
        }
    }
}
