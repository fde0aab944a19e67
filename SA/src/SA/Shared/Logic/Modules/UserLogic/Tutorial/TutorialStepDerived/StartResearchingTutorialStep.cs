/*
 * A milestone step with a target ID and level under MessagePack keys 6 and 7, so PlayFromStep can
 * resume here.
 */
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class StartResearchingTutorialStep : TutorialStep, IMilestoneTutorialStep
    {
        [Key(6)] public string TargetID;
        [Key(7)] public int Level;
        public StartResearchingTutorialStep() { }
    }
}
