/*
 * Shows visuals for planets near the view, leaving NPC stations to NpcsMeshesVisibleProvider. Each
 * update widens the rect, removes non-station visuals outside it, and asks the quad tree for
 * planet ids within it, limited to the solar systems the solars controller currently holds. It
 * then adds visuals for ids not yet shown. It builds on Enter, refreshes on camera moves that pass
 * CheckTiles and on quad load events, and Exit removes every non-station visual without disposing
 * it.
 */
using Client.UserMap;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Entities;
using SA.Shared.Logic.Transferable.MapLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class PlanetsMeshesVisibleProvider : BaseMapProvider
	{
		private readonly HabitableEntitiesController _visualsController;
		private readonly SolarsController _solarsController;
		
		private readonly QuadRequestsController _mapRequestController;

		public PlanetsMeshesVisibleProvider(HabitableEntitiesController visualsController, 
			SolarsController solarsController,
			QuadRequestsController mapRequestController) 
			: base(MapProviderType.EntitiesMeshesVisible)
		{
			_visualsController = visualsController;
			_solarsController = solarsController;
			_mapRequestController = mapRequestController;
		}

		public override void Enter(Rect rect)
		{
			base.Enter();
			
			_mapRequestController.OnLoaded += UpdateViewRect;
			
			UpdateViewRect(rect);
		}

		public override void Exit()
		{
			_visualsController.RemoveEntitiesWhere(x => !(x.Value.GalaxyEntity is NpcStation), shouldDispose: false);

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
			// Unlike in the NPC provider, the same widened rect is used both to remove and to
			// query, so a planet is kept only while it lies inside that rect.
			tiledRect.ScaleRect(1.2f, 1.5f);
			var targetExpandedRect = tiledRect.ToSharedRect();

			_visualsController.RemoveEntitiesWhere(
				kvp => !(kvp.Value.GalaxyEntity is NpcStation) && !targetExpandedRect.Contains(kvp.Value.Position.X, kvp.Value.Position.Y), 
				shouldDispose: false);
			
			var solars = Pool.SolarsInfosListPool.Pop();
			
			foreach (var isolar in _solarsController.SolarGlobes)
				solars.Add(isolar.Info);

			var targetPlanets = Pool.PlanetIdListPool.Pop();
			
			GameClient.Instance.Map.QuadTree.GetPlanetStaticInfos(ref targetPlanets, solars, 
				targetExpandedRect);

			Pool.SolarsInfosListPool.Push(solars);

			foreach (PlanetId id in targetPlanets)
			{
				if (_visualsController.Entities.ContainsKey(id))
					continue;
				
				// The cast yields null when the galaxy entity for the id is not a GalaxyPlanet;
				// the visual is still added, with static info built from the id.
				var planet = GameClient.Instance.UserGalaxy.GetEntity(id) as GalaxyPlanet;
				_visualsController.AddPlanet(id, planet, new PlanetInfoStatic(id));
			}
			
			Pool.PlanetIdListPool.Push(targetPlanets);
		}
	}
}
