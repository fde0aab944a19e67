/*
 * Holds the global map's shared references (the mode, the controller, map objects, visual settings
 * and camera), and toggles the map screen's planet UI layer on activation and deactivation.
 */
using UnityEngine;
using Core;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Fleets;
using QUATELOR.Screens;
using UI.NScreens.NGlobalMapScreen;
using Game.GlobalMode.Objects;

namespace Game.GlobalMode
{
    public class GlobalMapModeModel : MonoBehaviour
    {
        public GlobalMapGameMode Mode { get; private set; }

        /// <summary>
        /// Looked up on every access and cast directly, so a null result passes through and a
        /// screen of another type throws.
        /// </summary>
        public GlobalMapScreen Screen { get { return (GlobalMapScreen)MainApplication.Instance.QUATELORSystem.FindScreen(ScreenType.GlobalMap); } }

        public GlobalMapObjects Objects;

        public Behaviour.Controllers.ModeController ModeController { get; private set; }

        public GlobalMapCameraViewport GlobalMapCameraViewport
        {
            get { return ModeController.ViewportController; }
        }

        public InputSignalsHandler InputHandler { get { return ModeController.InputHandler; } }

        public MapVisualSettings MapVisualSettings;

        public Camera MapCamera;

        public void Init(GlobalMapGameMode mode, Behaviour.Controllers.ModeController controller)
        {
            Mode = mode;
            // Objects.Init runs before ModeController is assigned, so during it ModeController,
            // GlobalMapCameraViewport and InputHandler are not yet set.
            Objects.Init(this);
            ModeController = controller;
        }

        public void Activate()
        {
            var screen = Screen;
            if (screen != null)
            {
                screen.GameObjectPlanetUIs.SetActive(true);
            }
        }

        public void Deactivate()
        {
            var screen = Screen;
            if (screen != null)
            {
                screen.GameObjectPlanetUIs.SetActive(false);
            }
        }

        public void Uninit()
        {
            if (Objects != null)
                Objects.ReleaseAllObjects();
        }
    }
}
