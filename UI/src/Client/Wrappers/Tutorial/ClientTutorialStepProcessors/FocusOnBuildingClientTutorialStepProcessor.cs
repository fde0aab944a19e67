/*
 * Moves the local map camera onto a building named by the step and completes the step when
 * focusing ends. Simulate completes it without moving the camera.
 */
using Core;
using Core.ErrorHandling;
using Game.LocalMode.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class FocusOnBuildingClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        private FocusOnBuildingTutorialStep _focusOnBuildingTutorialStep;

        public FocusOnBuildingClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);
            _focusOnBuildingTutorialStep = (FocusOnBuildingTutorialStep)step;
            TutorialHelper.EnterTutorialMode(textIDs: _focusOnBuildingTutorialStep.StringIDs);
            // OnStepTriggered is passed as the completion callback, so the step advances only when
            // FocusOn invokes it.
            LocalMapModeHelper.FocusOn(_focusOnBuildingTutorialStep.TargetID, OnStepTriggered);
        }

        public override void Simulate()
        {
            OnStepTriggered();
        }

        protected override void OnStepTriggered()
        {
            // The step reference is dropped before the base class advances the tutorial.
            _focusOnBuildingTutorialStep = null;
            base.OnStepTriggered();
        }
    }
}
