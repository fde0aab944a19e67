/*
 * Finds and highlights a galaxy map entity for a quest target. SearchAndHighlightClosestByTarget
 * builds a rectangle around the player's planet, subscribes the handler for the target kind to the
 * global map request controller's OnLoaded event, and asks the controller to load that rectangle.
 * When the load for the same rectangle arrives, the handler picks the best-scoring entity, shows
 * it on the map and detaches itself. Once the entity's map label exists, its button becomes the
 * navigation system's highlighted element. Removal of that label, or a call to
 * StopHighlightingEntity, clears the highlight and the label handlers.
 */
using System;
using System.Linq;
using Core;
using Core.ErrorHandling;
using Game.Common.Modes;
using Game.GlobalMode;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;

namespace QUATELOR.Navigation
{
    public class GalaxyEntitySearch
    {
        private readonly UINavigationSystem _navigationSystem;
        /// <summary>
        /// Weight applied to the user's power when scoring candidates in SearchGalaxyEntityByFunc.
        /// </summary>
        private const float PowerPercent = 0.14f;

        private Rect _rect;
        /// <summary>
        /// The entity currently chosen for highlighting; label events for any other planet are
        /// ignored.
        /// </summary>
        private GalaxyEntity _highlightTarget;

        public GalaxyEntitySearch(UINavigationSystem navigationSystem)
        {
            _navigationSystem = navigationSystem;
        }

        public GalaxyEntity HighlightedEntity
        {
            get { return _highlightTarget; }
        }

        /// <summary>
        /// Resolves the global map mode on every access, so it needs that mode to be present in the
        /// scene manager.
        /// </summary>
        private QuadRequestsController RequestPerformer
        {
            get
            {
                var globalMode = MainApplication.Instance.GetScene<Game.GameSceneManager>()
    .GetMode<GlobalMapGameMode>(GameModeType.GlobalMap);

                return globalMode.ModeModel.ModeController.RequestsController;
            }
        }

        private LabelsVisibilityController GlobalMapUIObjectsController
        {
            get
            {
                return MainApplication.Instance.GetScene<Game.GameSceneManager>()
                    .GetMode<GlobalMapGameMode>(GameModeType.GlobalMap).ModeModel.ModeController
                    .LabelsVisibilityController;
            }
        }

        public void SearchAndHighlightClosestByTarget(QuestTargeting target)
        {
            var userPlanetId = GameClient.Instance.PlanetProvider.UserPlanet.Id;
            float size = 54f;
            float ratio = 0.7777778f;
            // Centered on the user's planet, 54 wide and about 42 tall. A planet at (100, 200)
            // gives x 73, y 179.
            _rect = new Rect(userPlanetId.X - size / 2f, userPlanetId.Y - ratio * size / 2f, size, ratio * size);

            switch (target)
            {
                case QuestTargeting.Npc:

                    // Removing before adding keeps repeated searches from stacking duplicate
                    // handlers.
                    RequestPerformer.OnLoaded -= OnLoadedNpcSearch;
                    RequestPerformer.OnLoaded += OnLoadedNpcSearch;

                    break;
                case QuestTargeting.Planet:

                    RequestPerformer.OnLoaded -= OnLoadedUserSearch;
                    RequestPerformer.OnLoaded += OnLoadedUserSearch;

                    break;
                default:
                    throw new ArgumentOutOfRangeException("target", target, null);
            }


            RequestPerformer.LoadRaw(_rect);
        }

        public void StopHighlightingEntity()
        {
            if (_highlightTarget != null)
            {
                // Reuses the label-removed cleanup for the current target to drop the highlight
                // and its removal handler.
                OnMapLabelRemoved(_highlightTarget.Id);
            }

            RequestPerformer.OnLoaded -= OnLoadedNpcSearch;
            RequestPerformer.OnLoaded -= OnLoadedUserSearch;

            GlobalMapUIObjectsController.OnCreateLabel -= OnMapLabelAdded;
        }

        private void OnLoadedNpcSearch(Rect rect)
        {
            // Loads for any other rectangle are ignored; the comparison needs an exact match with
            // the requested one.
            if (rect != _rect)
            {
                return;
            }

            var gameEntity = SearchGalaxyEntityByFunc(e => e.IsNpc && e.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok);

            HighlightTarget(gameEntity);
        }

        private void OnLoadedUserSearch(Rect rect)
        {
            if (rect != _rect)
            {
                return;
            }
            var gameClient = GameClient.Instance;
            var user = gameClient.User;

            // Candidates are colonized planets the user can attack, excluding the user's own
            // planet.
            var gameEntity = SearchGalaxyEntityByFunc(e => e.IsColonized && e.CanBeAttacked(user) == GalaxyEntity.Result.Ok && e.Id != gameClient.PlanetProvider.UserPlanet.Id);

            HighlightTarget(gameEntity);
        }

        private GalaxyEntity SearchGalaxyEntityByFunc(Func<GalaxyEntity, bool> func)
        {
            var gameClient = GameClient.Instance;
            var user = gameClient.User;

            // Lower scores come first; the score is |1 − 0.14 × user power / entity power| ×
            // distance to the user's planet. With user power 1000, an entity of power 140 scores 0
            // at any distance, while one of power 280 at distance 10 scores 0.5 × 10 = 5. With no
            // candidates the result is null.
            var entities = gameClient.UserGalaxy.GetEntities().ToList().Where(func).ToList()
                .OrderBy(z => Math.Abs(1f - PowerPercent * user.Power / z.UserPower) * z.Id.GetDistanceTo(user.Planets.Planet.Id)).ToList();
            return entities.FirstOrDefault();
        }

        private void HighlightTarget(GalaxyEntity entity)
        {
            // Returning here leaves the load handlers subscribed, because they are detached only
            // after a successful highlight.
            if (entity == null)
            {
                uLogger.Log("Entity to highlight is null");
                return;
            }

            _highlightTarget = entity;
            GlobalMapModeHelper.ShowObjectOnMap(entity.Id);

            MapObjectUI label = GlobalMapUIObjectsController.GetLabel(entity.Id);

            // If the label already exists the highlight is applied at once; otherwise the search
            // waits for OnCreateLabel to report it.
            if (label != null)
            {
                OnMapLabelAdded(entity.Id);
            }
            else
            {
                GlobalMapUIObjectsController.OnCreateLabel -= OnMapLabelAdded;
                GlobalMapUIObjectsController.OnCreateLabel += OnMapLabelAdded;
            }

            // Each load handler runs once per search: it is detached after a target is chosen.
            RequestPerformer.OnLoaded -= OnLoadedNpcSearch;
            RequestPerformer.OnLoaded -= OnLoadedUserSearch;
        }

        private void OnMapLabelAdded(PlanetId planetId)
        {
            if (_highlightTarget == null || planetId != _highlightTarget.Id)
                return;

            MapObjectUI mapObjectUI = GlobalMapUIObjectsController.GetLabel(_highlightTarget.Id);
            UIButton btn = mapObjectUI.GetButton();
            // The previous highlight is removed before the button check, so a missing button
            // leaves nothing highlighted.
            UINavigationSystemHelper.RemoveHighlight(_navigationSystem.HighlightedElement);
            if (btn == null)
            {
                GameError.Silent(GameErrorType.Excp, "Null button", "Null map entity button for highlight");
                return;
            }

            _navigationSystem.HighlightedElement = new HighlightedElement(new ButtonTarget(btn), _navigationSystem, true,
                true);

            GlobalMapUIObjectsController.OnCreateLabel -= OnMapLabelAdded;

            // Watching for label removal lets the highlight be cleared when the label disappears
            // from the map.
            GlobalMapUIObjectsController.OnRemoveLabel -= OnMapLabelRemoved;
            GlobalMapUIObjectsController.OnRemoveLabel += OnMapLabelRemoved;
        }

        private void OnMapLabelRemoved(PlanetId planetId)
        {
            if (_highlightTarget == null || planetId != _highlightTarget.Id)
                return;

            GlobalMapUIObjectsController.OnRemoveLabel -= OnMapLabelRemoved;

            if (_navigationSystem.HighlightedElement != null)
            {
                UINavigationSystemHelper.RemoveHighlight(_navigationSystem.HighlightedElement);
                _navigationSystem.HighlightedElement = null;
            }

            // Clearing the target makes later label events for this planet no-ops.
            _highlightTarget = null;
        }
    }
}
