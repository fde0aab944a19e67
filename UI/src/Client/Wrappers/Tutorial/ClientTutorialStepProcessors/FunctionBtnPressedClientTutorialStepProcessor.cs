/*
 * Makes the player press one navigation button as a tutorial step. Execute finds the button named
 * by the step's target ID, moves its click handlers into a cache and leaves only a delegate that
 * completes the step, then enters tutorial mode on that button. Simulate sends the button's object
 * an ImplementClick message. Release puts the cached handlers back, so it must follow Execute on
 * the same processor.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using QUATELOR;
using QUATELOR.Navigation;
using UnityEngine;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class FunctionBtnPressedClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        private FunctionBtnPressedTutorialStep _functionBtnPressedTutorialStep;
        private UIButton _tutorialButton;

        private EventDelegate _stepTriggeredDelegate;
        /// <summary>
        /// Keeps the button's own click handlers while the step delegate stands in for them.
        /// </summary>
        private List<EventDelegate> _cached = new List<EventDelegate>();

        public FunctionBtnPressedClientTutorialStepProcessor(TutorialSystem tutorialSystem,
            ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);

            _functionBtnPressedTutorialStep = (FunctionBtnPressedTutorialStep)step;

            // Enum.Parse throws if TargetID matches no ButtonFunctionTypes member.
            ButtonFunctionTypes btnType = (ButtonFunctionTypes)Enum.Parse(typeof(ButtonFunctionTypes), _functionBtnPressedTutorialStep.TargetID);

            // The back button comes from the header widget; every other type comes from GetRoute.
            _tutorialButton = btnType == ButtonFunctionTypes.BackButton ? QUATELORSystem.Instance.HeaderWidget.BackRouteBtn : QUATELORSystem.Instance.GetRoute(btnType);

            // With no button, nothing is swapped, so Release has nothing to restore.
            if (_tutorialButton == null)
            {
                _functionBtnPressedTutorialStep = null;
                return;
            }

            _stepTriggeredDelegate = new EventDelegateCustom(OnStepTriggered, _functionBtnPressedTutorialStep.TargetID);

            // Handlers are copied before Clear, or they would be lost; afterwards a press only
            // triggers the step.
            _tutorialButton.onClick.ForEach(clickHandler => { _cached.Add(clickHandler); });
            _tutorialButton.onClick.Clear();
            _tutorialButton.onClick.Add(_stepTriggeredDelegate);

            TutorialHelper.EnterTutorialMode(_tutorialButton.gameObject, _functionBtnPressedTutorialStep.StringIDs);
        }

        public override void Simulate()
        {
            base.Simulate();

            if (_tutorialButton != null)
                _tutorialButton.gameObject.SendMessage("ImplementClick");
        }
        
        protected override void OnStepTriggered()
        {
            _functionBtnPressedTutorialStep = null;
            TutorialHelper.FocusedBuildingId = null;
            base.OnStepTriggered();
        }

        public override void Release()
        {
            base.Release();

            if (_tutorialButton != null)
            {
                // Clearing first drops the step delegate before the originals return in their
                // cached order.
                _tutorialButton.onClick.Clear();
                _cached.ForEach(clickHandler => { _tutorialButton.onClick.Add(clickHandler); });
                _tutorialButton = null;
            }

            _cached.Clear();
        }
    }
}
