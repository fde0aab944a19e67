/*
 * Static helpers that bring the global map into view and focus it on a planet. If the map mode is
 * already active, the helpers move its camera; otherwise they activate the mode and pass the
 * planet's coordinates as screen parameters. Each entry point looks up the GlobalMapGameMode
 * through the GameSceneManager, so that scene must be loaded before any of them is called. The
 * class also converts planet ids to world positions, nudges the map camera so a popup widget fits
 * the allowed area, and picks an explosion effect for each NPC faction.
 */
using Client.Wrappers.Tutorial;
using Core;
using Game.Common.Visual;
using Game.GlobalMode.Visual.EntityVisuals;
using QUATELOR;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using UI.NScreens;
using UnityEngine;

namespace Game.GlobalMode.Helpers
{
    public static class GlobalMapModeHelper
    {
        /// <summary>
        /// Manual flag that the getter combines with tutorial mode and the UI input lock; setting
        /// it to false does not unblock movement while either of those is true.
        /// </summary>
        private static bool _ignoreMovement;
        public static bool IgnoreMovement
        {
            get { return _ignoreMovement || TutorialHelper.IsInTutorialMode || UICamera.InputAnimationLocked; }
            set { _ignoreMovement = value; }
        }

        /// <summary>
        /// A null entity shows an OK message chosen by a string key instead of throwing. Otherwise
        /// the map is focused on the entity first, and only then is its popup shown.
        /// </summary>
        public static void PrepareObjectForMissionChoice(GalaxyEntity entity)
        {
            if (entity != null)
            {
                ShowObjectOnMap(entity.Id);

                var sceneManager = MainApplication.Instance.GetScene<GameSceneManager>();
                var mode = sceneManager.GetMode<GlobalMapGameMode>(Common.Modes.GameModeType.GlobalMap);

                mode.ModeController.PopupController.ShowForEntity(entity.Id, false, false);
            }
            else
            {
                MainApplication.Instance.DialogManager.Wrapper.ShowOkMessage("MoveToMapObject_NoSuchMapObject");
            }
        }

        public static void ShowObjectOnMap(PlanetId planetId)
        {
            var sceneManager = MainApplication.Instance.GetScene<GameSceneManager>();
            var mode = sceneManager.GetMode<GlobalMapGameMode>(Common.Modes.GameModeType.GlobalMap);

            // With the map already active, the camera moves in place: screens above the map are
            // closed, the entity menu is hidden instantly so it does not linger at the old spot,
            // and then the viewport moves to the planet. Otherwise the planet's X and Y go into
            // the activation parameters so the new screen can position itself.
            if (mode.gameObject.activeSelf)
            {
                QUATELORSystem.Instance.BackToMainScreen();
                mode.ModeController.PopupController.HideEntityMenu(instantly: true);
                mode.ModeModel.GlobalMapCameraViewport.MoveToPlanetId(planetId, true);
            }
            else
            {
                sceneManager.ActivateGlobalMapMode(new UI.NScreens.NGlobalMapScreen.GlobalMapScreenParameters { PlanetX = planetId.X, PlanetY = planetId.Y });
            }
        }

        public static void ShowMap()
        {
            var mode = MainApplication.Instance.GetScene<GameSceneManager>().GetMode<GlobalMapGameMode>(Common.Modes.GameModeType.GlobalMap);
            // Screens above the map are closed only when the map is already active; the activation
            // call below runs in both cases.
            if (mode.gameObject.activeSelf)
            {
                QUATELORSystem.Instance.BackToMainScreen();
            }

            MainApplication.Instance.GetScene<GameSceneManager>().ActivateGlobalMapMode();
        }

        public static Vector3 GetWorldPosition(PlanetId planetId)
        {
            // The resolver gives the position in tiled coordinates, and TiledWorldConverter flips
            // Y to turn it into world space.
            Vector2 tiledPosition = EntityInfoStaticResolver.GeneratePosition(planetId).ToVec2();
            var worldPosition = (Vector3) TiledWorldConverter.ConvertToWorldFrom(tiledPosition);
            return worldPosition;
        }

        public static void MoveCameraToFitWidget(Bounds widgetBounds)
        {
            var sceneManager = MainApplication.Instance.GetScene<GameSceneManager>();
            var mode = sceneManager.GetMode<GlobalMapGameMode>(Common.Modes.GameModeType.GlobalMap);

            UIWidget popupWidget = mode.ModeModel.Screen.AllowedPopupArea;
            var parentBounds = new Bounds(popupWidget.transform.localPosition, popupWidget.localSize);

            // Each delta is how far the widget sticks out past one edge of the allowed area,
            // clamped so that only overflow counts: left and bottom give zero or less, right and
            // top give zero or more. Example: a parent x range of -100..100 and a widget x range
            // of -130..50 give left -30 and right 0, so delta.x is -30. If the widget overflows
            // both sides, the two deltas partly cancel.
            float leftPositionDelta = Mathf.Min(widgetBounds.min.x - parentBounds.min.x, 0);
            float rightPositionDelta = Mathf.Max(widgetBounds.max.x - parentBounds.max.x, 0);

            float bottomPositionDelta = Mathf.Min(widgetBounds.min.y - parentBounds.min.y, 0);
            float topPositionDelta = Mathf.Max(widgetBounds.max.y - parentBounds.max.y, 0);

            var delta = new Vector2(leftPositionDelta + rightPositionDelta, bottomPositionDelta + topPositionDelta);

            // The delta is in the UI camera root's local space. It is taken to world space through
            // that transform and then to screen pixels, which is what MoveToScreenPoint expects.
            Transform uiCamRootTransform = QUATELORSystem.Instance.UICameraObject.transform;
            Vector3 deltaInWorldUnits = uiCamRootTransform.TransformPoint(delta);

            Vector3 deltaInScreenUnits = uiCamRootTransform.GetComponent<Camera>().WorldToScreenPoint(deltaInWorldUnits);
            mode.ModeModel.GlobalMapCameraViewport.MoveToScreenPoint(deltaInScreenUnits);
        }

        public static VisualEffectType GetNpcEffectType(NpcFaction faction)
        {
            // Any faction without its own case gets VisualEffectType.None.
            switch (faction)
            {
                case NpcFaction.Antimatter:
                    return VisualEffectType.NPCExplosionAnimatterFX;
                case NpcFaction.Metal:
                    return VisualEffectType.NPCExplosionMetalFX;
                case NpcFaction.Polymer:
                    return VisualEffectType.NPCExplosionPolymerFX;
                default:
                    return VisualEffectType.None;
            }
        }
    }
}
