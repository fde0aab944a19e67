/*
 * Keeps galaxy entities in a spatial index over one rectangle of the map, split again and again
 * into four quadrants down to a fixed depth. The root constructor takes the full entity list and
 * builds the tree at once: it sorts each node's entities into one list per quadrant and hands
 * those lists to the children. Later, AddEntity and UpdatePlanet walk down from the root, store
 * the entity in each node they pass through, and build missing children when needed. Reads use
 * GetOverlappedNodesOnLevel to pick the nodes at one level and then filter their entities, using a
 * node list borrowed from the shared pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.GlobalMode;
using Game.GlobalMode.Behaviour.Controllers.Priorities;
using Game.GlobalMode.Helpers;
using SA.Common.Misc;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;

namespace Client.UserGalaxy.QuadTree
{
	public class MapQuadNode
	{
		private Rect _rect;
		/// <summary>
		/// Entities lying in this node's rectangle. It stays null for a child whose quadrant
		/// received no entities, and at the root it is the very list passed to the constructor.
		/// </summary>
		private List<GalaxyEntity> _entities;
		private readonly PriorityComparerByPower _comparer;
		private readonly CommonObjectsPool _pool;

		public MapQuadNode(CommonObjectsPool pool, List<GalaxyEntity> entitiesData, Rect rect, int depth, PriorityComparerByPower comparer)
		{
			_pool = pool;
			Parent = null;
			_rect = rect;
			_entities = entitiesData;
			_comparer = comparer;
			Timestamp = SharedTime.Instance.Now.Ticks;
			MakeChildren(depth);
		}

		public MapQuadNode(CommonObjectsPool pool, MapQuadNode parent, int index, PriorityComparerByPower comparer)
		{
			_pool = pool;
			Parent = parent;
			_rect = GetChildRect(parent.Rect, index);
			_comparer = comparer;
			Timestamp = SharedTime.Instance.Now.Ticks;
		}

		public MapQuadNode[] Children { get; private set; }
		public MapQuadNode Parent { get; private set; }
		public Rect Rect { get { return _rect; } }
		/// <summary>
		/// Ticks of the shared clock at creation or at the last add or update that passed through
		/// this node; RemoveAll sets it to 0.
		/// </summary>
		public long Timestamp { get; private set; }

		private void MakeChildren(int depth)
		{
			if (depth <= 0)
				return;
			Children = Children ?? new MapQuadNode[4];
			FillChild(depth, 0, 1, 2, 3);
		}

		private void MakeChildren(int index, int depth)
		{
			FillChild(depth, index);
		}

		private void FillChild(int depth, params int[] indeciesToFill)
		{
			if (depth <= 0)
				return;
			// Each child gets one level less, so a root built with depth 2 gets children and
			// grandchildren but nothing deeper.
			depth--;

			var lists = new List<GalaxyEntity>[4];
			if (_entities != null)
			{
				foreach (var entity in _entities)
					ChooseListAndAdd(entity, lists, indeciesToFill);
			}

			// A child is created for every requested index even when its list is null; such a
			// child holds no entities and gets no children of its own.
			foreach (var index in indeciesToFill)
				CreateChild(index, depth, lists[index]);
		}

		private void CreateChild(int index, int depth, List<GalaxyEntity> shareEntities)
		{
			if (Children[index] == null)
				Children[index] = new MapQuadNode(_pool, this, index, _comparer);

			// Replaces whatever list the child held with the freshly split one.
			Children[index]._entities = shareEntities;
			if (shareEntities == null)
				return;
			Children[index].MakeChildren(depth);
		}

		private void ChooseListAndAdd<TEntity>(TEntity entity, List<TEntity>[] list, params int[] listToFill) where TEntity : IEntity
		{
			// Quadrant numbers match GetChildRect: 1 has smaller X and Y than the center, 2
			// smaller X and Y at or above it, 0 X at or above and Y at or below, 3 both above.
			// With center (50, 50), the point (50, 50) goes to 0 and (49, 50) goes to 2.
			var center = _rect.center;
			var index = 0;
			var position = entity.Position;
			if (position.X < center.x)
				index = position.Y < center.y ? 1 : 2;
			else if (position.Y > center.y)
				index = 3;

			// Entities whose quadrant is not listed are dropped, so filling a single child ignores
			// the other three quadrants.
			if (listToFill != null)
			{
				var found = false;
				for (int i = 0; i < listToFill.Length; i++)
				{
					if (listToFill[i] == index)
					{
						found = true;
						break;
					}
				}
				if (!found)
					return;
			}

			if (list[index] == null)
				list[index] = new List<TEntity>();
			list[index].Add(entity);
		}

		private Rect GetChildRect(Rect rect, int index)
		{
			// Each child is a quarter of the parent: 0 starts at (center.x, yMin), 1 at the
			// parent's origin, 2 at (xMin, center.y) and 3 at the center. A parent (0, 0, 100,
			// 100) gives child 3 = (50, 50, 50, 50).
			var size = rect.size / 2f;
			var center = rect.center;
			switch (index)
			{
				case 0:
					return new Rect(new Vector2(center.x, rect.yMin), size);
				case 1:
					return new Rect(rect.position, size);
				case 2:
					return new Rect(new Vector2(rect.xMin, center.y), size);
				case 3:
					return new Rect(center, size);
				default:
					throw new InvalidOperationException("QuadNode children have no index = " + index);
			}
		}

		public bool AddEntity(GalaxyEntity entity, int depth, long timeStamp)
		{
			// False tells the calling parent to try its next child.
			if (!MapUtils.Contains(ref _rect, entity))
				return false;

			if (_entities == null)
				_entities = new List<GalaxyEntity>();
			_entities.Add(entity);
			Timestamp = timeStamp;

			if (depth <= 0)
				return true;

			// A node without children builds its whole subtree from its list, which already
			// includes the new entity.
			if (Children == null)
			{
				MakeChildren(depth);
			}
			else
			{
				for (int i = 0; i < Children.Length; i++)
				{
					var child = Children[i];
					if (child != null)
					{
						// The first child that accepts the entity ends the loop, so it is stored
						// in a single branch.
						if (child.AddEntity(entity, depth - 1, timeStamp))
							break;
					}
					else
					{
						// A missing child that covers the entity is built from this node's list
						// filtered to quadrant i, which already holds the entity. The current
						// depth is passed because FillChild subtracts one.
						if (!MapUtils.Contains(GetChildRect(_rect, i), entity))
							continue;
						MakeChildren(i, depth);
						break;
					}
				}
			}
			return true;
		}

		public bool UpdatePlanet(GalaxyEntity entity, PlanetInfoDynamic info, int depth, long timeStamp)
		{
			if (!MapUtils.Contains(ref _rect, entity))
				return false;

			if (_entities == null)
			{
				_entities = new List<GalaxyEntity>();
				_entities.Add(entity);
			}
			else
			{
				// An entry with the same Id is kept, and only its dynamic info is refreshed when
				// it is a GalaxyPlanet. The passed entity is stored only when no such entry
				// exists.
				var existing = _entities.FirstOrDefault(x => x.Id.Equals(entity.Id));
				if (existing != null)
				{
					var planet = existing as GalaxyPlanet;
					if (planet != null)
						planet.SetDynamicInfo(info);
				}
				else
				{
					_entities.Add(entity);
				}
			}
			Timestamp = timeStamp;

			if (depth <= 0)
				return true;

			if (Children == null)
			{
				MakeChildren(depth);
			}
			else
			{
				for (int i = 0; i < Children.Length; i++)
				{
					var child = Children[i];
					if (child != null)
					{
						if (child.UpdatePlanet(entity, info, depth - 1, timeStamp))
							break;
					}
					else
					{
						if (!MapUtils.Contains(GetChildRect(_rect, i), entity))
							continue;
						MakeChildren(i, depth);
						break;
					}
				}
			}
			return true;
		}

		public void RemoveAll()
		{
			// Nodes stay in place and only their lists are emptied. Timestamp drops to 0 only on
			// nodes that had a list, and at the root this empties the list given to the
			// constructor.
			if (_entities != null)
			{
				_entities.Clear();
				Timestamp = 0;
			}
			if (Children != null)
			{
				foreach (var child in Children)
				{
					if (child != null)
						child.RemoveAll();
				}
			}
		}

		public void RemoveEntity(GalaxyEntity entity)
		{
			// Visits every node in the subtree, not just those whose rectangle holds the entity.
			// Timestamps stay as they are.
			if (_entities != null)
				_entities.Remove(entity);
			if (Children != null)
			{
				foreach (var child in Children)
				{
					if (child != null)
						child.RemoveEntity(entity);
				}
			}
		}

		public void RemoveEntity(PlanetId id)
		{
			// Drops every entry whose Id equals id, at every node.
			if (_entities != null)
				_entities.RemoveAll(x => x.Id.Equals(id));
			if (Children != null)
			{
				foreach (var child in Children)
				{
					if (child != null)
						child.RemoveEntity(id);
				}
			}
		}

		public void GetGalaxyEntitiesInRect(
			ref List<GalaxyEntity> result,
			Rect rect,
			int lookUpDepth,
			EntityCategory ofCategories,
			List<Rect> exceptOverlappedNodes,
			bool onlyAttackable)
		{
			// Borrowed from the pool and pushed back once all nodes are read.
			var nodes = _pool.MapNodesListPool.Pop();
			GetOverlappedNodesOnLevel(ref nodes, rect, lookUpDepth);
			foreach (var node in nodes)
			{
				if (node._entities == null)
					continue;

				foreach (var entity in node._entities)
				{
					// Entities are checked again against the rect because a node may overlap it
					// only in part.
					if (!MapUtils.Contains(ref rect, entity))
						continue;

					var excepted = false;
					if (exceptOverlappedNodes != null)
					{
						foreach (var exceptRect in exceptOverlappedNodes)
						{
							if (MapUtils.Contains(exceptRect, entity))
							{
								excepted = true;
								break;
							}
						}
					}

					// An entity passes only if all its category bits are in ofCategories. With
					// DefaultPlanet|NPC|PvpPlanet, an NpcStation entity gives 0 and is skipped.
					// NPCs must also be in the user's radar range.
					if (excepted
						|| (ofCategories & entity.Category) != entity.Category
						|| entity.IsNpc && !GameClient.Instance.User.IsInRadarRange(entity.Id))
						continue;

					User user = GameClient.Instance.User;
					// With onlyAttackable set, the user's own entities and allies still pass;
					// other entities must report Ok from CanBeAttacked.
					if (onlyAttackable
						&& entity.UserId != user.Id
						&& !entity.IsAlly(user)
						&& entity.CanBeAttacked(user) != GalaxyEntity.Result.Ok)
						continue;

					result.Add(entity);
				}
			}
			_pool.MapNodesListPool.Push(nodes);
		}

		/// <summary>
		/// Works only from the passed solars, adding every planet id in them that lies in the rect.
		/// </summary>
		public void GetPlanetStaticInfos(ref List<PlanetId> result, List<SolarInfo> solarsInRect, SharedRect sharedRect, int lookUpDepth)
		{
			var rect = sharedRect.ToRect();
			foreach (var solar in solarsInRect)
			{
				foreach (var planetId in solar.Planets)
				{
					if (MapUtils.Contains(ref rect, planetId))
						result.Add(planetId);
				}
			}
		}

		/// <summary>
		/// Collects the nodes level steps below this one that overlap rect. A node without children
		/// is taken in their place, and null children are skipped. From the root, level 2 yields at
		/// most 16 nodes.
		/// </summary>
		private void GetOverlappedNodesOnLevel(ref List<MapQuadNode> result, Rect rect, int level)
		{
			if (!rect.Overlaps(Rect))
				return;

			if (level <= 0 || Children == null)
			{
				result.Add(this);
				return;
			}

			level--;
			foreach (var child in Children)
			{
				if (child == null)
					continue;
				child.GetOverlappedNodesOnLevel(ref result, rect, level);
			}
		}
	}
}
