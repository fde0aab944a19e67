using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Storable.UserLogic;

namespace Client.Wrappers.Timelines
{
    /// <summary>
    /// The user's timelines module on the client, built from the session's system module.
    /// </summary>
    public class ClientTimelinesModule : TimelinesModule
    {
        public ClientTimelinesModule(UserSystemModuleInfo info, ITimelineController<UserTimelineId> timelineController,
            IUserTimelineEntryPool entryPool)
            : base(info, timelineController, entryPool)
        {
        }
    }
}
