/*
 * Wraps a MapQuadNode tree that covers the whole map and is built from the client galaxy's
 * entities. Queries turn the view's area into a look-up depth, then ask the root for entities
 * under a fixed category mask. Add, update and remove calls go straight to the root with the
 * current tick. It also encodes the nodes a view touches as byte paths of child indices and
 * returns each path's node Timestamp.
 */
using System.Collections.Generic;
using System.Linq;
using Game.GlobalMode.Behaviour.Controllers.Priorities;
using Game.GlobalMode.Helpers;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;

namespace Client.UserGalaxy.QuadTree
{
	public class UserMapQuadTree
	{
		private const EntityCategory CommonCategories = 
			EntityCategory.DefaultPlanet | 
			EntityCategory.NPC |
			EntityCategory.PvpPlanet;
		private const EntityCategory NPCLimitedCategories =
			EntityCategory.NPC | EntityCategory.NpcStation;

		public readonly int EntitiesToGetFromEachQuad;
		public readonly int EntitiesToShow;

		private readonly MapQuadNode _root;
		private readonly int _depth;
		private readonly List<float> _quadAreas = new List<float>();
		
		public readonly PriorityComparerByPower PowerComparer = new PriorityComparerByPower();

		public UserMapQuadTree(Game.GlobalMode.CommonObjectsPool pool, int depth)
		{
			_depth = depth;

			EntitiesToGetFromEachQuad = ClientGameParams.Instance.MapEntitiesToGet;
			EntitiesToShow = ClientGameParams.Instance.MapEntitiesToShow;

			// The root rectangle spans from the planet id of array cell (0, 0) to that of the last
			// cell.
			var minPlanetId = GalaxyUtils.ArrayCoordToPlanetId(0, 0);
			var maxPlanetId = GalaxyUtils.ArrayCoordToPlanetId((ushort)(Map.Settings.XMapDimension-1), (ushort)(Map.Settings.YMapDimension-1));
			var mapWidth = Mathf.Abs(minPlanetId.X - maxPlanetId.X);
			var mapHeight= Mathf.Abs(minPlanetId.Y - maxPlanetId.Y);

			var rootRect = new Rect(minPlanetId.X, minPlanetId.Y, mapWidth, mapHeight);
			var entities = GameClient.Instance.UserGalaxy.GetEntities();
			_root = new MapQuadNode(pool, entities, rootRect, depth, PowerComparer);
			CalculateAreas(mapWidth*mapHeight, depth);
		}

		public Rect RootRect { get { return _root.Rect; } }

		/// <summary>
		/// Entry k holds the area of one node at level k, which is mapArea / 4^k for k = 0..depth.
		/// Depth 3 with area 1600 gives 1600, 400, 100, 25.
		/// </summary>
		private void CalculateAreas(float mapArea, int depth)
		{
			for (int i = depth; i >= 0; i--)
			{
				var index = depth - i;
				var divisor = Mathf.Pow(4, index);
				_quadAreas.Add(mapArea / divisor);
			}
		}

		public int GetLookUpDepth(SA.Common.Misc.SharedRect rect)
		{
			var area = rect.Area;

			// Picks the level whose node area is at most the view area while the level above is
			// larger. With the areas 1600, 400, 100, 25, a view of 300 gives 2.
			for (int i = 1; i < _quadAreas.Count; ++i)
			{
				if (area < _quadAreas[i - 1] && area >= _quadAreas[i])
					return  i;
			}
			// A view smaller than the smallest node maps to the deepest level; a view at least as
			// large as the map maps to 1.
			if (area < _quadAreas[_quadAreas.Count - 1])
				return _quadAreas.Count - 1;
			
			if (area >= _quadAreas[0])
				return 1;
			throw new System.Exception("QuadTree error: invalid view rect area");
		}

		public void AddEntity(GalaxyEntity entity)
		{
			_root.AddEntity(entity, _depth, SA.Common.SharedProviders.SharedTime.Instance.Now.Ticks);
		}
		public void UpdatePlanet(GalaxyEntity entity, PlanetInfoDynamic info)
		{
			_root.UpdatePlanet(entity, info, _depth, SA.Common.SharedProviders.SharedTime.Instance.Now.Ticks);
		}
		public void RemoveEntity(GalaxyEntity entity)
		{
			_root.RemoveEntity(entity);
		}
		public void RemoveEntity(PlanetId id)
		{
			_root.RemoveEntity(id);
		}


		public void Reset()
		{
			_root.RemoveAll();
		}

		public void GetEntities(
			ref List<GalaxyEntity> result,
			SA.Common.Misc.SharedRect rect,
			List<Rect> exceptRects,
			bool onlyAttackable
			)
		{
			// Left and Top become the Unity rect's x and y.
			var unityRect = new Rect(rect.Left, rect.Top, rect.Width, rect.Height);
			_root.GetGalaxyEntitiesInRect(
				ref result, 
				unityRect
				, GetLookUpDepth(rect)
				, CommonCategories
				, exceptRects
				, onlyAttackable
				);
		}


		public void GetNpcs(
			ref List<GalaxyEntity> result,
			SA.Common.Misc.SharedRect rect,
			bool onlyAttackable
			)
		{
			var unityRect = new Rect(rect.Left, rect.Top, rect.Width, rect.Height);
			_root.GetGalaxyEntitiesInRect(
				ref result,
				unityRect
				, GetLookUpDepth(rect)
				, NPCLimitedCategories
				,null
				, onlyAttackable
				);
		}
			
		public void GetPlanetStaticInfos(
			ref List<PlanetId> result,
			List<SolarInfo> solars,
			SA.Common.Misc.SharedRect rect)
		{
			_root.GetPlanetStaticInfos(ref result, solars, rect, GetLookUpDepth(rect));
		}

		public byte[][] GetOverlappedQuadNodeAddresses(Rect rect)
		{				
			// Uses one level less than the look-up depth, because every address is then extended
			// by one child index.
			return GetNodeAddresses(rect, GetLookUpDepth(rect.ToSharedRect())-1, _root.Rect).ToArray();
		}
		
		private static IEnumerable<Vector2> GetRectCorners(Rect rect)
		{
			var corner = new Vector2();
			corner.Set(rect.xMin, rect.yMin);
			yield return corner;
			corner.Set(rect.xMax, rect.yMin);
			yield return corner;
			corner.Set(rect.xMin, rect.yMax);
			yield return corner;
			corner.Set(rect.xMax, rect.yMax);
			yield return corner;
		}

		/// <summary>
		/// Maps the corner code (1 for the right half, 2 for the upper half) to MapQuadNode
		/// numbering: left-low 1, right-low 0, left-high 2, right-high 3.
		/// </summary>
		private static readonly byte[] QuadIndices = {1,0,2,3};
		private static IEnumerable<byte[]> GetNodeAddresses(Rect viewRect, int lookUpDepth, Rect rootRect)
		{
			var result = new List<byte[]>();
			foreach (var corner in GetRectCorners(viewRect))
			{
				var nodePath = new byte[lookUpDepth];
				var minX = rootRect.xMin;
				var minY = rootRect.yMin;
				var maxX = rootRect.xMax;
				var maxY = rootRect.yMax;

				// Bisects the root rect the way the nodes do; a coordinate equal to the midpoint
				// goes to the right or upper half.
				for (int deep = 0; deep < lookUpDepth; deep++)
				{
					var midX = (maxX + minX) / 2.0f;
					var midY = (maxY + minY) / 2.0f;
					var index = 0;

					if (corner.x < midX)
						maxX = midX;
					else
					{
						minX = midX;
						index += 1;
					}

					if (corner.y < midY )
						maxY = midY;
					else
					{
						minY = midY;
						index += 2;
					}

					nodePath[deep] = QuadIndices[index];
				}
				// A corner in a node that is already listed adds nothing. For lookUpDepth 1 and a
				// view inside quadrant 1, the first corner adds [1,0], [1,1], [1,2], [1,3] and the
				// other three corners are skipped.
				if(result.Any(s => s.Take(lookUpDepth).SequenceEqual(nodePath)))
					continue;
				for (byte i = 0; i < 4; ++i)
				{
					var childPath = new byte[nodePath.Length+1];
					nodePath.CopyTo(childPath, 0);
					childPath[nodePath.Length] = i;
					result.Add(childPath);
				}
			}

			return result;
		}

		/// <summary>
		/// One timestamp per address, in the same order.
		/// </summary>
		public long[] GetNodesTimestamps(byte[][] addresses)
		{				
			var result = new long[addresses.Length];
			for (int i = 0; i < addresses.Length; ++i)
			{
				result[i] = GetNodesTimestamps(addresses[i]);
			}
				
			return result;
		}
		public long GetNodesTimestamps(byte[] address)
		{
			var leftToGo = 0;
			var node = _root;
			for (; leftToGo < address.Length && node != null; leftToGo++)
			{
				if(node.Children == null)
					break;
				// Each step is clamped to a valid child index.
				var index = Mathf.Clamp(address[leftToGo], 0, node.Children.Length-1);
				node = node.Children[index];
			}

			// A path that runs out of children or meets a null child gives 0, the same value
			// RemoveAll sets. For example, [1,3] returns root.Children[1].Children[3].Timestamp.
			if(leftToGo < address.Length || node == null)
				return 0;
			return node.Timestamp;
		}
	}
}
