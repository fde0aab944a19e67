/*
 * Per-item parameters for an event summary view: a list index, the event source it shows and a
 * selection flag. Setup binds a source and resets selection to false; Clear drops the source but
 * keeps Index and IsSelected.
 */
using Client.Wrappers;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using System;

namespace UI.NScreens.EventsScreen
{
    using Client.Monitors;

    public class EventSummaryViewParams : ViewParamsBase
    {
        public int Index;
        public ClientEventsStore.EventModelSource EventModelSource;
        public bool IsSelected;

        public void SetIndex(int index)
        {
            Index = index;
        }

        public void Setup(ClientEventsStore.EventModelSource eventModelSource)
        {
            EventModelSource = eventModelSource;
            IsSelected = false;
        }

        public void Clear()
        {
            EventModelSource = null;
        }
    }
}
