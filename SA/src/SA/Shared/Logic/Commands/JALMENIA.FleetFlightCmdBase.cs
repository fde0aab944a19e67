/*
 * Gives fleet flight commands their shared unit list, fleet creation, and warning rules.
 * CreateFleet reserves a new flight id, builds a fleet owned by that flight and user, and adds the
 * requested Units from the planet's fleet. If that add fails, it returns the error instead of a
 * flight.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.UserLogic;
using MessagePack;
using System.Collections.Generic;
using SA.Common;
using SA.Common.BaseTypesUtilities;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;

namespace SA.Shared.Logic.Commands {
	public abstract class FleetFlightCmdBase : RemoteFirstCommand {
			protected FleetFlightCmdBase() {}

		[Key(0)]
		public List<UnitInfo> Units { get; set; }

		protected DataResult<BasicFlight> CreateFleet(User user) {
			var flightId = user.Flights.GetNewFlightId();

			var owner = new FlightUnitOwner { FlightId = flightId, UserId = user.Id };
			var fleet = new Fleet(user.Bonuses, user, owner);

			var fleetAddResult = fleet.AddFleet(user.Planets.Planet.Fleet, Units.SafeCast<IFleetUnit>());
			if (fleetAddResult.Failure) {
				return fleetAddResult.Error;
			}

			// Fleets built here take nothing from the bunker, so TakenFromBunker is always an
			// empty list.
			return new BasicFlight(fleet, flightId, new List<IFleetUnit>());
		}

		/// <summary>
		/// Bundles what flight commands return: the fleet, its flight id, and any units drawn from
		/// the bunker.
		/// </summary>
		public struct BasicFlight {
			public readonly Fleet Fleet;
			public readonly int FlightId;
			public readonly List<IFleetUnit> TakenFromBunker;

			public BasicFlight(Fleet fleet, int flightId, List<IFleetUnit> takenFromBunker) {
				Fleet = fleet;
				FlightId = flightId;
				TakenFromBunker = takenFromBunker;
			}
		}

		/// <summary>
		/// Flight limits, bad or shielded targets, missing units, and short resources are reported
		/// as warnings rather than plain errors.
		/// </summary>
		public override bool IsErrorCodeWarning(ErrorCode originalCode) {
			bool original = base.IsErrorCodeWarning(originalCode);
			if (!original) {
				switch (originalCode) {
					case ErrorCode.Flight_FleetCountLimitReached:
					case ErrorCode.Flight_FleetVolumeLimitReached:
					case ErrorCode.Flight_TargetCannotBeAttacked:
					case ErrorCode.Flight_InappropriateTarget:
					case ErrorCode.Flight_TargetIsUnderShield:
					case ErrorCode.Flight_TargetPowerIsNotInRange:
					case ErrorCode.Galaxy_EntityNull:
					case ErrorCode.Unit_Null:
					case ErrorCode.Unit_NotEnough:
					case ErrorCode.Resources_NotEnough:
						return true;
					default:
						break;
				}
			}
			return original;
		}
	}
}
