/*
 * Finishes the tutorial by calling FinishSequence(true) on the user's tutorial system, always
 * reporting success and always running local first.
 */
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using MessagePack;

namespace SA.Shared.Logic.SharedLogic.Commands {
	[MessagePackObject]
	public class FinishTutorialCmd : CommandBase {
		[IgnoreMember]
		public override CommandExecutionType ExecutionType {
			get { return CommandExecutionType.LocalFirst; }
		}

		public FinishTutorialCmd() {}

		public override VoidResult Execute(User user) {
			user.TutorialSystem.FinishSequence(true);
			return VoidResult.CreateSuccess();
		}
	}
}
