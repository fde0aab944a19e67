using System.Collections.Generic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Timelines;

namespace Client.Wrappers.Timelines
{
    /// <summary>
    /// The client's controller of user timelines. It only keeps the running timelines by id:
    /// finishing them is left to ClientLocalTimelines, which checks them every update and waits
    /// for the server where the completion type says so.
    /// </summary>
    public class ClientTimelineController : TimelineController<UserTimelineId>
    {
        public ClientTimelineController()
            : base(new Processor())
        {
        }

        private sealed class Processor : ITimelinesProcessor<UserTimelineId>
        {
            private readonly Dictionary<UserTimelineId, Timeline<UserTimelineId>> _timelines =
                new Dictionary<UserTimelineId, Timeline<UserTimelineId>>();

            public VoidResult AddTimelineProcess(Timeline<UserTimelineId> timeline)
            {
                // A timeline started again under a running id replaces it.
                _timelines[timeline.Id] = timeline;
                return VoidResult.CreateSuccess();
            }

            public void RemoveTimelineProcess(UserTimelineId timelineId)
            {
                _timelines.Remove(timelineId);
            }

            public VoidResult UpdateTimelineProcess(Timeline<UserTimelineId> timeline)
            {
                if (!_timelines.ContainsKey(timeline.Id))
                {
                    return VoidResult.CreateFailed(ErrorCode.Timeline_NotFound);
                }

                _timelines[timeline.Id] = timeline;
                return VoidResult.CreateSuccess();
            }
        }
    }
}
