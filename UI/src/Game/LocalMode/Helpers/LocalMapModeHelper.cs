/*
 * Static access point that other code uses to reach the active local map mode and its shared input
 * state. Init stores the mode. Uninit clears the mode, the HUD, every input flag and all event
 * subscribers, so listeners have to subscribe again after the next Init. Members that go through
 * Mode throw MissingReferenceException when no mode is set, while ReadyToUse, GetBuildingVisual
 * and ClearSelectedbuilding check the field and quietly do nothing. CanInterractWithObject
 * combines feature availability, the tutorial input lock and a restriction list, and FocusOn
 * applies it before asking the camera viewport to focus on a building.
 */
using System;
using System.Linq;
using DG.Tweening;
using Core;
using Core.Resources;
using Core.Utilities.Other;
using Core.Versioning;
using Game.GlobalMode;
using Game.LocalMode.Behaviour.Buildings;
using Game.LocalMode.Viewport;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Utilities;

using UI.NScreens.NLocalMapScreen;
using UnityEngine;


using QUATELOR;
using QUATELOR.Screens;

namespace Game.LocalMode.Helpers
{
    public static class LocalMapModeHelper
    {
        /// <summary>
        /// Horizontal plane facing up at height 5, built anew on each access.
        /// </summary>
        public static Plane GroundPlane => new Plane(Vector3.up, GroundPlanePoint);
        private static Vector3 GroundPlanePoint => new Vector3(0, 5f, 0);
        public static event Action<BuildingMenuView, string> OnBuildingHudShown;
        public static event Action OnBuildingHudHidden;

        public static BuildingMenuView BuildingHud
        {
            get { return _buildingHud; }
            set
            {
                // Setting null raises OnBuildingHudHidden. Setting a menu raises
                // OnBuildingHudShown with that menu's building enum name as a string. Assigning
                // the same value again raises the event again.
                _buildingHud = value;

                if (_buildingHud == null)
                {
                    OnBuildingHudHidden.NullCheckInvoke();
                }
                else
                {
                    OnBuildingHudShown?.Invoke(_buildingHud, _buildingHud.CurrentBuildingVisual.BuildingEnum.ToString());
                }
            }
        }

        public static bool ReinitListenersAfterSoftRelaunch = false;

        private static bool _ignoreMovement = false;

        public static bool IgnoreMovement
        {
            // Setting this to false only clears the manual flag; tutorial mode or an input
            // animation lock still keeps it true.
            get => _ignoreMovement ||
                   Client.Wrappers.Tutorial.TutorialHelper.IsInTutorialMode ||
                   UICamera.InputAnimationLocked;
            set => _ignoreMovement = value;
        }

        public static bool IgnoreHideHud;
        /// <summary>
        /// Null or empty means no restriction list is in force.
        /// </summary>
        public static string[] RestrictInputToObjects { get; private set; }

        private static LocalMapGameMode _mode;

        public static bool ReadyToUse => _mode != null;

        public static void Init(LocalMapGameMode mode)
        {
            _mode = mode;
        }

        public static void Uninit()
        {
            _mode = null;
            _buildingHud = null;
            _ignoreMovement = false;
            IgnoreHideHud = false;
            RestrictInputToObjects = null;
            OnBuildingHudShown = null;
            OnBuildingHudHidden = null;
        }

        private static LocalMapGameMode Mode
        {
            get
            {
                if (_mode == null)
                {
                    throw new MissingReferenceException(
                        "Exception! Trying to access BaseGameMode when it is inactive!");
                }

                return _mode;
            }
        }

        /// <summary>
        /// "StarGate" is refused whenever that feature is unavailable, in or out of the tutorial.
        /// Outside the tutorial every other id is allowed. In the tutorial, an animation lock
        /// refuses everything. With no list, an id is allowed only when BlockAnythingBesidesUIMode
        /// is off. Otherwise the id must be in the list, so with the list {"Mine"}, "Lab" is
        /// refused.
        /// </summary>
        public static bool CanInterractWithObject(string buildingId)
        {
            MainVersioning versioning = MainApplication.Instance.MainVersioning;

            switch (buildingId)
            {
                case "StarGate" when !versioning.CheckIfAvailable(MainVersioning.Functionality.StarGate):
                    return false;
            }

            if (Client.Wrappers.Tutorial.TutorialHelper.IsInTutorialMode)
            {
                if (UICamera.InputAnimationLocked)
                {
                    return false;
                }

                if (RestrictInputToObjects == null || RestrictInputToObjects.Length == 0)
                {
                    return Client.Wrappers.Tutorial.TutorialHelper.BlockAnythingBesidesUIMode == false;
                }

                return RestrictInputToObjects.Any(t => t == buildingId);
            }

            return true;
        }


        static BuildingMenuView _buildingHud = null;

        public static void PlayBuildingLevelUpFx(string buildingId)
        {
            // Matches by the building enum's string name and reaches the mode through Mode, so it
            // throws when no mode is set.
            var building = Mode.ModeModel.Context.BuildingVisuals.Find(q => q.BuildingEnum.ToString() == buildingId);
            building.PlayLevelUpEffect();
            QUATELORSystem.Instance.TrailEffectSystem.PlayPowerFromLocalMap(building.transform);
        }

        /// <summary>
        /// force skips the interaction check and is also passed to the viewport. Without a mode
        /// this returns silently, but an id with no matching visual throws.
        /// </summary>
        public static void FocusOn(string buildingId, Action onFinish = null, bool force = false,
            bool showBuildingUI = true)
        {
            if (!ReadyToUse) return;
            if (CanInterractWithObject(buildingId) == false && !force)
            {
                return;
            }

            var buildingVisual = Mode.ModeModel.Context.BuildingVisuals.Find(q => q.BuildingEnum.ToString() == buildingId);
            if (buildingVisual == null)
            {
                throw new MissingReferenceException(string.Format("Exception! No building visual with id {0}!",
                    buildingId));
            }

            // The focused id is recorded for the tutorial before the camera move starts.
            Client.Wrappers.Tutorial.TutorialHelper.FocusedBuildingId = buildingId;
            Mode.LocalMapCameraViewport.FocusOn(buildingVisual, onFinish, force, showBuildingUI);
        }

        public static void RemoveInputRestrictions()
        {
            RestrictInputToObjects = null;
        }

        public static void RestrictInputTo(string[] buildingIDs)
        {
            // The array reference itself is stored, so later changes to the caller's array change
            // what is allowed.
            RestrictInputToObjects = buildingIDs;
        }


        public static BuildingVisual GetBuildingVisual(string buildingId) =>
            _mode == null ? null : _mode.ModeModel.Context.BuildingVisuals.Find(q => q.BuildingEnum.ToString() == buildingId);

        public static void GoToPlanetBase(PlanetId planetId)
        {
            // Both flags true: switches to the user's planet and then returns the UI to the main
            // screen.
            GameClient.Instance.PlanetProvider.SwitchToUserPlanet(true, true);
            QUATELORSystem.Instance.BackToMainScreen();
        }
        public static void GoToPlanetBaseWithoutUI()
        {
            // Same switch with the second flag false and no screen change.
            GameClient.Instance.PlanetProvider.SwitchToUserPlanet(true, false);
        }

        public static void GoToCurrentPlanetBase()
        {
            var scene = MainApplication.Instance.GetScene<GameSceneManager>();
            var globalMapGameMode = scene.GetMode<GlobalMapGameMode>(Common.Modes.GameModeType.GlobalMap);

            // While the global map mode object is active, the scene switches straight to local
            // mode; otherwise it goes through the user's own planet.
            if (globalMapGameMode.gameObject.activeSelf)
            {
                scene.ActivateLocalMapMode(true, true);
            }
            else
            {
                GoToPlanetBase(GameClient.Instance.PlanetProvider.UserPlanet.Id);
            }
        }

        public static void ClearSelectedbuilding()
        {
            if (_mode != null) _mode.SelectedBuilding = null;
        }
    }
}
