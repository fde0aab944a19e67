using JALMENIA.Shared.Logic.Commands.Common;
using JALMENIA.Shared.Logic.Commands.Results;
using JALMENIA.Shared.Logic.Modules.UserLogic;
using MessagePack;

namespace JALMENIA.Shared.Logic.SharedLogic.Commands {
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
