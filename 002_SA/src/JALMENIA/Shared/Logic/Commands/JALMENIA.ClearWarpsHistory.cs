using MessagePack;
using JALMENIA.Shared.Logic.Commands.Common;
using JALMENIA.Shared.Logic.Commands.Results;
using JALMENIA.Shared.Logic.Modules.UserLogic;

namespace JALMENIA.Shared.Logic.Commands {

	[MessagePackObject]
	public sealed class ClearWarpsHistory : CommandBase {

		[Key(0)] public int LastFlightId { get; set; }

		public ClearWarpsHistory() { }

		public override VoidResult Execute(User user) {
			return user.Warp.ClearWarpsHistory(LastFlightId);
		}
	}
}
