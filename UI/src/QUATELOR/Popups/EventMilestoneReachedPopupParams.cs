/*
 * Popup parameters for an event milestone being reached: they carry the milestone, the event's
 * parameters and a league id, under the milestone-reached notification type and priority.
 */
using SA.Shared.Logic.Parameters;

namespace QUATELOR.Popups
{
    public class EventMilestoneReachedPopupParams : PopupParamsBase
    {
        public EventMilestoneContainer Milestone;
        public EventParams EventParams;
        public int LeagueId;

        public EventMilestoneReachedPopupParams(EventMilestoneContainer milestone, EventParams eventParams, int leagueId) :
            base(UIPopupSystem.PopupNotificationType.EventMilestoneReached, UIPopupSystem.PopupPriority.EventMilestoneReached)
        {
            Milestone = milestone;
            EventParams = eventParams;
            LeagueId = leagueId;
        }
    }
}
