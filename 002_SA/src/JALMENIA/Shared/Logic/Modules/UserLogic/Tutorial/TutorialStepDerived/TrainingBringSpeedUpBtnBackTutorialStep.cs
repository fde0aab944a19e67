using MessagePack;
using JALMENIA.Shared.Storable.Common;

namespace JALMENIA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public sealed class TrainingBringSpeedUpBtnBackTutorialStep : TutorialStep
    {
        public TrainingBringSpeedUpBtnBackTutorialStep() { }
    }
}
