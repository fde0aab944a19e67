/*
 * A tutorial step type with no fields of its own, serialized by MessagePack.
 */
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class WaitForRefreshTutorialStep : TutorialStep
    {
        public WaitForRefreshTutorialStep() { }
    }

}
