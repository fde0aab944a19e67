/*
 * A MessagePack-serialized tutorial step type that declares no fields of its own beyond
 * TutorialStep.
 */
using MessagePack;


namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class FakeSetPredictionPanelTutorialStep : TutorialStep
    {
        public FakeSetPredictionPanelTutorialStep() { }
    }
}
