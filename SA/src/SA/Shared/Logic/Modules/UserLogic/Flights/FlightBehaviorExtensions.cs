/*
 * Converts a flight behaviour into its storable info. Only FlightBehavior subclasses are
 * supported, and any other type throws NotSupportedException naming that type.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
	{
	public static class FlightBehaviorExtensions
		{
		public static FlightBehaviorInfo ToInfo(this IFlightBehavior behavior)
			{
			if (behavior is FlightBehavior flightBehavior)
				return flightBehavior.ToInfo();
			throw new NotSupportedException(behavior.GetType().FullName);
			}
		}
	}
