/*
 * Tracks when one timeline, identified by a Guid, completes and runs callbacks tied to that
 * completion. Callers queue actions with ContinueWith; OnTimelineComplete sets the flag and
 * invokes everything queued. Once complete, ContinueWith runs a new action at once instead of
 * queuing it.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	using System;
	using Timelines;
	using SA.Shared.Logic.Modules.Timelines;

	public sealed class RallyTimelineProcess
	{
		private readonly Guid _timelineId;
		private bool _isComplete;
		private Timeline<Guid> _timeline;

		public RallyTimelineProcess(Guid timelineId)
		{
			_timelineId = timelineId;
		}

		private event Action Continuations;

		public bool IsComplete { get { return _isComplete; } }
		public Timeline<Guid> Timeline { get { return _timeline; } }
		public Guid TimelineId { get { return _timelineId; } }

		public void UpdateTimelineInfo(Timeline<Guid> timeline)
		{
			_timeline = timeline;
		}

		public void OnTimelineComplete()
		{
			_isComplete = true;

			// Queued actions are not cleared after they run, so a second call invokes them all
			// again.
			var continuations = Continuations;
			if(continuations != null)
				continuations();
		}

		public void ContinueWith(Action action)
		{
			// An action added after completion runs synchronously inside this call.
			if(_isComplete)
				action();
			else
				Continuations += action;
		}

		public void RemoveContinuation(Action action)
		{
			// Removing an action that was never added leaves the queue unchanged.
			Continuations -= action;
		}
	}
}
