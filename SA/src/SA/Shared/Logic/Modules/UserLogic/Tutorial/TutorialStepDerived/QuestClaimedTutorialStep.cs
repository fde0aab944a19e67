/*
 * A milestone step with one target ID under MessagePack key 6, so PlayFromStep can resume a
 * sequence here.
 */
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class QuestClaimedTutorialStep : TutorialStep, IMilestoneTutorialStep
    {
        [Key(6)] public string TargetID;
        public QuestClaimedTutorialStep() { }
    }
}
