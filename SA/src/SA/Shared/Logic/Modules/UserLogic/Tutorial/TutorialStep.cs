/*
 * Abstract base for tutorial steps that MessagePack serializes polymorphically. Each Union
 * attribute pairs a tag with a subtype, and the tag is written with the object so that the right
 * subtype is rebuilt on read. Tags and keys are wire positions, so renumbering or reusing one
 * breaks data written with the old numbers.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Stat;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial
{
	// MessagePackObject(false) selects the array form, indexed by the Key numbers rather than
	// member names.
	[MessagePackObject(false)]
	[Union(0, typeof(TutorialStepDerived.BackOverrideEnterScreenTutorialStep))]
	[Union(1, typeof(TutorialStepDerived.BlockTechnologiesDragTutorialStep))]
	[Union(2, typeof(TutorialStepDerived.EnterScreenTutorialStep))]
	[Union(3, typeof(TutorialStepDerived.FakeCreatePirateTutorialStep))]
	[Union(4, typeof(TutorialStepDerived.FakePlanetPopupTutorialStep))]
	[Union(5, typeof(TutorialStepDerived.FakeSendFleetTutorialStep))]
	[Union(6, typeof(TutorialStepDerived.FakeSetMaxMilitaryTutorialStep))]
	[Union(7, typeof(TutorialStepDerived.FakeSetPredictionPanelTutorialStep))]
	[Union(8, typeof(TutorialStepDerived.FinishBuildingTutorialStep))]
	[Union(9, typeof(TutorialStepDerived.FinishResearchingTutorialStep))]
	[Union(10, typeof(TutorialStepDerived.FocusOnBuildingTutorialStep))]
	[Union(11, typeof(TutorialStepDerived.ForceEnterScreenTutorialStep))]
	[Union(12, typeof(TutorialStepDerived.FunctionBtnPressedTutorialStep))]
	[Union(13, typeof(TutorialStepDerived.HighlightWidgetTutorialStep))]
	[Union(14, typeof(TutorialStepDerived.QuestClaimedTutorialStep))]
	[Union(15, typeof(TutorialStepDerived.ReportScrollTutorialStep))]
	[Union(16, typeof(TutorialStepDerived.SetConstructionToOneUnitTutorialStep))]
	[Union(17, typeof(TutorialStepDerived.ShowTextTutorialStep))]
	[Union(18, typeof(TutorialStepDerived.StartBuildingTutorialStep))]
	[Union(19, typeof(TutorialStepDerived.StartResearchingTutorialStep))]
	[Union(20, typeof(TutorialStepDerived.TapOnBuildingTutorialStep))]
	[Union(21, typeof(TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep))]
	[Union(22, typeof(TutorialStepDerived.TrainingStartedTutorialStep))]
	[Union(23, typeof(TutorialStepDerived.WaitForFrameTutorialStep))]
	[Union(24, typeof(TutorialStepDerived.WaitForRefreshTutorialStep))]
	public abstract class TutorialStep
	{
		// Keys 0 to 5 belong to this base, so subtypes number their own fields from 6.
		[Key(0)]
		public int Number;

		[Key(1)]
		public string[] StringIDs;

		[Key(2)]
		public int StepOrder;
		
		[Key(3)]
		public int SequenceID;

		[Key(4)]
		public string StartingScreen;

		[Key(5)]
		public FunnelDataType Statistics;

	}
}
