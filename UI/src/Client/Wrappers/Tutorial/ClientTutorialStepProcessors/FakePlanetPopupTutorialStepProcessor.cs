/*
 * Highlights the attack button of the fake planet popup and completes when it is pressed. Execute
 * waits one frame in a coroutine before reading the button. DelayedExecute copies the button's
 * click list, adds the trigger handler to the copy and enters tutorial mode on the button. Release
 * puts the original list back.
 */
using Core;
using Game;
using Game.GlobalMode;
using QUATELOR.Navigation;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class FakePlanetPopupTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        private FakePlanetPopupTutorialStep _fakePlanetPopupTutorialStep;

        private List<EventDelegate> _cachedList;
        private UIButton _cachedButton;

        public FakePlanetPopupTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler) {}

        public override void Execute(TutorialStep step)
        {
            base .Execute(step);

            _fakePlanetPopupTutorialStep = (FakePlanetPopupTutorialStep)step;

            MainApplication.Instance.CoroutineManager.StartCoroutine(this, WaitForFrame());
        }

        public override void Simulate()
        {
            base.Simulate();

            // Requires DelayedExecute to have run, since _cachedButton is set there.
            _cachedButton.gameObject.SendMessage("ImplementClick");
        }

        private IEnumerator WaitForFrame()
        {
            yield return null;
            DelayedExecute();
        }

        private void DelayedExecute()
        {
            GameSceneManager sceneManager = MainApplication.Instance.GetScene<GameSceneManager>();

            GlobalMapGameMode mode = sceneManager.GetMode<GlobalMapGameMode>(Game.Common.Modes.GameModeType.GlobalMap);
            GlobalMapModeModel modelBase = mode.ModeModel;

            UIButton button = mode.ModeController.PopupController.GetPopupAttackButton();
            _cachedButton = button;
            _cachedList = button.onClick;
            // The button gets a new list with the same handlers, so adding the trigger handler
            // below leaves the saved original list unchanged.
            button.onClick = new List<EventDelegate>(_cachedList);
            modelBase.Screen.AddFunctionRouteButton(ButtonFunctionTypes.FakeAttackButton, button);

            button.onClick.Add(new EventDelegate(OnStepTriggered));
            TutorialHelper.EnterTutorialMode(button.gameObject, _fakePlanetPopupTutorialStep.StringIDs, true);
        }

        public override void Release()
        {
            // Also relies on DelayedExecute having set the button. Swapping the saved list back in
            // drops the added trigger handler.
            _cachedButton.onClick = _cachedList;
            _cachedButton = null;
            _cachedList = null;
            _fakePlanetPopupTutorialStep = null;

            base.Release();
        }
    }
}
