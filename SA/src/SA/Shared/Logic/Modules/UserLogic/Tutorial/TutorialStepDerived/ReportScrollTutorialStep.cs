/*
 * A tutorial step type with no fields of its own, serialized by MessagePack.
 */
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class ReportScrollTutorialStep : TutorialStep
    {
        public ReportScrollTutorialStep() { }
    }
}
