/*
 * Holds an event milestone together with its index and the milestone before it; the constructor
 * stores all three as given, nulls included.
 */
using SA.Shared.Logic.Parameters;

namespace QUATELOR.Popups
{
    public class EventMilestoneContainer
    {
        public int Index;
        public EventMilestone Milestone;
        public EventMilestone PreviousMilestone;

        public EventMilestoneContainer(int index, EventMilestone milestone, EventMilestone previousMilestone)
        {
            Index = index;
            Milestone = milestone;
            PreviousMilestone = previousMilestone;
        }
    }
}
