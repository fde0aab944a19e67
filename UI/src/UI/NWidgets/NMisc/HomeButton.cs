/*
 * Keeps a home button's look in step with where the player is and picks what a press does. Each
 * LateUpdate, once the galaxy is ready, TryGetButtonState derives one of four states from two
 * facts: whether base mode is active and whether the current screen is a top-level one.
 * SwitchState records the state and hands it to the view state controller, and OnHomeButtonPress
 * acts on the recorded state. Start must run first, since it fetches the controller that
 * SwitchState uses.
 */
using Core;
using DG.Tweening;
using Game;
using Game.Common.Modes;
using Game.GlobalMode.Helpers;
using QUATELOR;
using QUATELOR.Screens;
using UnityEngine;
namespace UI.NWidgets.NMisc
{
    public class HomeButton : MonoBehaviour
    {
        private VSM_HomeButtonContainer.HomeButtonManager _currentState;
        private ViewStateControllerHomeButton _stateController;

        /// <summary>
        /// Screens counted as top level; any other screen puts the button in a subscreen state.
        /// </summary>
        private readonly ScreenType[] _baseScreenTypes = new[]
        {
            ScreenType.Base, ScreenType.GlobalMap, ScreenType.PlayerSettings
        };

        private void Start () 
        { 
            _stateController = GetComponent<ViewStateControllerHomeButton>();
            // GalaxyLoading is never produced by TryGetButtonState, so the first successful check
            // always triggers a switch.
            _currentState = VSM_HomeButtonContainer.HomeButtonManager.GalaxyLoading;
        }

        private void LateUpdate()
        {
            var gameClient = GameClient.Instance;
            // While a galaxy exists but is not ready, the state is left alone. A missing client or
            // galaxy does not stop the check.
            if (gameClient != null && gameClient.UserGalaxy != null && !gameClient.UserGalaxy.GalaxyReady)
                return;

            var state = VSM_HomeButtonContainer.HomeButtonManager.Base;
            // state starts as Base only to satisfy ref. It is read only when TryGetButtonState
            // returns true, and the view switches only on a change.
            if (TryGetButtonState(ref state) && state != _currentState)
                SwitchState(state);
        }

        public void OnHomeButtonPress()
        {
            // Example: in base mode on the PlayerSettings screen the state is Base, so a press
            // shows the global map. Both subscreen states and GalaxyLoading fall to the default
            // and go back to the main screen.
            switch (_currentState)
            {
                case VSM_HomeButtonContainer.HomeButtonManager.Base:
                    GlobalMapModeHelper.ShowMap();
                break;
                case VSM_HomeButtonContainer.HomeButtonManager.Galaxy:
                     MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode(true, true);
                break;
                default:
                    QUATELORSystem.Instance.BackToMainScreen();
                break;
            }
        }

        private bool TryGetButtonState(ref VSM_HomeButtonContainer.HomeButtonManager state)
        {
            var gameScene = MainApplication.Instance.GetScene<GameSceneManager>();
            // Without a game scene, a base mode or a current screen the state cannot be judged,
            // and returning false leaves the button as it is.
            if (gameScene == null) return false;

            var baseMode = gameScene.GetMode<GameMode>(GameModeType.Base);
            if (baseMode == null) return false;
            
            var currentScreen = QUATELORSystem.Instance != null ? QUATELORSystem.Instance.CurrentScreen : null;  
            if (currentScreen == null) return false;
            
            var screenType = currentScreen.ScreenType;
            var isSubscreenState = true;
            for (int i = 0; i < _baseScreenTypes.Length; i++)
            {
                if (_baseScreenTypes[i] == screenType) 
                { 
                    isSubscreenState = false; 
                    break; 
                }
            }

            if (baseMode.Active)
            {
                if (isSubscreenState)
                    state = VSM_HomeButtonContainer.HomeButtonManager.BaseSubscreen;
                else
                    state = VSM_HomeButtonContainer.HomeButtonManager.Base;
                return true;
            }

            if (isSubscreenState)
                state = VSM_HomeButtonContainer.HomeButtonManager.GalaxySubscreen;
            else
                state = VSM_HomeButtonContainer.HomeButtonManager.Galaxy;
            return true;
        }

        private void SwitchState(VSM_HomeButtonContainer.HomeButtonManager state)
        {
            _currentState = state;
            // A zero duration makes the switch instant; both the manager and the state are passed
            // by their enum names.
            _stateController.SwitchIntoState(VSM_HomeButtonContainer.Managers.HomeButtonManager.ToString(), state.ToString(), 0f, Ease.Flash, false);
        }

    }

}
