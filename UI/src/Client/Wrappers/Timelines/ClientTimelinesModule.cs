using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Storable.UserLogic;

namespace Client.Wrappers.Timelines
{
    /// <summary>
    /// The user's timelines module on the client, built from the session's system module. The
    /// client can also complete a timeline whose time is not over yet, when the server says so.
    /// </summary>
    public class ClientTimelinesModule : TimelinesModule
    {
        private readonly ITimelineController<UserTimelineId> _controller;

        public ClientTimelinesModule(UserSystemModuleInfo info, ITimelineController<UserTimelineId> timelineController,
            IUserTimelineEntryPool entryPool)
            : base(info, timelineController, entryPool)
        {
            _controller = timelineController;
        }

        /// <summary>
        /// Completes the timeline at once, whether or not its time is over; an unknown id is
        /// ignored.
        /// </summary>
        public void ForceCompleteTimelineProcess(int timelineId)
        {
            UserTimelineEntry entry = FindTimelineProcess(timelineId);
            if (entry == null)
            {
                return;
            }

            _controller.StopTimelineProcess(entry.Timeline.Id);
            CompleteTimelineProcess(entry, true);
        }
    }

    public static class ClientTimelinesExtensions
    {
        /// <summary>
        /// The user's timelines module as the client built it.
        /// </summary>
        public static ClientTimelinesModule ClientTimelines(this User user)
        {
            return (ClientTimelinesModule)user.Timelines;
        }
    }
}
