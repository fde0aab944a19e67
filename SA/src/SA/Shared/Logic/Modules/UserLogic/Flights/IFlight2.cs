/*
 * Declares a flight that exposes its User and an int id, generic over a timeline id type that must
 * implement IEquatable.
 */
using System;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public interface IFlight2<TTimelineId> where TTimelineId : IEquatable<TTimelineId>
	{
		User User { get; }

		int Id { get; }
	}
}
