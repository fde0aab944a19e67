/*
 * Places a fake pirate station next to the player's planet on the global map and points the
 * tutorial at it. CreateFakePirate builds the NPC info, clears other NPCs and searches cells to
 * the right of the home planet for an empty spot. It adds the station, refreshes the map providers
 * so the station gets a mesh and a label, and rewires the label button to open the popup for that
 * planet. It then centres the camera between home and pirate, disables map drag input and reports
 * the step. Release puts back the label button's saved click handlers.
 */
using Core;
using Game;
using Game.Common.Input;
using Game.Common.Modes;
using Game.GlobalMode;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Behaviour.Controllers.Providers.Entities;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Entities;
using Game.GlobalMode.Viewport;
using QUATELOR.Navigation;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class FakeCreatePirateTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        /// <summary>
        /// The label button's original click handlers and the button itself, saved in
        /// CreateFakePirate so Release can restore them.
        /// </summary>
        private List<EventDelegate> _cachedList;
        private UIButton _cachedButton;

        public FakeCreatePirateTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler) {}

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);

            CreateFakePirate();
        }

        private void CreateFakePirate()
        {
            PlanetId curPlanetId = GameClient.Instance.User.Planets.Planet.Id;
            UserMap.UserMap map = GameClient.Instance.Map;

            // Fixed values for the fake NPC in the player's own solar system; PlanetId is filled
            // in once a cell is found.
            NpcInfo fakeNpcInfo = new NpcInfo
            {
                SolarId = map.GetSolarInfo(curPlanetId).SolarId,
                Level = 2,
                Faction = NpcFaction.Outcasts,
                NpcType = NpcType.Outcasts,
                ShowingPriority = 0,
                Score = 810
            };

            // Stored in TutorialHelper, so any reader of FakeNpcInfo sees the same object that
            // later receives the PlanetId.
            TutorialHelper.FakeNpcInfo = fakeNpcInfo;

            //We have to remove all Npc because if there are some - we could not find place for Fake Pirate
            GameClient.Instance.UserGalaxy.TryingToAddNpc -= GameClient.Instance.UserGalaxy.RemoveNpcsExceptFake;
            // Delete-then-add keeps one subscription, so each later TryingToAddNpc also runs
            // RemoveNpcsExceptFake.
            GameClient.Instance.UserGalaxy.TryingToAddNpc += GameClient.Instance.UserGalaxy.RemoveNpcsExceptFake;
            RemoveNpcsExceptFake();

            //Now we search for empty planet place for FakeNpc
            PlanetId? emptyPlanetId = null;
            List<PlanetId> idsList = new List<PlanetId>();
            // Offsets cover x = 1..2 and y = -1..1 from the home planet; the inner break leaves
            // the x loop and the outer condition then stops the search.
            for (int y = -1; y <= 1 && !emptyPlanetId.HasValue; y++)
            for (int x = 1; x <= 2; x++)
            {
                //Rule 3. Skipping all cells near the core planet
                if (Math.Abs(x) <= 1 && Math.Abs(y) <= 1)
                    continue;

                PlanetId? result = IsCellEmpty(curPlanetId, x, y);
                if (!result.HasValue)
                    continue;

                //Rule 1. Checking cells near the found empty one: in each of four directions cell is empty
                PlanetId found = result.Value;
                // A cell is preferred only when all eight of its neighbours are empty too. For
                // example, a found cell at home+(2,0) needs home+(1,-1) through home+(3,1) empty.
                if (IsCellEmpty(found, 1, 0) != null && IsCellEmpty(found, -1, 0) != null && IsCellEmpty(found, 1, -1) != null && IsCellEmpty(found, -1, -1) != null &&
                    IsCellEmpty(found, 1, 1) != null && IsCellEmpty(found, -1, 1) != null && IsCellEmpty(found, 0, 1) != null && IsCellEmpty(found, 0, -1) != null)
                {
                    emptyPlanetId = result;
                    break;
                }

                // Empty cells that fail the neighbour test are kept as fallbacks.
                idsList.Add(result.Value);
            }

            if (emptyPlanetId == null && idsList.Count > 0)
            {
                //Rule 2. If we didn't find proper cell we just choose ant empty
                emptyPlanetId = idsList[Random.Range(0, idsList.Count)];
            }

            // No empty cell among the candidates: the error goes to HandleError and nothing is
            // added to the map.
            if (emptyPlanetId == null) { HandleError("Can't find place for FakeNpc."); return; }

            TutorialHelper.FakeNpcInfo.PlanetId = emptyPlanetId.Value;

            GameSceneManager sceneManager = MainApplication.Instance.GetScene<GameSceneManager>();

            GlobalMapGameMode mode = sceneManager.GetMode<GlobalMapGameMode>(GameModeType.GlobalMap);
            GlobalMapModeModel modelBase = mode.ModeModel;
            ModeController modeController = modelBase.ModeController;

            FakeNpcStation station = new FakeNpcStation(TutorialHelper.FakeNpcInfo);
            GameClient.Instance.UserGalaxy.AddNpcStation(station, true);

            Rect rect = mode.ModeModel.GlobalMapCameraViewport.GetViewportTiledRect();

            //Updating map entities to display FakeNpc
            mode.ProvidersController.GetProvider<PlanetsMeshesVisibleProvider>(MapProviderType.EntitiesMeshesVisible).UpdateViewRect(rect);
            mode.ProvidersController.GetProvider<MaxZoomProvider>(MapProviderType.MaxZoom).UpdateRectInternal(rect.ToSharedRect());
            mode.ProvidersController.GetProvider<EntityLabelVisibilityProvider>(MapProviderType.LabelVisibilityToggler).UpdateViewRect(rect);

            //Now we need MapObjectUI which lays on pirate's planet
            MapObjectUI obj = modeController.LabelsVisibilityController.GetLabel(TutorialHelper.FakeNpcInfo.PlanetId);
            // Without a label there is no button to rewire, so the step stops with an error,
            // though the station stays added.
            if (obj == null) { HandleError("Can't find FakeNpc in MapModel.MapNpcs."); return; }

            //Making Fake pirate visible
            NpcsMeshesVisibleProvider box = mode.ProvidersController.GetProvider<NpcsMeshesVisibleProvider>(MapProviderType.NpcsMeshesVisible);
            box.UpdateViewRect(rect);

            HabitableMapEntity mapEntity = modeController.VisualsController.GetMapEntity(TutorialHelper.FakeNpcInfo.PlanetId);
            // The visual entity is added explicitly only when the visuals controller has none for
            // that planet.
            if (mapEntity == null)
                modeController.VisualsController.AddNpc(station);

            //Getting button on pirate planet label
            UIButton button = obj.transform.Find("Button").GetComponent<UIButton>();

            //We want to keep the initial popup opening function safe
            _cachedButton = button;
            // ToList copies the handler list, so replacing onClick below leaves the saved copy
            // intact.
            _cachedList = button.onClick.ToList();

            //Our fake button should trigger FakePlanetPopupTutorialStep
            button.onClick = new List<EventDelegate>() { new EventDelegate(() => mode.ModeController.PopupController.ShowForEntity(TutorialHelper.FakeNpcInfo.PlanetId, true, false)) };

            //Assigning a custom button
            mode.ModeModel.Screen.AddFunctionRouteButton(ButtonFunctionTypes.FakePirateLabelButton, button);

            //Finally displaying all added to camera viewport
            short x2 = TutorialHelper.FakeNpcInfo.PlanetId.X;
            short y2 = TutorialHelper.FakeNpcInfo.PlanetId.Y;
            // The camera target is the integer midpoint: home (10,4) and pirate (12,5) give
            // (11,4).
            mode.ModeModel.GlobalMapCameraViewport.MoveToPlanetId(new PlanetId() { X = (short)((curPlanetId.X + x2) / 2), Y = (short)((curPlanetId.Y + y2) / 2) }, true);

            //Drag and tap must be blocked
            DisableGlobalMapDragAndPinch(mode);

            // Reached only after all steps above succeed; the two error returns leave the step
            // untriggered.
            OnStepTriggered();
        }

        /// <summary>
        /// Returns the offset cell's id when the galaxy has no entity there and the map has no
        /// solar info for it; otherwise returns null.
        /// </summary>
        private PlanetId? IsCellEmpty(PlanetId planetId, int x, int y)
        {
            PlanetId id = new PlanetId() { X = (short)(planetId.X + x), Y = (short)(planetId.Y + y) };
            UserMap.UserMap map = GameClient.Instance.Map;
            SA.Shared.Client.UserGalaxy userGalaxy = GameClient.Instance.UserGalaxy;
            bool isEmpty = userGalaxy.GetEntity(id) == null && map.GetSolarInfo(id) == null;
            return isEmpty ? id : null;
        }

        private void RemoveNpcsExceptFake()
        {
            //Before the adding action we need to remove all npcs to avoid bugs
            GameClient.Instance.UserGalaxy.RemoveNpcsExceptFake();
        }

        /// <summary>
        /// Marks map input as disabled. For whichever input mode is active, mouse or touch, it
        /// caches the controller's enabled state in the tutorial system and then disables it; a
        /// missing component is left untouched.
        /// </summary>
        private void DisableGlobalMapDragAndPinch(GlobalMapGameMode mode)
        {
            ClientTutorialSystem clientTutorialSystem = GameClient.Instance.TutorialSystem;
            clientTutorialSystem.WasGlobalMapInputDisabled = true;

            if (InputHelper.InputMode == InputMode.Mouse)
            {
                DragMouseInput mouseController = mode.gameObject.GetComponent<DragMouseInput>();
                if (mouseController != null)
                {
                    clientTutorialSystem.CachedInitialDragMouseInputState = mouseController.enabled;
                    mouseController.enabled = false;
                }
            }
            else
            {
                GlobalMapCameraTouchController controller = mode.gameObject.GetComponent<GlobalMapCameraTouchController>();
                if (controller != null)
                {
                    clientTutorialSystem.CachedInitialMapCameraTouchControllerState = controller.enabled;
                    controller.enabled = false;
                }
            }
        }

        public override void Release()
        {
            // The step is reported first, and then the saved handlers replace the fake popup
            // handler on the label button.
            base.Release();

            if (_cachedButton != null)
            {
                // Restores the handler list saved before the fake popup handler was installed; a
                // second Release finds the button null and skips this.
                _cachedButton.onClick = _cachedList;
                _cachedButton = null;
            }

            _cachedList = null;
        }
    }
}
