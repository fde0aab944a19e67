/*
 * Wraps one user timeline for code that needs to await or inspect it, with read-only properties
 * that read the currently bound Timeline. A subclass binds the timeline through a
 * SetTimelineProcess overload. The entry overload also subscribes to the entry's UpdateEvent, so a
 * speed-up or a new stop time replaces the wrapped timeline along with its original stop time and
 * speed-up type. Callers queue actions with ContinueWith. When a subclass calls
 * OnTimelineComplete, its ActionDone runs first and the queued actions fire after it.
 */
using System;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
	public abstract class TimelineEntityBase : ITimelineProcess, IAwaitableUserTimelineProcess, ITimelineProcess<UserTimelineId>, IAwaitableTimelineProcess<UserTimelineId, ITimelineProcess>
	{
		/// <summary>
		/// Unset until a SetTimelineProcess overload runs, so the delegating properties below
		/// depend on a subclass having bound a timeline first.
		/// </summary>
		private Timeline<UserTimelineId> _timeline;
		protected readonly IUserTimelineController TimelineController;

		public Timeline<UserTimelineId> Timeline => _timeline;
		public UserTimelineId FullId => _timeline.Id;
		public int TimelineId => FullId.TimelineId;
		public DateTime StartTime => _timeline.StartTime;
		public DateTime StopTime => _timeline.StopTime;
		public TimeSpan RemainingTime => _timeline.RemainingTime;
		public TimeSpan TotalTime => _timeline.TotalTime;
		public bool IsActive => _timeline.IsActive;
		public bool IsTimeOver => _timeline.IsTimeOver;
		public abstract bool IsComplete { get; }
		public DateTime OriginalStopTime { get; private set; }
		public SpeedUpParams.Sufs SpeedUpType { get; private set; }
		public float Progress => _timeline.Progress;

		protected abstract void ActionDone();

		protected TimelineEntityBase(IUserTimelineController timelineController)
		{
			if (timelineController == null)
				throw new ArgumentNullException(nameof(timelineController));
			TimelineController = timelineController;
		}

		protected void SetTimelineProcess(UserTimelineEntry timelineEntry)
		{
			SetTimelineProcessInternal(timelineEntry);
			// The subscription keeps this object in step with later UpdateTimelineProcess calls on
			// the entry; it lasts until the entry's UpdateEvent is cleared by Unsubscribe or
			// Sanitize.
			timelineEntry.UpdateEvent += entry => SetTimelineProcessInternal(entry);
		}

		private void SetTimelineProcessInternal(UserTimelineEntry timelineEntry)
		{
			SetTimelineProcess(timelineEntry.Timeline);
			OriginalStopTime = timelineEntry.OriginalStopTime;
			SpeedUpType = timelineEntry.SpeedUpType;
		}

		protected void SetTimelineProcess(Timeline<UserTimelineId> timeline)
		{
			_timeline = timeline;
		}

		public void ContinueWith(Action<ITimelineProcess> action)
		{
			// An already complete process runs the action at once instead of queueing it.
			if (this.IsComplete)
				action(this);
			else
				Continuations += action;
		}

		public void RemoveContinuation(Action<ITimelineProcess> action)
		{
			Continuations -= action;
		}

		private event Action<ITimelineProcess> Continuations;

		protected void SetTimelineEntityInfo(TimelineEntityInfo info)
		{
			info.TimelineProcess = Timeline.ToInfo(OriginalStopTime, this.SpeedUpType);
			info.IsComplete = this.IsComplete;
		}

		protected virtual void OnTimelineComplete()
		{
			ActionDone();
			var continuations = Continuations;
			if (continuations != null)
			{
				// Cleared before invoking, so each queued action runs once for this completion.
				Continuations = null;
				continuations.SafeInvoke(this);
			}
		}
	}
}
