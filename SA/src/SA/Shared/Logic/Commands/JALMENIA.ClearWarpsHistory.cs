/*
 * Clears the user's warp history by passing LastFlightId to the warp module; as a CommandBase it
 * may run local or remote first.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands {

	[MessagePackObject]
	public sealed class ClearWarpsHistory : CommandBase {

		[Key(0)] public int LastFlightId { get; set; }

		public ClearWarpsHistory() { }

		public override VoidResult Execute(User user) {
			return user.Warp.ClearWarpsHistory(LastFlightId);
		}
	}
}
