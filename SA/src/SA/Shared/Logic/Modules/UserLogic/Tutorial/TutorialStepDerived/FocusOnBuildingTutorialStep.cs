/*
 * A tutorial step that is not a milestone and carries one target ID under MessagePack key 6.
 */
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class FocusOnBuildingTutorialStep : TutorialStep
    {
        [Key(6)] public string TargetID;

        public FocusOnBuildingTutorialStep() { }
    }
}
