using MessagePack;
using JALMENIA.Shared.Storable.Common;

namespace JALMENIA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Marker step with no data of its own beyond the TutorialStep fields.
    /// </summary>
    [MessagePackObject]
    public sealed class ReportScrollTutorialStep : TutorialStep
    {
        public ReportScrollTutorialStep() { }
    }
}
