/*
 * Blocks dragging on the technologies screen while this tutorial step is active. Execute stores
 * the step, turns drag off on the screen and reports the step as triggered at once. Release turns
 * drag back on, then the base release sends the step's reports.
 */
using QUATELOR;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using UI.NScreens.NTechnologiesScreen;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class BlockTechnologiesDragTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        public BlockTechnologiesDragTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler) {}

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);

            NTechnologiesScreen screen = (NTechnologiesScreen)QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.Technologies);
            screen.ToggleDragAbility(false);

            OnStepTriggered();
        }

        public override void Release()
        {
            NTechnologiesScreen screen = (NTechnologiesScreen)QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.Technologies);
            screen.ToggleDragAbility(true);

            base.Release();
        }
    }
}
