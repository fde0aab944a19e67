/*
 * Shows NPC station visuals around the view. Each update drops station visuals outside an enlarged
 * rect and adds visuals for stations found in the unscaled tile rect that are not shown yet. It
 * refreshes on camera moves that pass CheckTiles and on quad load events while active. Exit
 * removes all station visuals without disposing them and hides effects.
 */
using Client.UserMap;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Entities;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class NpcsMeshesVisibleProvider : BaseMapProvider
	{
		private readonly HabitableEntitiesController _visualsController;
		private readonly QuadRequestsController _mapRequestController;
		
		public NpcsMeshesVisibleProvider(HabitableEntitiesController visualsController, 
			QuadRequestsController mapRequestController) 
			: base(MapProviderType.NpcsMeshesVisible)
		{
			_visualsController = visualsController;
			_mapRequestController = mapRequestController;
		}

		public override void Enter(Rect rect)
		{
			base.Enter();

			_mapRequestController.OnLoaded += UpdateViewRect;
		}

		public override void Exit()
		{
			_visualsController.RemoveEntitiesWhere(x => x.Value.GalaxyEntity is NpcStation, shouldDispose: false);
			_visualsController.HideFXs();

			_mapRequestController.OnLoaded -= UpdateViewRect;
			
			base.Exit();
		}

		public override void CameraPositionUpdate(Rect tiledRect, bool slowZooming = false)
		{
			if (!CheckTiles(tiledRect))
				return;

			UpdateViewRect(tiledRect);
		}

		public override void UpdateViewRect(Rect tiledRect)
		{
			var tilesRect = tiledRect.ToSharedRect();
			
			// Stations are added from the tile rect but removed only outside the rect scaled by
			// 1.2 and 1.5, so a station added near the edge is not removed by a small camera move.
			tiledRect.ScaleRect(1.2f, 1.5f);
			var targetExpandedRect = tiledRect.ToSharedRect();

			_visualsController.RemoveEntitiesWhere(kvp =>
				kvp.Value.GalaxyEntity is NpcStation &&
				!targetExpandedRect.Contains(kvp.Value.Position.X, kvp.Value.Position.Y), shouldDispose: false);

			UserMap map = GameClient.Instance.Map;
			var targetPlanets = Pool.GalaxyEntityListPool.Pop();

			map.QuadTree.GetNpcs(ref targetPlanets, tilesRect, false);

			foreach (GalaxyEntity planet in targetPlanets)
			{
				// Skips ids already shown and any result that is not an NpcStation.
				if (_visualsController.Entities.ContainsKey(planet.Id))
					continue;

				if (planet is NpcStation station)
					_visualsController.AddNpc(station);
			}
			
			Pool.GalaxyEntityListPool.Push(targetPlanets);
		}
	}
}
