/*
 * Starts, speeds up and stops timed processes by building immutable Timeline values and handing
 * them to a processor that tracks them by id. Without an explicit start time, the shared clock's
 * current time is used, and the stop time is always the start plus the duration. Adding or
 * speeding up an uninitialized timeline throws, while processor failures are logged as warnings
 * and returned to the caller.
 */
using System;
using System.Runtime.CompilerServices;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Context;

namespace SA.Shared.Logic.Modules.Timelines
{
	public class TimelineController<TTimelineId> : 
		ITimelineController<TTimelineId> 
		where TTimelineId : IEquatable<TTimelineId>
	{
		private readonly ITimelinesProcessor<TTimelineId> _timelinesProcessor;

		public TimelineController(ITimelinesProcessor<TTimelineId> timelinesProcessor)
        {
			_timelinesProcessor = timelinesProcessor;
		}

		public DataResult<Timeline<TTimelineId>> StartTimelineProcess(TTimelineId timelineId, TimeSpan duration, Action callback, string name)
		{
			var now = SA.Common.SharedProviders.SharedTime.Instance.Now;
			return StartTimelineProcess(timelineId, duration, callback, now, name);
		}

		/// <summary>
		/// Example: a 10:00 start with a 30-minute duration gives a 10:30 stop; on failure the add
		/// result is returned in place of the timeline.
		/// </summary>
		public DataResult<Timeline<TTimelineId>> StartTimelineProcess(TTimelineId timelineId, TimeSpan duration, Action callback, DateTime startTime, string name)
		{
			var timeline = new Timeline<TTimelineId>(timelineId, startTime, startTime.Add(duration), callback, name);
			var addResult = AddTimelineProcess(timeline);
			
			if (addResult.Failure) return addResult;
			return timeline;
		}

		public VoidResult AddTimelineProcess(Timeline<TTimelineId> timeline)
        {
			if (!timeline.IsInited) throw new Exception("Can't start uninited timeline process");
			var result = _timelinesProcessor.AddTimelineProcess(timeline);
			if (result.Failure)
            {
				SA.Common.SharedProviders.SharedLogs.Instance.LogWarning($"Failed to start timeline {timeline}: {result}");
            }
			return result;
        }

		public DataResult<Timeline<TTimelineId>> SpeedUpTimelineProcess(Timeline<TTimelineId> timeline, TimeSpan speedUp)
		{
			if (!timeline.IsInited) throw new Exception("Can't update uninited timeline process");
			// Timeline is immutable, so this builds a copy with an earlier stop time and asks the
			// processor to update, not add; e.g. a 10:30 stop sped up by 5 minutes becomes 10:25.
			var newTimeline = new Timeline<TTimelineId>(timeline.Id, timeline.StartTime, timeline.StopTime - speedUp, timeline.Callback, timeline.Name);
			var result = _timelinesProcessor.UpdateTimelineProcess(newTimeline);
			if (result.Failure)
			{
				SA.Common.SharedProviders.SharedLogs.Instance.LogWarning($"Failed to start timeline {timeline}: {result}");
				return result;
			}
			return newTimeline;
		}

		/// <summary>
		/// Removal goes by id only, so no Timeline value is needed.
		/// </summary>
		public void StopTimelineProcess(TTimelineId timelineId)
        {
			_timelinesProcessor.RemoveTimelineProcess(timelineId);
        }
	}
}
