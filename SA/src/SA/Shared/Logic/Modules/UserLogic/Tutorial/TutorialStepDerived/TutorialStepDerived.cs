/*
 * Step subtypes that add string target ids, and in one case an extra id, as keys 6 and up after
 * the base class's keys 0 to 5.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Stat;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
	[MessagePackObject(false)]
	public sealed class BackOverrideEnterScreenTutorialStep : TutorialStep
	{
		[Key(6)]
		public string TargetID;
	}

	[MessagePackObject(false)]
	public sealed class BlockTechnologiesDragTutorialStep : TutorialStep
	{
		[Key(6)]
		public string TargetID;
	}

	[MessagePackObject(false)]
	public sealed class EnterScreenTutorialStep : TutorialStep
	{
		[Key(6)]
		public string TargetID;

		[Key(7)]
		public string ExtraID;
	}
}
