/*
 * Game mode for the local base view. It drives the model and controllers components on the same
 * object, every building and pipe visual, and the base screen. Init fetches the components, notes
 * whether any placeholder buildings remain and registers with LocalMapModeHelper. Activate and
 * Deactivate pass the lifecycle to every part, and Uninit deactivates first if needed. Each frame,
 * while the base screen is open, Update shows random holograms on unbuilt buildings and turns taps
 * into selecting or deselecting a building. The selection and the one-tap ignore flag are shared
 * between the camera-drag handler and the tap handling.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Utilities.Other;
using Core.Utilities.GameObject;
using SA.Shared.Logic.Modules.UserLogic;
using QUATELOR;
using QUATELOR.Screens;
using UI.NScreens.NLocalMapScreen;
using Game.GlobalMode;
using Game.LocalMode.Helpers;
using Client.Wrappers.Tutorial;
using Core.Raycast;
using Core.Resources.Dynamic;
using Core.Resources;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Client;
using SA.Shared.Logic.Utilities;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using Core.Versioning;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using Game.Common.Input;
using Game.Common.Modes;
using Game.LocalMode.Behaviour.Buildings;
using Game.LocalMode.Viewport;
using QUATELOR.Deprecated.Dialogs;
using UnityEngine;

namespace Game.LocalMode
{
    public class LocalMapGameMode : GameMode
    {
        #region InspectorFields

        public Transform MenuShadow;
        public Camera BuildingVisualCamera;
        
        public Camera HUDCamera;

        #endregion


        /// <summary>
        /// Other code can set or clear the selection, but only this class reads it.
        /// </summary>
        public BuildingVisual SelectedBuilding { private get; set; }
        /// <summary>
        /// Set when a camera drag closes an open building menu, so that the tap ending the drag
        /// does not select a building.
        /// </summary>
        private bool _ignoreNextTap = false;


        public LocalMapModeModel ModeModel { get; private set; }
        public LocalMapModeControllers Controllers { get; private set; }
        public GameObject Base;
        private List<float> _timers;
        /// <summary>
        /// Once true, Update stops running the hologram logic; nothing here sets it back to false.
        /// </summary>
        private bool _allBuildingAreBuilt = false;
        public LocalMapCameraViewport LocalMapCameraViewport { get; private set; }

        /// <summary>
        /// The model is initialised before the controllers because they receive it, and the helper
        /// is registered last. The coroutine finishes at once.
        /// </summary>
        public override IEnumerator Init()
        {
            gameObject.AddComponent<ServerLagUtils>();

            ModeModel = gameObject.GetComponent<LocalMapModeModel>();
            ModeModel.Init();

            Controllers = gameObject.GetComponent<LocalMapModeControllers>();
            Controllers.Init(ModeModel);

            LocalMapCameraViewport = Controllers.LocalMapCameraViewport;

            // All returns true for an empty list, so a base with no visuals shows no holograms.
            _allBuildingAreBuilt = ModeModel.Context.BuildingVisuals.All(buildingVisual=> buildingVisual.State != BaseItemType.Placeholder);
            LocalMapModeHelper.Init(this);
            yield break;
        }

        public override void Activate(object parameters)
        {
            // A repeated Activate on an active mode is ignored.
            if (Active)
                return;

            base.Activate(parameters);
            bool showMainMenuIfCan = false;
            // Only a bool array with at least two items is read: new bool[] { x, true } opens the
            // base main screen, and the first item is not used here.
            if (parameters is bool[] bp && bp.Length > 1)
            {
                showMainMenuIfCan = bp[1];

                if(showMainMenuIfCan)
                    MainApplication.Instance.QUATELORSystem.OpenAndRegisterMainScreen(ScreenType.Base);
            }


            ModeModel.Activate();

            Controllers.Activate();

            foreach (var buildingVisual in ModeModel.Context.BuildingVisuals)
            {
                buildingVisual.Activate();
            }

            foreach (var pipeVisual in ModeModel.Context.PipeVisuals)
            {
                pipeVisual.Activate();
            }

            if (LocalMapCameraViewport != null)
            {
                // Removing before adding keeps a single subscription across repeated activations.
                LocalMapCameraViewport.OnTouchMoveStart -= OnCameraMovementStarted;
                LocalMapCameraViewport.OnTouchMoveStart += OnCameraMovementStarted;
            }

            // The flag is reported as the text "True" or "False".
            SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.LocalModeOpen, showMainMenuIfCan.ToString());

            BaseScreen baseScreen = MainApplication.Instance.QUATELORSystem.CurrentScreen as BaseScreen;
            if(baseScreen!=null)
                baseScreen.Subscribe(this);
        }

        // After the finish of activating animation.
        protected override void PostActivate()
        {
            base.PostActivate();
            Controllers.PostActivate();
        }

        /// <summary>
        /// Returns true only when the current screen is a BaseScreen, after hiding its panels and
        /// unsubscribing this mode; otherwise it returns false without changes.
        /// </summary>
        public override bool PreDeactivate()
        {
            BaseScreen baseScreen = MainApplication.Instance.QUATELORSystem.CurrentScreen as BaseScreen;
            if (baseScreen != null)
            {
                baseScreen.HideUserRangPanel();
                baseScreen.HideBuffsPanel();
                baseScreen.HideQuestPanel(true);
                baseScreen.HideBuildingMenu(instant: false);
                baseScreen.HideAllLabels(true);
                baseScreen.Unsubscribe(this);
                return true;
            }
            return false;
        }

        public override void Deactivate()
        {
            if (!Active)
                return;

            // Runs in the reverse order of Activate: the controllers go before the model, and the
            // main screen is closed after base deactivation.
            Controllers.Deactivate();

            ModeModel.Deactivate();

            foreach (var buildingVisual in ModeModel.Context.BuildingVisuals)
            {
                buildingVisual.Deactivate();
            }

            foreach (var pipeVisual in ModeModel.Context.PipeVisuals)
            {
                pipeVisual.Deactivate();
            }

            base.Deactivate();
            MainApplication.Instance.QUATELORSystem.CloseAndUnregisterMainScreen();

            if (LocalMapCameraViewport != null)
            {
                LocalMapCameraViewport.OnTouchMoveStart -= OnCameraMovementStarted;
            }
        }

        public override void Uninit()
        {
            // Deactivating first unwinds the active state before the helper and components are
            // cleared.
            if (Active)
            {
                uLogger.Log("Deactivating mode " + GetType() + " on uninit");
                Deactivate();
            }
            // The helper is cleared before the components, so from this point helper calls through
            // Mode throw.
            LocalMapModeHelper.Uninit();

            Controllers.Uninit();
            
            ModeModel.Uninit();

            if (LocalMapCameraViewport != null)
            {
                LocalMapCameraViewport.Uninit();
                LocalMapCameraViewport = null;
            }
            
            SelectedBuilding = null;

            base.Uninit();
        }

        
        /// <summary>
        /// Dropping the selection and hiding its hologram ends focus while dragging. Whether the
        /// menu was open is noted before it is hidden, so that the next tap is swallowed.
        /// </summary>
        private void OnCameraMovementStarted()
        {
            if (SelectedBuilding != null)
            {
                SelectedBuilding.HideHologram();
            }

            SelectedBuilding = null;

            _ignoreNextTap = ModeModel.BaseScreen.BuildingMenu.IsShown;
            ModeModel.BaseScreen.HideBuildingMenu();
        }

        public BuildingVisual GetBuildingVisual(string buildingName)
        {
            // Matches by BuildingName, while LocalMapModeHelper matches by the enum's string;
            // returns null when nothing matches.
            return ModeModel.Context.BuildingVisuals.FirstOrDefault(b => b.BuildingName == buildingName);
        }

        #region overrides of BaseGameMode

        public override void ChangeToUICamera()
        {
            // Switches every mode camera off and shows the UI background camera with the first
            // default mask and color, so both default lists must hold at least one item.
            foreach (var camera in Cameras)
            {
                camera.gameObject.SetActive(false);
            }

            UIBackgroundCamera.transform.parent.gameObject.SetActive(true);

            UIBackgroundCamera.cullingMask = DefaultCullingMasks[0];
            UIBackgroundCamera.clearFlags = CameraClearFlags.Skybox;
            UIBackgroundCamera.backgroundColor = DefaultColors[0];
        }

        public override void ChangeToUsualCamera()
        {
            foreach (var camera in Cameras)
            {
                camera.gameObject.SetActive(true);
            }

            // HUDCamera is switched off after all cameras are enabled, so it ends up off even when
            // it is in Cameras.
            HUDCamera.gameObject.SetActive(false);

            UIBackgroundCamera.transform.parent.gameObject.SetActive(false);

            // A culling mask of 0 makes the background camera render no layers.
            UIBackgroundCamera.cullingMask = 0;
            UIBackgroundCamera.clearFlags = CameraClearFlags.Skybox;
            UIBackgroundCamera.backgroundColor = Color.black;
        }

        public override void MoveUICameraToPoint(GameObject finalPoint, float time, bool fromStart, bool animate)
        {
            UIBackgroundCamera.transform.parent.GetComponent<MovingCameraComponent>().SetRoute(finalPoint, time, fromStart, animate);
        }

        #endregion

        protected override void Update()
        {
            base.Update();
            bool isCurrScrOpenLocalBase = QUATELORSystem.Instance.CurrentScreen is BaseScreen;
            
            // The back key is consumed only on the open base screen with no dialog, so other
            // screens and dialogs keep handling it.
            if (isCurrScrOpenLocalBase && !QUATELORDialog.DialogIsOpened && MainApplication.Instance.BackKey.ConsumeBackKey())
            {
                MainApplication.Instance.ExitPoint.ShowQuitDialog();
            }

            if (ModeModel.Context.BuildingVisuals == null)
                return;
            if (isCurrScrOpenLocalBase)
            {
                if (!_allBuildingAreBuilt)
                {
                    HologramShowRandom();
                }
            
                CheckBuildingClick();
            }
        }

        /// <summary>
        /// Keeps one countdown per hologram slot, with the slot count taken from ClientGameParams.
        /// When a slot reaches zero, it gets a fresh delay and shows a hologram on a random
        /// placeholder building that has none. With HologramsCountToShow 2, two independent timers
        /// each fire every few seconds.
        /// </summary>
        private void HologramShowRandom()
        {
            if (TutorialHelper.IsInTutorialMode)
                return;

            if (_timers == null)
            {
                _timers = new List<float>();
                for (int i = 0; i < ClientGameParams.Instance.HologramsCountToShow; i++)
                {
                    // The int overload excludes its maximum, so each first delay is 1 or 2
                    // seconds.
                    _timers.Add(UnityEngine.Random.Range(1,3));
                }
            }
            
            for(int i = 0; i < _timers.Count; i++)
            {
                _timers[i] -= Time.deltaTime;

                if (_timers[i] > 0) continue;

                if (ModeModel.Context.BuildingVisuals == null)
                    return;

                // The float overload picks a delay between the configured minimum and maximum.
                _timers[i] = UnityEngine.Random.Range(ClientGameParams.Instance.HologramShowDelayMinS, ClientGameParams.Instance.HologramShowDelayMaxS);

                var allBuildings =
                    ModeModel.Context.BuildingVisuals.Where(building =>
                        building.State == BaseItemType.Placeholder).
                        ToList();

                // With no placeholders left, the flag set here makes Update stop calling this
                // method.
                if(!allBuildings.Any())
                {
                    _allBuildingAreBuilt = true;
                    return;
                }

                var buildingsWithNoHologram = allBuildings.Where(building => !building.IsHologramShowing);

                List<BuildingVisual> hologramsCandidates = buildingsWithNoHologram.ToList();

                // When every placeholder already shows a hologram, this slot waits for its next
                // delay.
                if (hologramsCandidates.Count != 0)
                {
                    hologramsCandidates[UnityEngine.Random.Range(0, hologramsCandidates.Count)].ShowHologram(
                    UnityEngine.Random.Range(ClientGameParams.Instance.HologramShowTimeMinS, ClientGameParams.Instance.HologramShowTimeMaxS));
                }
            }
        }

        /// <summary>
        /// With a building selected, a tap elsewhere clears the selection. Otherwise, or when the
        /// first branch's conditions fail (for example a touch over a button), a tap on a building
        /// selects it and focuses the camera on it.
        /// </summary>
        private void CheckBuildingClick()
        {
            if (!MainApplication.Instance.PreloaderManager.AllTaskFinished)
                return;

            InputHelper.GetInfo();

            if (UICamera.isOverUI || UICamera.InputAnimationLocked)
                return;

            // The viewport is looked up again from the main camera's grandparent when it was
            // cleared, as Uninit does.
            if (LocalMapCameraViewport == null)
            {
                LocalMapCameraViewport = Camera.main.transform.parent.transform.parent.GetComponent<LocalMapCameraViewport>();
            }

            BaseScreen baseScreen = null;

            // Short-circuit order means GetTapNew() is reached only when the earlier conditions
            // hold.
            if (!InputHelper.LastTouchWasOverButton && 
                 TutorialHelper.BlockAnythingBesidesUIMode == false &&
                SelectedBuilding != null && 
                InputHelper.GetTapNew())
            {
                var building = (BuildingVisual)MainApplication.Instance.MainRaycast.Get(RaycastableType.Building);

                // Tapping the already selected building keeps the selection and the focus.
                if (building != null && building == SelectedBuilding)
                {
                    return;
                }

                LocalMapCameraViewport.FocusStop();

                SelectedBuilding.HideHologram();

                baseScreen = ModeModel.BaseScreen;
                if (baseScreen != null)
                {
                    baseScreen.HideBuildingMenu(instant: true);
                    baseScreen.UnsubscribeMenu();
                }


                LocalMapCameraViewport.FocusLost();
                SelectedBuilding = null;
            }
            else if (InputHelper.GetTapNew(true) && !UICamera.isOverUI)
            {
                // Swallows exactly one tap after a drag that closed the building menu.
                if (_ignoreNextTap)
                {
                    _ignoreNextTap = false;
                    return;
                }

                var buildingVisual = (BuildingVisual)MainApplication.Instance.MainRaycast.Get(RaycastableType.Building);

                if (buildingVisual == null)
                    return;
                SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.UserPlanet planet = GameClient.Instance.PlanetProvider.UserPlanet;
                SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings.Building b = planet.GetBuilding(buildingVisual.BuildingName);

                // A building that is missing from the planet or still at level 0 counts as
                // unbuilt, so its hologram is shown.
                if (b == null || b.Level == 0)
                {
                    buildingVisual.ShowHologram();
                }

                SelectedBuilding = buildingVisual;
                LocalMapCameraViewport.FocusOn(buildingVisual, showBuildingUI: true);

                baseScreen = ModeModel.BaseScreen;
                if (baseScreen != null)
                    baseScreen.SubscribeMenu();
            }
        }
    }
}
