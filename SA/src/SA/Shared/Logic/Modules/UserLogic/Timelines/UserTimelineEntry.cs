/*
 * Pooled holder for one running user timeline plus the data kept beside it: the original stop
 * time, completion type, speed-up type and a done flag. Setup fills it when the module starts or
 * loads a process, and Sanitize resets it for reuse. Every timeline replacement goes through
 * UpdateTimelineProcess, which raises UpdateEvent for subscribed views.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
	public sealed class UserTimelineEntry
	{
		public Timeline<UserTimelineId> Timeline { get; private set; }
		public DateTime OriginalStopTime { get; private set; }
		public TimelineCompletionType CompletionType { get; private set; }
		public bool IsDone { get; private set; }

		public int TimelineId => Timeline.Id.TimelineId;
		public SpeedUpParams.Sufs SpeedUpType { get; set; }
		public event Action<UserTimelineEntry> UpdateEvent;

		public UserTimelineEntry()
		{
		}

		public void Setup(Timeline<UserTimelineId> timeline, DateTime originalStopTime, TimelineCompletionType completionType, SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.None)
		{
			Timeline = timeline;
			OriginalStopTime = originalStopTime;
			CompletionType = completionType;
			SpeedUpType = speedUpType;
		}

		public void UpdateTimelineProcess(Timeline<UserTimelineId> timeline)
		{
			Timeline = timeline;
			var handler = UpdateEvent;
			if (handler != null)
				handler(this);
		}

		public void SetNewStopTime(DateTime newStopTime)
		{
			if (!Timeline.IsInited)
			{
				SharedLogs.Instance.LogError("Tried to update united timeline. " + new System.Diagnostics.StackTrace());
				return;
			}

			// Timelines are replaced rather than changed: the new one keeps the id, start time,
			// callback and name and takes only the new stop time.
			var newTimeline = new Timeline<UserTimelineId>(Timeline.Id, Timeline.StartTime, newStopTime, Timeline.Callback, Timeline.Name);
			this.UpdateTimelineProcess(newTimeline);
		}

		public void Unsubscribe()
		{
			UpdateEvent = null;
			Timeline = new Timeline<UserTimelineId>(Timeline, null);
		}

		public void Sanitize()
		{
			UpdateEvent = null;
			Timeline = default(Timeline<UserTimelineId>);
			OriginalStopTime = default(DateTime);
			CompletionType = TimelineCompletionType.None;
			IsDone = false;
		}

		public void Complete()
		{
			if (IsDone)
			{
				SharedLogs.Instance.LogError("Tried to complete already completed timeline: " + this);
				return;
			}

			IsDone = true;
			// The flag is set before Timeline.Complete is called, so a second Complete call is
			// logged and ignored.
			Timeline.Complete();
		}

		/// <summary>
		/// Progress against the original duration (start to OriginalStopTime): a speed-up moves
		/// the bar forward instead of rescaling it, and it reaches 1 at the current stop time.
		/// </summary>
		public float ProgressCountedFromOriginalDate()
		{
			var originalTotal = OriginalStopTime - Timeline.StartTime;
			// A zero or negative original span falls back to the timeline's own progress instead
			// of dividing by zero.
			if (originalTotal.Ticks <= 0)
			{
				return Timeline.Progress;
			}

			// For example, an original span of 100 seconds with 20 seconds left after a speed-up
			// gives 1 - 20/100 = 0.8; the clamp keeps the result within 0 to 1.
			var progress = 1d - Timeline.RemainingTime.TotalSeconds / originalTotal.TotalSeconds;
			return (float)Math.Max(0d, Math.Min(1d, progress));
		}

		public override string ToString()
		{
			return Timeline.ToString();
		}
	}
}
