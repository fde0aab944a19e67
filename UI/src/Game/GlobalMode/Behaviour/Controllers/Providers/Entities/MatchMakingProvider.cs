/*
 * Selects and clusters entities for the matchmaking view through the shared entity-selection base,
 * querying the map's quad tree and tracking each queried rect in LoadedRects. While entered, it
 * listens to the quad request controller's OnLoaded event and forces a refresh when newly loaded
 * data touches the current view. While zooming, it clears the tracked rects before each query and
 * removes the labels of every clustered entity after an update.
 */
using System;
using System.Collections.Generic;
using Client.UserGalaxy;
using Client.UserMap;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using SA.Common.Misc;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
	public class MatchMakingProvider : BaseEntitySelectionProvider
	{
		private readonly QuadRequestsController _mapRequestController;

		private Rect? _rect;

		public readonly List<Rect> LoadedRects = new List<Rect>();

		public MatchMakingProvider(LabelsVisibilityController labelsVisibilityController, 
			ClusterManager clusterManager, EntityLabelVisibilityProvider visibilityProvider,
			QuadRequestsController mapRequestController)
			: base(MapProviderType.Matchmaking, clusterManager, labelsVisibilityController, visibilityProvider) 
			=> _mapRequestController = mapRequestController;
		
		/// <summary>
		/// Maps OtherPlayer to PlayerToAttack and Npc to NpcToAttack. The dictionary is built on
		/// first read and cached in SubstitutePairInternal.
		/// </summary>
		protected override Dictionary<ClusterManager.EntityGroup, ClusterManager.EntityGroup> SubstitutePair =>
			SubstitutePairInternal ?? (SubstitutePairInternal =
				new Dictionary<ClusterManager.EntityGroup, ClusterManager.EntityGroup>
				{
					{ClusterManager.EntityGroup.OtherPlayer, ClusterManager.EntityGroup.PlayerToAttack},
					{ClusterManager.EntityGroup.Npc, ClusterManager.EntityGroup.NpcToAttack}
				});

		public override void Enter()
		{
			base.Enter();
			
			// Subscribed in Enter and removed in Exit, so load events reach this provider only
			// while it is active.
			_mapRequestController.OnLoaded += ForceUpdateProvides;
			LoadedRects.Clear();
		}

		public override void Exit()
		{
			_mapRequestController.OnLoaded -= ForceUpdateProvides;
			
			base.Exit();
		}

		public override void Reset()
		{
			base.Reset();
			
			LoadedRects.Clear();
		}

		private void ForceUpdateProvides(Rect rect)
		{
			// Passes when no view rect has been stored yet, or when the stored one overlaps the
			// loaded rect. When both rects exist, the stored rect is used.
			if ((_rect.HasValue && _rect.Value.Overlaps(rect)) || !_rect.HasValue)
			{
				var providesRect = _rect ?? rect;
				
				ForceUpdate(providesRect);
			}
		}

		public override void UpdateViewRect(Rect tiledRect)
		{
			_rect = tiledRect;
			base.UpdateViewRect(tiledRect);
		}
		
		protected override int EntitiesToShow => ClientGameParams.Instance.MapEntitiesToShow;
		protected override float RectThresholdX => 2;
		protected override float RectThresholdY => 2;
		protected override float RectExpanderX => 1;
		protected override float RectExpanderY => 1;
		
		protected override void AfterUpdate(Dictionary<GalaxyEntity, List<GalaxyEntity>> clusters)
		{
			if (!Zooming)
				return;
			
			ClearTail(clusters);
		}
		
		protected override void ForceUpdate(Rect rect)
		{
			// Dropping the tracked rects that overlap the refreshed area makes the next query
			// cover that area again.
			LoadedRects.RemoveAll(l => l.Overlaps(rect));
			
			base.ForceUpdate(rect);
		}

		protected override void GetEntities(ref List<GalaxyEntity> result, SharedRect rect)
		{
			if (GameClient.Instance == null 
			    || GameClient.Instance.Map == null
			    || result == null
			    || !GameClient.Instance.IsNetClientOk)
				return;
			
			if (Zooming)
				LoadedRects.Clear();

			UserMap map = GameClient.Instance.Map;
			// LoadedRects goes into the quad tree query and then this rect is appended, so the
			// list grows by one per query until Enter, Reset, a zooming query or ForceUpdate trims
			// it.
			map.QuadTree.GetEntities(ref result, rect, LoadedRects, true);
			
			LoadedRects.Add(rect.ToRect());
			
			// Results are ordered by the quad tree's PowerComparer.
			result.Sort(map.QuadTree.PowerComparer);
		}

		/// <summary>
		/// Gathers the id of every cluster head and member, skipping null heads and null member
		/// lists. It then removes their labels and returns the pooled list.
		/// </summary>
		private void ClearTail(Dictionary<GalaxyEntity, List<GalaxyEntity>> clusters)
		{
			var normalizedRects = Pool.PlanetIdListPool.Pop();
			
			foreach (var kvp in clusters)
			{
				if (kvp.Key == null)
					continue;
					
				normalizedRects.Add(kvp.Key.Id);

				if (kvp.Value != null)
					foreach (var ent in kvp.Value)
						normalizedRects.Add(ent.Id);
			}
			
			LabelsVisibilityController.RemoveLabels(normalizedRects);
			Pool.PlanetIdListPool.Push(normalizedRects);
		}
	}
}
