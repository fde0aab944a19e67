/*
 * Exposes a process's timeline and lets callers attach or detach continuations that receive the
 * process. RemoveContinuation is the counterpart of ContinueWith for the same delegate.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Timelines;

namespace SA.Shared.Logic.Modules.Timelines {
    public interface IAwaitableTimelineProcess<TTimelineId, TTimelineProcess> where TTimelineId : IEquatable<TTimelineId>
                                                                              where TTimelineProcess : ITimelineProcess<TTimelineId> {
        Timeline<TTimelineId> Timeline { get; }

        void ContinueWith(Action<TTimelineProcess> action);
        void RemoveContinuation(Action<TTimelineProcess> action);
    }
}
