/*
 * Client-side map that loads solar data from chunks on demand and owns the user's quadtree. The
 * constructor sets the static Instance to itself and prepares the solar container. MakeQuadTrees
 * needs the client galaxy to exist, because the tree reads its entities and subscribes to its add,
 * update and remove events. Solar lookups fall back to reading a chunk through the chunk provider
 * when that chunk is not yet loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.UserGalaxy.QuadTree;
using Game.GlobalMode.Behaviour.Controllers.Providers.Entities;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using UnityEngine;
using UnityEngine.Profiling;

namespace Client.UserMap
{
	public class UserMap : Map
	{
		/// <summary>
		/// Scratch set of chunk coordinates already scanned in the current GetSolarsInRect call; it
		/// is cleared before each return.
		/// </summary>
		private readonly HashSet<PlanetId> _loadedIds = new HashSet<PlanetId>();

		public UserMap(StaticMapSettings staticMapSettings, SharedVec2 galaxyCenter, float galaxyRadius, ParamsLoader.IMapChunkProvider chunkProvider)
		{
			Instance = this;
			Settings = staticMapSettings;
			BaseInit();
			Solars = new MapSolars
			{
				GalaxyCenter = galaxyCenter,
				GalaxyRadius = galaxyRadius
			};
			this.MapChunkProvider = chunkProvider;
		}

		public UserMapQuadTree QuadTree { get; private set; }
		public ParamsLoader.IMapChunkProvider MapChunkProvider { get; private set; }

		public void MakeQuadTrees()
		{
			QuadTree = new UserMapQuadTree(Core.MainApplication.Instance.Pool, Settings.QuadTreeDepth);
			GameClient.Instance.UserGalaxy.OnPlanetAdded += QuadTree.AddEntity;
			GameClient.Instance.UserGalaxy.OnPlanetUpdated += QuadTree.UpdatePlanet;			
			GameClient.Instance.UserGalaxy.OnNpcAdded += QuadTree.AddEntity;
			GameClient.Instance.UserGalaxy.OnNpcRemoved += QuadTree.RemoveEntity;
		}

		/// <summary>
		/// Only on a miss is the chunk holding the planet read and added, and then the lookup is
		/// tried again.
		/// </summary>
		public override SolarInfo GetSolarInfo(PlanetId id)
		{
			var solarInfo = base.GetSolarInfo(id);
			if (solarInfo != null)
				return solarInfo;
			var chunkPos = GameClient.Instance.Map.GetChunkCoordByPlanetId(id);
			if (!SolarsLoadProvider.IsChunkLoaded(chunkPos))
			{
				var chunk = GameClient.Instance.Map.MapChunkProvider.ReadChunk(chunkPos);
				SolarsLoadProvider.AddChunk(chunk, chunkPos);
			}

			return base.GetSolarInfo(id);
		}
			
		/// <summary>
		/// Skips the first lookup and makes sure the chunk is loaded before looking up.
		/// </summary>
		public SolarInfo GetSolarInfoHard(PlanetId id)
		{
			var chunkPos = GameClient.Instance.Map.GetChunkCoordByPlanetId(id);
			if (!SolarsLoadProvider.IsChunkLoaded(chunkPos))
			{
				var chunk = GameClient.Instance.Map.MapChunkProvider.ReadChunk(chunkPos);
				SolarsLoadProvider.AddChunk(chunk, chunkPos);
			}

			return base.GetSolarInfo(id);
		}

		public void GetSolarsInRect(ref List<SolarInfo> result, Rect rect)
		{
			// The steps are half the width and height, so the rect is sampled at four points: its
			// minimum corner and the midpoints. For x from 0 to 100 this gives 0 and 50, and only
			// chunks under those points are scanned.
			for (float i = rect.xMin; i < rect.xMax; i += Math.Abs(rect.xMax - rect.xMin)/2f)
			{
				for (float j = rect.yMin; j < rect.yMax; j += Math.Abs(rect.yMax - rect.yMin)/2f)
				{					
					var chunkPos = GameClient.Instance.Map.GetChunkCoordByPlanetId(new PlanetId() { X = (short)i, Y = (short)j });

					// Two sample points in one chunk scan that chunk once.
					if(!_loadedIds.Add(chunkPos))
						continue;
					
					if (GameClient.Instance.Map.Chunks.GetLength(0) <= chunkPos.X || GameClient.Instance.Map.Chunks.GetLength(1) <= chunkPos.Y)
						continue;

					var loadedChunk = GameClient.Instance.Map.Chunks[chunkPos.X, chunkPos.Y];
					// An unloaded chunk ends the call; solars already added from earlier chunks
					// stay in result.
					if (loadedChunk == null)
					{
						_loadedIds.Clear();
						return;
					}

					result.AddRange(loadedChunk.Solars.Where(s => rect.Contains(new Vector2(s.Position.X, s.Position.Y))));

				}
			}
			_loadedIds.Clear();
		}
	}
}
