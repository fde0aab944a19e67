/*
 * A tutorial step carrying a target ID and a quest ID under MessagePack keys 6 and 7; this class
 * is not sealed.
 */
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public class ForceEnterScreenTutorialStep : TutorialStep
    {
        [Key(6)] public string TargetID;
        [Key(7)] public string QuestId;
        public ForceEnterScreenTutorialStep() { }
    }
}
