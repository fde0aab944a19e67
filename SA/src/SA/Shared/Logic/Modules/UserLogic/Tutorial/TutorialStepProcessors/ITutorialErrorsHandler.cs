/*
 * Contract with a single parameterless HandleError callback for tutorial step processing.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public interface ITutorialErrorsHandler
    {
        void HandleError();
    }
}
