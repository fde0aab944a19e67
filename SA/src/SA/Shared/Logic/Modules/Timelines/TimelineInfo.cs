/*
 * Defines two immutable value types for timed processes: TimelineInfo holds the id, optional name
 * and completion callback, and Timeline wraps one of those with start and stop times. The timing
 * properties are recomputed from the shared clock on every read, so their values change between
 * calls without any field changing. Completing either type invokes the stored callback through
 * SafeInvoke.
 */
using System;
using System.Text;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Modules.Timelines
{
	public struct TimelineInfo<TTimelineId>
		where TTimelineId: IEquatable<TTimelineId>
	{

		private readonly TTimelineId _id;
		private readonly string _name;
		
		private readonly Action _callback;

		public TimelineInfo(TTimelineId id, string name, Action callback)
		{
			_id = id;
			_name = name;
			_callback = callback;
		}

		public TTimelineId Id
        {
			get { return _id; }
        }

		public string Name
        {
			get { return _name; }
        }

		public Action Callback
        {
			get { return _callback; }
        }

		public void Complete()
        {
			Callback.SafeInvoke();
        }

		public override string ToString()
        {
			var sb = new StringBuilder();
			sb.Append(Id.ToString());
			// The separator is added only when a name exists, giving "id:name" or just "id".
			if (_name != null)
			{
				sb.Append(":");
				sb.Append(_name);
			}
			return sb.ToString();
        }
    }


	public struct Timeline<TTimelineId>
		where TTimelineId : IEquatable<TTimelineId>
	{
		private readonly TimelineInfo<TTimelineId> _timelineInfo;

		private readonly DateTime _startTime;
		private readonly DateTime _stopTime;
		
		public Timeline(TTimelineId id, DateTime startTime, DateTime stopTime, Action callback, string name)
		{
			_timelineInfo = new TimelineInfo<TTimelineId>(id, name, callback);
			_startTime = startTime;
			_stopTime = stopTime;
		}


		/// <summary>
		/// Copies every field of an existing timeline except the callback, which is replaced.
		/// </summary>
		public Timeline(Timeline<TTimelineId> timeline, Action callback)
			: this(timeline.Id, timeline.StartTime, timeline.StopTime, callback, timeline.Name)
        {
        }

		public Timeline(
			TTimelineId id, 
			Storable.UserLogic.TimelineProcessInfoBase timelineProcessInfo, 
			Action callback,
			string name
			)
			: this(id, timelineProcessInfo.StartTime, timelineProcessInfo.StopTime, callback, name)
        {
        }

		public TTimelineId Id
        {
			get { return _timelineInfo.Id; }
        }

		public string Name
        {
			get { return _timelineInfo.Name; }
        }

		public DateTime StartTime
        {
			get { return _startTime; }
        }

		public DateTime StopTime
        {
			get { return _stopTime; }
        }

		public Action Callback
        {
			get { return _timelineInfo.Callback; }
        }

		public TimeSpan TotalTime
        {
			get { return StopTime - StartTime; }
        }

		public TimeSpan RemainingTime
        {
			get { return GetRemainingTime(StopTime); }
        }

		public TimeSpan Elapsed
        {
			get { return TotalTime - RemainingTime; }
        }

		/// <summary>
		/// Unlike Elapsed this is not clamped, so it is negative before the stop time and positive
		/// after it.
		/// </summary>
		public TimeSpan ElapsedAfterStopping
        {
			get { return SA.Common.SharedProviders.SharedTime.Instance.Now - StopTime; }
        }

		public float Progress
        {
			// Example: 60 seconds total with 15 remaining gives 1 - 15/60 = 0.75; once the stop
			// time has passed, remaining is clamped to zero, so progress reaches 1.
			get { return (float)(1d - RemainingTime.TotalSeconds / TotalTime.TotalSeconds); }
        }

		public bool IsActive
		{
			get
			{
				return IsInited && !IsTimeOver;
			}
		}

		public bool IsInited
		{
			get
			{
				// A default-constructed struct fails this check, because its times have zero ticks
				// and its id is the type's default.
				return StartTime.Ticks != 0 
					   && StopTime.Ticks != 0 
					   && Id != null 
					   && !Id.Equals(default(TTimelineId));
			}
		}

		public bool IsTimeOver
		{
			get { return CheckIfTimeOver(StopTime); }
		}

		public TimeSpan GetRemainingTime(DateTime stopTime)
        {
			// Negative spans are clamped to zero; e.g. a 10:30 stop read at 10:20 gives 10
			// minutes, and read at 10:40 gives zero.
			return TimeSpan.FromTicks(Math.Max(0, (stopTime - SA.Common.SharedProviders.SharedTime.Instance.Now).Ticks));
		}

		public bool CheckIfTimeOver(DateTime stopTime)
        {
			return GetRemainingTime(stopTime).TotalSeconds <= 0;
        }

		public TimelineInfo<TTimelineId> GetInfo()
        {
			return _timelineInfo;
        }

		public void Complete()
        {
			Callback.SafeInvoke();
        }

		public override string ToString()
        {
			return _timelineInfo.ToString();
        }
    }

	

}
