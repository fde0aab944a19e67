/*
 * Treats a timeline as finished when it is null, marked complete, past its time, or inactive.
 */
using SA.Shared.Logic.Modules.UserLogic.Timelines;

namespace Client.Extensions
{
    public static class TimelineEntityExtensions
    {
        public static bool IsComplete(this TimelineEntity timelineEntity)
        {
            return timelineEntity == null || timelineEntity.IsComplete == true || timelineEntity.IsTimeOver == true || timelineEntity.IsActive == false;
        }
    }
}
