/*
 * Holds timelines keyed by an equatable id. Add and update report their outcome as a VoidResult,
 * while remove returns nothing.
 */
using System;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;

namespace SA.Shared.Logic.Modules.UserLogic.Context {
    public interface ITimelinesProcessor<TTimelineId> where TTimelineId : IEquatable<TTimelineId> {
        VoidResult AddTimelineProcess(Timeline<TTimelineId> timeline);
        void RemoveTimelineProcess(TTimelineId timelineId);
        VoidResult UpdateTimelineProcess(Timeline<TTimelineId> timeline);
    }
}
