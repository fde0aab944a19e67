/*
 * Immutable pairing of a flight's status with its optional user timeline, set once in the
 * constructor and read through properties; a null timeline is allowed.
 */
using SA.Common;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public struct FlightTimelineState
	{
		private readonly FlightStatusType _status;
		private readonly Timeline<UserTimelineId>? _timeline;

		public FlightTimelineState(FlightStatusType status, Timeline<UserTimelineId>? timeline)
		{
			_status = status;
			_timeline = timeline;
		}

		public FlightStatusType Status => _status;
		public Timeline<UserTimelineId>? Timeline => _timeline;
	}
}
