/*
 * Adds a user timeline to a flight behaviour, along with a Load step that takes timeline process
 * info and returns a VoidResult.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public interface IFlightTimelineBehavior : IFlightBehavior
	{
		Timeline<UserTimelineId> Timeline { get; }

		VoidResult Load(TimelineProcessInfo timelineProcessInfo);
	}
}
