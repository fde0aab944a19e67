/*
 * A MessagePack-serialized tutorial step with no fields; the class is not sealed.
 */
using MessagePack;


namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    [MessagePackObject]
    public class ShowTextTutorialStep : TutorialStep
    {
        public ShowTextTutorialStep() { }
    }
}
