using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.UserLogic;
using System;
using SA.Common.BaseTypesUtilities;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;

namespace SA.Shared.Logic.Commands {
	/// <summary>
	/// Sends a fleet on a rally attack. ExecuteWithData runs Execute and, only if that succeeds,
	/// validates and builds the flight, returning its fleet and flight id as data.
	/// </summary>
	public sealed class CreateRallyCmd : SendFleetFlightCmdBase, ICommandWithDataResult<FleetFlightCmdBase.BasicFlight> {
		/// <summary>
		/// Fixes the mission of every flight this command creates to RallyAttack.
		/// </summary>
		protected override FlightMissionType MissionType {
			get { return FlightMissionType.RallyAttack; }
		}
		public TimeSpan DeployCountdown { get; set; }

		public CreateRallyCmd() {}

		public DataResult<BasicFlight> ExecuteWithData(User user) {
			var executeResult = Execute(user);
			if (executeResult.Failure) {
				return executeResult;
			}

			return ValidateAndCreateFleet(user);
		}
	}
}
