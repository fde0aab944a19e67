/*
 * Pool contract: Take returns a UserTimelineEntry and Release accepts one back.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
    public interface IUserTimelineEntryPool
    {
        UserTimelineEntry Take();
        void Release(UserTimelineEntry entry);
    }
}
