/*
 * Sealed tutorial step with no fields of its own and no milestone marker.
 */
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class TrainingBringSpeedUpBtnBackTutorialStep : TutorialStep
    {
        /// <summary>
        /// MessagePack uses this empty constructor when deserializing.
        /// </summary>
        public TrainingBringSpeedUpBtnBackTutorialStep() { }
    }
}
