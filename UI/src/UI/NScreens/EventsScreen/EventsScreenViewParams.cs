/*
 * Holds the child parameter objects for the events list and the event info panel, created once for
 * each screen parameter instance.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NLocalMapScreen;

namespace UI.NScreens.EventsScreen
{
    public class EventsScreenViewParams : BaseScreenParameters
    {
        public EventsListViewParams EventsListViewParams = new EventsListViewParams();
        public EventInfoViewParams EventInfoViewParams = new EventInfoViewParams();
    }
}
