/*
 * Keeps a user's running timeline processes, each a pooled UserTimelineEntry around a Timeline
 * registered with the shared timeline controller. Start and load take an entry from the pool and
 * register the timeline with the controller, then add the entry to the list and raise the added
 * event. Stop and complete deregister or finish the entry, remove it from the list and return it
 * to the pool. Speed-ups go through the controller and push the new timeline into the entry so
 * that views following it refresh; premium currency is spent only after a successful speed-up.
 * Init must supply the user before any method that reads its id or premium module, and ToInfo
 * saves LastTimelineProcessId, the next id to hand out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.Logging;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
	public class TimelinesModule : IUserTimelineController
	{
		private const int MinTimelineId = 1;

		private readonly IUserTimelineModuleLogger _logger;
		private readonly IUserTimelineEntryPool _entryPool;

		private User _user;

		private readonly List<UserTimelineEntry> _timelineProcesses;

		public TimelinesModule(UserSystemModuleInfo info, ITimelineController<UserTimelineId> timelineController, IUserTimelineEntryPool entryPool, IUserTimelineModuleLogger logger = null)
		{
			_timelineController = timelineController;
			_entryPool = entryPool;
			_logger = logger ?? EmptyUserTimelineModuleLogger.Instance;
			_timelineProcesses = new List<UserTimelineEntry>();
			// A stored id below 1, such as 0 for a new user, is raised to 1 so that ids start at
			// MinTimelineId.
			LastTimelineProcessId = Math.Max(MinTimelineId, info.LastTimelineProcessId);
		}

		public event Action<UserTimelineEntry> TimelineProcessAddedEvent;
		public event Action<UserTimelineEntry> TimelineProcessDoneEvent;
		public event Action<UserTimelineEntry> TimelineProcessSpeedUpEvent;

		private readonly ITimelineController<UserTimelineId> _timelineController;

		public void Init(User user)
		{
			_user = user;
		}

		public void ToInfo(UserInfo info)
		{
			info.SystemModule.LastTimelineProcessId = LastTimelineProcessId;
		}

		public IEnumerable<UserTimelineEntry> Timelines => _timelineProcesses;

		public void Reset()
		{
			// Iterates a copy because StopTimelineProcess removes each entry from the list being
			// walked.
			foreach (var entry in _timelineProcesses.ToArray())
			{
				_logger.Reset(_user.Id, entry.TimelineId);
				StopTimelineProcess(entry);
			}
		}

		public void Unsubscribe()
		{
			TimelineProcessAddedEvent = null;
			TimelineProcessDoneEvent = null;
			TimelineProcessSpeedUpEvent = null;

			// Also clears each entry's own update subscribers, so views bound to these entries are
			// no longer refreshed through them.
			foreach (var timelineProcess in _timelineProcesses)
				timelineProcess.Unsubscribe();
		}

		public int LastTimelineProcessId { get; private set; }

		private int GetNextTimelineId()
		{
			// Post-increment hands out the current value and advances the counter. When the
			// counter reaches int.MaxValue it wraps to 1: with the counter at int.MaxValue - 1,
			// that id is returned and the next call returns 1.
			var idToReturn = LastTimelineProcessId++;

			if (LastTimelineProcessId == int.MaxValue)
				LastTimelineProcessId = MinTimelineId;

			return idToReturn;
		}

		public UserTimelineEntry FindTimelineProcess(int id)
		{
			// Linear search that returns the first entry whose timeline id matches, or null when
			// none does.
			foreach (UserTimelineEntry timelineProcess in _timelineProcesses)
			{
				if (timelineProcess.Timeline.Id.TimelineId == id)
					return timelineProcess;
			}
			return null;
		}

		public bool TimelineProcessExists(int id)
		{
			return FindTimelineProcess(id) != null;
		}

		public Timeline<UserTimelineId> CreateTimelineProcess(TimelineProcessInfo timelineProcessInfo, Action callback)
		{
			// Builds the timeline from stored info without registering it with the controller;
			// LoadTimelineProcess does the registering.
			UserTimelineId fullId = new UserTimelineId(timelineProcessInfo.Id, _user.Id);
			return new Timeline<UserTimelineId>(fullId, timelineProcessInfo, callback, timelineProcessInfo.Name);
		}

		#region Start

		public DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback, TimelineCompletionType completionType, string name, SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.None)
		{
			// new DateTime() equals default(DateTime), which the final overload treats as no
			// explicit start time.
			return StartTimelineProcess(duration, callback, completionType, new DateTime(), name, speedUpType);
		}
		
		public DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback, TimelineCompletionType completionType, DateTime startTime, string name, SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.None)
		{
			return StartTimelineProcess(duration, callback, GetNextTimelineId(), completionType, name, startTime, speedUpType);
		}

		public DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback, int timelineId, TimelineCompletionType completionType, string name, DateTime startTime = default(DateTime), SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.None)
		{
			var fullId = new UserTimelineId(timelineId, _user.Id);
			// The entry is taken before the controller call and handed back to the pool if the
			// controller refuses the timeline, so a failed start leaves no entry in use.
			var entry = TakeEntry();
			_logger.Begin(_user.Id, timelineId, callback);
			// A default start time picks the controller overload without a start time; any other
			// value is passed through.
			var result = (startTime == default(DateTime)) ? _timelineController.StartTimelineProcess(fullId, duration, callback, name) : _timelineController.StartTimelineProcess(fullId, duration, callback, startTime, name);
			if (result.Failure)
			{
				ReleaseEntry(entry);
				return result.ErrorCode;
			}

			var timeline = result.Data;
			// A fresh start records its own stop time as the original stop time, the baseline that
			// later speed-ups are measured against.
			entry.Setup(timeline, timeline.StopTime, completionType, speedUpType);
			OnTimelineProcessAdded(entry);
			return entry;
		}

		public DataResult<UserTimelineEntry> LoadTimelineProcess(TimelineProcessInfo timelineProcessInfo, Action callback, TimelineCompletionType completionType)
		{
			var entry = TakeEntry();
			var timeline = this.CreateTimelineProcess(timelineProcessInfo, callback);
			_logger.Load(_user.Id, timeline.Id.TimelineId, callback);
			var result = _timelineController.AddTimelineProcess(timeline);
			if (result.Failure)
			{
				ReleaseEntry(entry);
				return result;
			}

			// Unlike a fresh start, a loaded process keeps the stored original stop time and
			// speed-up type, so progress counted from the original date survives a reload.
			entry.Setup(timeline, timelineProcessInfo.OriginalStopTime, completionType, timelineProcessInfo.SpeedUpType);
			OnTimelineProcessAdded(entry);
			return entry;
		}
		#endregion


		#region Stop or instant complete or speed up

		public void StopTimelineProcess(int timelineId)
		{
			var entry = FindTimelineProcess(timelineId);
			if (entry != null)
			{
				_logger.ForceEnd(_user.Id, entry.TimelineId);
				StopTimelineProcess(entry);
			}
			else
				SharedLogs.Instance.LogWarning($"Tried to stop unexisting timeline {timelineId} for user {_user.Id}");
		}
		private void StopTimelineProcess(UserTimelineEntry entry)
		{
			// Deregisters from the controller without completing the entry, so the done event is
			// not raised.
			_timelineController.StopTimelineProcess(entry.Timeline.Id);
			RemoveTimeline(entry);
		}

		public void InstantCompleteTimelineProcess(int timelineId)
		{
			var entry = FindTimelineProcess(timelineId);
			if (entry != null)
			{
				_logger.InstantComplete(_user.Id, timelineId);
				// The controller timeline is stopped first. Moving the stop time to now then
				// raises the entry's UpdateEvent, and completion runs with instant set so the
				// unfinished-time check is skipped.
				_timelineController.StopTimelineProcess(entry.Timeline.Id);
				entry.SetNewStopTime(SharedTime.Instance.Now);
				CompleteTimelineProcess(entry, true);
			}
			else
				SharedLogs.Instance.LogWarning($"Tried to instant complete unexisting timeline {timelineId} for user {_user.Id}");
		}

		public ErrorCode CanSpeedUp(int timelineProcessId, string type)
		{
			var entry = FindTimelineProcess(timelineProcessId);
			if(entry == null)
				return ErrorCode.Timeline_Null;

			// The string variant checks only whether the user can pay for the remaining time. The
			// enum variant below checks only that the requested type matches the entry's, and None
			// is accepted for any entry.
			if (!CanSpeedUpByPremium((float)entry.Timeline.RemainingTime.TotalSeconds, type))
				return ErrorCode.Premium_NotEnough;
			return ErrorCode.None;
		}

		public ErrorCode CanSpeedUp(int timelineProcessId, SpeedUpParams.Sufs speedUpType)
		{
			var entry = FindTimelineProcess(timelineProcessId);
			if (entry == null)
				return ErrorCode.Timeline_Null;

			if (speedUpType != SpeedUpParams.Sufs.None && entry.SpeedUpType != speedUpType)
				return ErrorCode.WrongSpeedUpType;
			return ErrorCode.None;
		}

		public VoidResult SpeedUpTimelineProcess(int timelineProcessId, string type)
		{
			var entry = FindTimelineProcess(timelineProcessId);
			if(entry == null)
				return ErrorCode.Timeline_Null;

			var remaining = entry.Timeline.RemainingTime;
			var remainingSeconds = (float)remaining.TotalSeconds;
			if (!CanSpeedUpByPremium(remainingSeconds, type))
				return ErrorCode.Premium_NotEnough;

			// The cost is priced from the full remaining time, which is also the amount sped up,
			// and it is spent only when the speed-up succeeds.
			var cost = CalculateSpeedUpCost(remainingSeconds, type);
			var result = SpeedUpTimelineProcess(entry, remaining);
			if (result.Failure)
				return result;

			_user.PremiumModule.Spend(cost);
			// Reports the usage with total and remaining durations truncated to whole seconds; for
			// example, 90.7 remaining seconds is sent as 90.
			_user.Context.UserWarnings.OnSpeedUpPremiumUsage(_user, type, (uint)entry.Timeline.TotalTime.TotalSeconds, (uint)remainingSeconds,
				cost);
			return result;
		}

		public void SpeedUpTimelineProcess(int timelineId, float seconds, SpeedUpParams.Sufs speedUpType)
		{
			var entry = FindTimelineProcess(timelineId);
			if(entry == null)
				throw new SharedException(ErrorCode.Timeline_Null);

			if (speedUpType != SpeedUpParams.Sufs.None && entry.SpeedUpType != speedUpType)
				throw new SharedException(ErrorCode.WrongSpeedUpType);

			// Throws instead of returning an error code, moves the timeline by the given seconds,
			// and spends no premium on this path.
			SpeedUpTimelineProcess(entry, TimeSpan.FromSeconds(seconds));
		}
		#endregion

		public void CompleteTimelineProcess(int timelineId)
		{
			var entry = FindTimelineProcess(timelineId);
			if (entry == null)
				return;
			CompleteTimelineProcess(entry, false);
		}
		protected void CompleteTimelineProcess(UserTimelineEntry entry, bool instant)
		{
			// Without instant, a timeline whose time is not over is logged and stays running and
			// listed.
			if (!instant && !entry.Timeline.IsTimeOver)
			{
				SharedLogs.Instance.LogError($"Cannot complete unfinished timeline {entry.Timeline}");
				return;
			}

			var timelineProcessDone = TimelineProcessDoneEvent;
			// The done event fires before the entry is marked done and released, so handlers still
			// see the entry in the list with its timeline set.
			timelineProcessDone.SafeInvoke(entry);

			_logger.Complete(_user.Id, entry.TimelineId);			
			entry.Complete();
			RemoveTimeline(entry);
		}

		private VoidResult SpeedUpTimelineProcess(UserTimelineEntry entry, TimeSpan speedUp)
		{
			// On success the entry takes the controller's new timeline and raises UpdateEvent; the
			// speed-up event fires after the call whether it succeeded or not.
			var result = _timelineController.SpeedUpTimelineProcess(entry.Timeline, speedUp);
			if (result.Success)
			{
				_logger.SpeedUp(_user.Id, entry.TimelineId);
				entry.UpdateTimelineProcess(result.Data);
			}
			var timelineProcessSpeedUp = TimelineProcessSpeedUpEvent;
			timelineProcessSpeedUp.SafeInvoke(entry);
			return result;
		}

		private void OnTimelineProcessAdded(UserTimelineEntry entry)
		{
			_timelineProcesses.Add(entry);
			_logger.Add(entry.Timeline.Id.UserId, entry.TimelineId);
			// Keeps the counter ahead of every listed id, which matters for loaded processes.
			// Loading id 57 while the counter is 10 sets it to 58, and an id at int.MaxValue - 1
			// or above wraps it to 1.
			if (entry.TimelineId >= LastTimelineProcessId)
				LastTimelineProcessId = entry.TimelineId >= int.MaxValue - 1 ? MinTimelineId : entry.TimelineId + 1;

			var handler = TimelineProcessAddedEvent;
			handler.SafeInvoke(entry);
		}

		private void RemoveTimeline(UserTimelineEntry entry)
		{
			// The entry is removed from the list before it goes back to the pool.
			_timelineProcesses.FastRemove(entry);

			ReleaseEntry(entry);
			_logger.Remove(entry.Timeline.Id.UserId, entry.TimelineId);
		}

		public uint CalculateSpeedUpCost(float seconds, string type)
		{
			return GameParams.Instance.SpeedUpParams.GetTimeCost(type, seconds);
		}

		public uint CalculateSpeedUpCost(TimeSpan remaining, SpeedUpParams.Sufs type)
		{
			// The enum value's name is used as the string cost type.
			return CalculateSpeedUpCost((float)remaining.TotalSeconds, type.ToString());
		}

		public uint CalculateSpeedUpCost(TimeSpan remainingTime, string type)
		{
			return GameParams.Instance.SpeedUpParams.GetTimeCost(type, (float)remainingTime.TotalSeconds);
		}

		public bool CanCostFree(float seconds, string type)
		{
			return GameParams.Instance.SpeedUpParams.CanTimeCostFree(type, seconds);
		}

		public uint CalculateInstantCost(float seconds, string type, Resources resources)
		{
			return GameParams.Instance.SpeedUpParams.GetCost(_user,type, seconds, resources);
		}

		public bool CanSpeedUpByPremium(float seconds, string type)
		{
			// True when the user's premium balance covers the cost of the given remaining seconds
			// for this type.
			return _user.PremiumModule.Has(CalculateSpeedUpCost(seconds, type));
		}

		private UserTimelineEntry TakeEntry()
		{
			return _entryPool.Take();
		}

		private void ReleaseEntry(UserTimelineEntry entry)
		{
			_entryPool.Release(entry);
		}
	}
}
