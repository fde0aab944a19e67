/*
 * Shows battle visuals only for battles near the camera view. Enter subscribes to the BattlesStore
 * Added and Removed events, and Exit unsubscribes and clears every visual. Each view update drops
 * visuals outside a padded rectangle, then offers every stored battle to AddBattle. AddBattle
 * checks the battle against the viewport's current padded rectangle and skips any Id already
 * shown.
 */
using System.Linq;
using Client.Base;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Battle;
using SA.Common.Misc;
using SA.Shared.Client;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Flights
{
    public class FlightsBattlesProvider : BaseMapProvider
    {
        private readonly GlobalMapCameraViewport _viewport;
        private readonly BattlesController _visualsController;

        public FlightsBattlesProvider(GlobalMapCameraViewport viewport, BattlesController visualsController) : base(MapProviderType.FlightsBattlesVisible)
        {
            _viewport = viewport;
            _visualsController = visualsController;
        }

        public override void Enter()
        {
            base.Enter();

            var client = GameClient.Instance;
            var battleStore = client.BattlesStore;

            // Handlers are attached here and detached in Exit, so each Enter must be paired with
            // one Exit to avoid firing the handlers twice.
            battleStore.Added += OnBattleAdded;
            battleStore.Removed += OnBattleRemoved;
        }

        private void OnBattleAdded(Client.Wrappers.Battles.BattleEntity battle)
        {
            AddBattle(battle);
        }

        private void OnBattleRemoved(Client.Wrappers.Battles.BattleEntity battle)
        {
            _visualsController.RemoveBattle(battle);
        }

        public override void Exit()
        {
            var client = GameClient.Instance;
            var battleStore = client.BattlesStore;

            battleStore.Added -= OnBattleAdded;
            battleStore.Removed -= OnBattleRemoved;

            // The always-true predicate removes every battle visual.
            _visualsController.RemoveEntitiesWhere(x => true);

            base.Exit();
        }

        public override void CameraPositionUpdate(Rect tiledRect, bool slowZooming = false)
        {
            if (!CheckTiles(tiledRect)) return;

            UpdateViewRect(tiledRect);
        }

        public override void UpdateViewRect(Rect tiledRect)
        {
            // The view is padded by 1.2 in width and 1.5 in height, the same factors AddBattle
            // uses, so kept and added visuals match.
            MapUtils.ScaleRect(ref tiledRect, 1.2f, 1.5f);
            var targetExpandedRect = tiledRect.ToSharedRect();

            _visualsController.RemoveEntitiesWhere(kvp => !targetExpandedRect.Contains(kvp.Entity.Position.x, kvp.Entity.Position.y));

            var client = GameClient.Instance;
            var battleStore = client.BattlesStore;
            // Battles are copied into a pooled list, which is pushed back after the loop so it can
            // be reused.
            var battles = this.Pool.BattleEntityListPool.Pop();
            battles.AddRange(battleStore.Battles);

            foreach (var battle in battles)
            {
                AddBattle(battle);
            }

            this.Pool.BattleEntityListPool.Push(battles);
        }

        private void AddBattle(Client.Wrappers.Battles.BattleEntity entity)
        {
            // AddBattle reads the viewport itself rather than taking a rectangle, so battles added
            // through the Added event are checked against the current view.
            var rect = _viewport.GetViewportTiledRect();
            MapUtils.ScaleRect(ref rect, 1.2f, 1.5f);
            var targetExpandedRect = rect.ToSharedRect();

            if (!targetExpandedRect.Contains(entity.Position.x, entity.Position.y))
                return;

            // A linear scan by Id keeps one visual per battle when both the event and a view
            // update offer the same battle.
            if (_visualsController.Battles.Any(x => x.Entity.Id.Equals(entity.Id)))
                return;

            _visualsController.AddBattle(entity);
        }
    }
}
