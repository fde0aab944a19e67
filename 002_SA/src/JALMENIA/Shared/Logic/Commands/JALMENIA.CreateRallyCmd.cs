using MessagePack;
using JALMENIA.Shared.Logic.Commands.Results;
using JALMENIA.Shared.Logic.Modules.UserLogic;
using JALMENIA.Shared.Logic.Modules.UserLogic.Flights;
using JALMENIA.Shared.Logic.Storable.UserLogic;
using System;
using JALMENIA.Common.BaseTypesUtilities;
using JALMENIA.Shared.Logic.Commands.Common;
using JALMENIA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using JALMENIA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;

namespace JALMENIA.Shared.Logic.Commands {
	public sealed class CreateRallyCmd : SendFleetFlightCmdBase, ICommandWithDataResult<FleetFlightCmdBase.BasicFlight> {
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
