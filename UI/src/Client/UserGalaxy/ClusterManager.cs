/*
 * Decides which galaxy map entities keep their own label and which are folded into another
 * entity's cluster because their screen label rects overlap. FilterOverlappedByPriority resets the
 * per-call caches and recycles the previous result's lists. FillClusters then walks the entities
 * in the given order: it sorts each into a group with GetGroup, caps how many per group are kept,
 * and attaches each overlapping entity to the first matching cluster head. Label rects and overlap
 * hits are cached within a call, because Overlap is asked about many pairs.
 */
namespace Client.UserGalaxy
{
	using System.Collections.Generic;
	using System.Linq;
	using SA.Common.SharedProviders;
	using static Game.GlobalMode.Behaviour.Controllers.Providers.Base.MapProvidersParams;
	using UnityEngine;
	using SA.Shared.Logic.Modules.World.GalaxyLogic;

	public class ClusterManager
	{
		private readonly Camera _mapCamera;
		private readonly Camera _uiCamera;
		private readonly EntityLabelRectParams _labelParams;

		/// <summary>
		/// Supplies the cluster member lists and the working copy of the input, so repeated calls
		/// reuse lists instead of allocating new ones.
		/// </summary>
		private readonly SharedPool<List<GalaxyEntity>> _listsPool = new SharedPool<List<GalaxyEntity>>(() => new List<GalaxyEntity>(),
			null,
			item => item.Clear());

		/// <summary>
		/// Holds the result of the last call, keyed by cluster head; a null value means the head
		/// has no members. The same dictionary is returned every time, so its contents change on
		/// the next call.
		/// </summary>
		private readonly Dictionary<GalaxyEntity, List<GalaxyEntity>> _cachedClusters =
			new Dictionary<GalaxyEntity, List<GalaxyEntity>>();

		/// <summary>
		/// Holds only positive overlap results, stored in both directions. Pairs that do not
		/// overlap are recomputed from the cached rects.
		/// </summary>
		private readonly Dictionary<GalaxyEntity, HashSet<GalaxyEntity>> _overlapCache =
			new Dictionary<GalaxyEntity, HashSet<GalaxyEntity>>();

		private readonly Dictionary<GalaxyEntity, Rect> _rectsCache = new Dictionary<GalaxyEntity, Rect>();

		/// <summary>
		/// Counts the entities accepted for each group during one FillClusters call and is cleared
		/// when that call ends. The comparer hashes by the enum's int value.
		/// </summary>
		private readonly Dictionary<EntityGroup, int> _groupCapacity =
			new Dictionary<EntityGroup, int>(default(EntityGroupEnumComparer));

		public enum EntityGroup
		{
			Player,
			Npc,
			NpcToAttack,
			Ally,
			OtherPlayer,
			PlayerToAttack,
			IncomingFlight,
			OutgoingFlight
		}

		public ClusterManager(Camera mapCamera, Camera uiCamera, EntityLabelRectParams labelParams)
		{
			_mapCamera = mapCamera;
			_uiCamera = uiCamera;
			_labelParams = labelParams;
		}

		/// <summary>
		/// Returns map of objects that should be shown on galaxy, and their list of others that overlap them
		/// </summary>
		/// <param name="entitiesToShow">
		/// Amount of entities in group, that should be shown even if there is a collision
		/// </param>
		public Dictionary<GalaxyEntity, List<GalaxyEntity>> FilterOverlappedByPriority(List<GalaxyEntity> entities, int entitiesToShow, Dictionary<EntityGroup, EntityGroup> substitutePair)
		{
			// Member lists from the previous result go back to the pool before the dictionary is
			// cleared, so lists a caller still holds get reused. The rect and overlap caches are
			// emptied so rects are recomputed for the current cameras.
			foreach (var labelPair in _cachedClusters)
			{
				if (labelPair.Value != null)
				{
					labelPair.Value.Clear();
					_listsPool.Push(labelPair.Value);
				}
			}

			_cachedClusters.Clear();
			_overlapCache.Clear();
			_rectsCache.Clear();
			// Works on a pooled copy so the caller's list is not changed. The copy goes back to
			// the pool once the clusters are filled.
			var entitiesCopy = _listsPool.Pop();
			entitiesCopy.AddRange(entities);
			FillClusters(entitiesCopy, _cachedClusters, entitiesToShow, substitutePair);
			entitiesCopy.Clear();
			_listsPool.Push(entitiesCopy);
			return _cachedClusters;
		}

		private void FillClusters(List<GalaxyEntity> entities, Dictionary<GalaxyEntity, List<GalaxyEntity>> clusters, int entitiesToShow, Dictionary<EntityGroup, EntityGroup> substitutePair)
		{
			// Groups are cached for this call only, so each entity's group is worked out once per
			// call.
			var cache = new Dictionary<GalaxyEntity, EntityGroup>();
			foreach (var entityInGroup in entities)
			{
				var entityGroup = GetGroup(entityInGroup, cache);
				// An entity whose group has a substitute is skipped once any entity of the
				// substitute group has been accepted earlier in this call. For example, if Npc
				// maps to NpcToAttack, every Npc after the first accepted NpcToAttack entity is
				// dropped.
				if (substitutePair.ContainsKey(entityGroup) &&
				    _groupCapacity.ContainsKey(substitutePair[entityGroup]))
				{
					continue;
				}

				// Caps each group. With entitiesToShow 2 and Npc entities A, B, C in that order, A
				// and B are counted and C is skipped, even if A and B end up in one cluster. The
				// count reaches 1 before its first comparison, so an entitiesToShow of 0 sets no
				// cap.
				if (_groupCapacity.TryGetValue(entityGroup, out var limit))
				{
					if (limit == entitiesToShow)
					{
						continue;
					}
				}
				else
				{
					_groupCapacity[entityGroup] = 0;
				}

				_groupCapacity[entityGroup]++;
				GalaxyEntity firstOverlap = null;
				var tempEntity = entityInGroup;
				// Finds the first existing head, other than the entity itself, that is in the same
				// group or the Player group and whose label overlaps. Entities can only join heads
				// added before them, so list order sets priority.
				foreach (var vEntity in clusters.Keys.Where(k =>
				{
					var cachedEntityGroup = GetGroup(k, cache);
					return k != tempEntity &&
					       (cachedEntityGroup == entityGroup || cachedEntityGroup == EntityGroup.Player) &&
					       Overlap(tempEntity, k);
				}))
				{
					firstOverlap = vEntity;
					break;
				}

				if (firstOverlap == null)
				{
					// With no overlap, the entity becomes a head whose member list stays null
					// until another entity joins it.
					clusters[entityInGroup] = null;
					continue;
				}

				if (clusters[firstOverlap] == null)
				{
					clusters[firstOverlap] = _listsPool.Pop();
				}

				clusters[firstOverlap].Add(entityInGroup);
			}

			_groupCapacity.Clear();
		}

		public struct EntityGroupEnumComparer : IEqualityComparer<EntityGroup>
		{
			public bool Equals(EntityGroup x, EntityGroup y)
			{
				return x == y;
			}

			public int GetHashCode(EntityGroup obj)
			{
				return (int) obj;
			}
		}

		/// <summary>
		/// Groups are chosen in this order: the user's own planet, then incoming flight, then
		/// outgoing flight, then NPC (split by whether it can be attacked), then ally; anything
		/// else is another player, split the same way.
		/// </summary>
		private EntityGroup GetGroup(GalaxyEntity x, Dictionary<GalaxyEntity, EntityGroup> cache)
		{
			if (cache.TryGetValue(x, out var group))
			{
				return group;
			}

			if (x.Id.Equals(GameClient.Instance.User.Planets.Planet.Id))
			{
				group = EntityGroup.Player;
			}
			else if (GameClient.Instance.FlightsStore.IsIncomingFlightEntity(x.Id))
			{
				group = EntityGroup.IncomingFlight;
			}
			else if (GameClient.Instance.FlightsStore.IsOutcomingFlightEntity(x.Id))
			{
				group = EntityGroup.OutgoingFlight;
			}
			else if (x.IsNpc)
			{
				group = x.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok
					? EntityGroup.NpcToAttack
					: EntityGroup.Npc;
			}
			else if (x.IsAlly(GameClient.Instance.User))
			{
				group = EntityGroup.Ally;
			}
			else
			{
				group = x.CanBeAttacked(GameClient.Instance.User) == GalaxyEntity.Result.Ok
					? EntityGroup.PlayerToAttack
					: EntityGroup.OtherPlayer;
			}

			cache.Add(x, group);
			return group;
		}

		private bool Overlap(GalaxyEntity first, GalaxyEntity second)
		{
		
			// Only the first entity's set is checked. Hits are stored in both directions, so this
			// still finds a pair seen earlier in either order.
			if (_overlapCache.TryGetValue(first, out var cachedOverlap) && cachedOverlap.Contains(second))
			{
				return true;
			}
			
			var rect = GetEntityLabelRect(first);
			var otherRect = GetEntityLabelRect(second);
			// Inverse rects must be allowed because label rects have a negative height.
			var intersect = rect.Overlaps(otherRect, true);
			if (intersect)
			{
				if (cachedOverlap == null)
				{
					cachedOverlap = new HashSet<GalaxyEntity>();
					cachedOverlap.Add(second);
					_overlapCache.Add(first, cachedOverlap);
				}
				else
				{
					cachedOverlap.Add(second);
				}

				if (_overlapCache.TryGetValue(second, out var secondCachedOverlap))
				{
					if (!secondCachedOverlap.Contains(first))
					{
						secondCachedOverlap.Add(first);
					}
				}
				else
				{
					_overlapCache.Add(second, new HashSet<GalaxyEntity>() { first });
				}
			}

			return intersect;
		}


		/// <summary>
		/// Caches the static overload per call, using the cameras and label size given to the
		/// constructor.
		/// </summary>
		private Rect GetEntityLabelRect(GalaxyEntity entity)
		{
			if (_rectsCache.TryGetValue(entity, out var rect))
			{
				return rect;
			}

			rect = GetEntityLabelRect(entity, _mapCamera, _uiCamera, _labelParams.Width, _labelParams.Height, _labelParams.YOffset);

			_rectsCache.Add(entity, rect);
			return rect;
		}
		
		/// <summary>
		/// Scales size and offset by the UI camera's aspect, then projects the map position, with y
		/// negated, through the map camera's viewport into UI world space. For example, width 2,
		/// height 1, yOffset 0.5, aspect 2 and a projected point of (10, 5) give x from 8 to 12 and
		/// y from 4 down to 2.
		/// </summary>
		public static Rect GetEntityLabelRect(GalaxyEntity entity, Camera mapCamera, Camera uiCamera, float rectWidth, float rectHeight, float yOffset)
		{
			var flatPosition = entity.Position.ToVec2();
			yOffset *= uiCamera.aspect;
			rectHeight *= uiCamera.aspect;
			rectWidth *= uiCamera.aspect;
			var rawPosition = mapCamera.WorldToViewportPoint(new Vector3(flatPosition.x, -flatPosition.y));
			rawPosition = uiCamera.ViewportToWorldPoint(rawPosition);
			return new Rect(rawPosition.x - rectWidth / 2,
				rawPosition.y - yOffset,
				rectWidth,
// top coordinates calculated via yOffset, bottom via height.
// hence height is inverted to make top-bottom find Rect properly
				-rectHeight);
		}
	}
}
