/*
 * Holds the static galaxy map as a grid of chunks plus a solar index, shared through a static
 * Instance and static Settings. A subclass assigns Settings and calls BaseInit to size and
 * validate the grid, then fills the chunks with solars and static planet info. Lookups convert a
 * planet id to an array coordinate with GalaxyUtils and divide it by the chunk size to find the
 * chunk. MapSolars indexes solars by their own id, by each planet id and by insertion order. Reset
 * clears the shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Modules.World.MapLogic
{
	public abstract class Map
	{
		//поиск на карте СТАТИКИ

		protected static Map Instance;
		protected ushort XMapDimension;
		protected ushort YMapDimension;
		private ushort _xChunkDimension;
	    private ushort _yChunkDimension;

		public MapChunk[,] Chunks;
		public MapSolars Solars;
		public static StaticMapSettings Settings { get; protected set; }

		/// <summary>
		/// Returns null when no instance is set or when the instance is not of type T.
		/// </summary>
		public static T GetInstance<T>() where T : Map
		{
			return Instance as T;
		}

		public SharedVec2 GalaxyCenter { get { return Solars.GalaxyCenter; } }
		public float GalaxyRadius { get { return Solars.GalaxyRadius; } }

		/// <summary>
		/// Settings must already be assigned. The dimensions are copied before the divisibility
		/// check, and the grid is allocated only after the check passes; e.g. a 400 by 300 map with
		/// 50 by 50 chunks yields an 8 by 6 grid.
		/// </summary>
		protected void BaseInit()
		{
			XMapDimension = Settings.XMapDimension;
			_xChunkDimension = Settings.XChunkDimension;
			YMapDimension = Settings.YMapDimension;
			_yChunkDimension = Settings.YChunkDimension;

			ChunkMultiplicityCheck();

			int xChunkCount = (XMapDimension/_xChunkDimension);
			int yChunkCount = (YMapDimension/_yChunkDimension);
			Chunks = new MapChunk[xChunkCount,yChunkCount];
			Solars = new MapSolars();
		}

		/// <summary>
		/// Requires BaseInit to have allocated Chunks, and replaces every cell, including any
		/// already filled.
		/// </summary>
		protected void CreateEmptyChunks()
		{
			for (ushort ii = 0; ii < Chunks.GetLength(0); ii++)
			{
				for (ushort jj = 0; jj < Chunks.GetLength(1); jj++)
				{
					Chunks[ii, jj] = new MapChunk();
				}
			}
		}

		/// <summary>
		/// serverId must already be an array coordinate because it only selects the chunk, while
		/// planetId is the key looked up inside that chunk.
		/// </summary>
		public bool PlanetExists(PlanetId serverId, PlanetId planetId)
		{
			return GetStaticPlanetInfoFromChunk(serverId, planetId) != null;
		}

		/// <summary>
		/// Takes chunk indices, not planet coordinates; indices outside the grid throw
		/// IndexOutOfRangeException.
		/// </summary>
		public MapChunk GetChunk(short x, short y)
		{
			return Chunks[x, y];
		}

		public PlanetInfoStatic GetStaticPlanetInfoFromChunk(PlanetId serverId, PlanetId planetId)
		{
			var chunkCoord = ServerCoordToChunkCoord(serverId);

			var chunk = GetChunk(chunkCoord.X, chunkCoord.Y);
			// A cell that was never created is null, so this throws NullReferenceException unless
			// CreateEmptyChunks or AddSolarInfo has filled that cell.
			return chunk.GetStaticPlanetInfo(planetId);
		}

		public PlanetId GetChunkCoordByPlanetId(PlanetId id)
		{
			var arrayCoord = GalaxyUtils.PlanetIdToArrayCoord(id.X, id.Y);

			return ServerCoordToChunkCoord(arrayCoord);
		}

		public void AddSolarInfo(SolarInfo solarInfo)
		{
			var chunkCoord = GetChunkCoordByPlanetId(solarInfo.SolarId);

			AddSolarInfo(solarInfo, chunkCoord);
		}

		/// <summary>
		/// Creates the target chunk on demand. MapSolars records the solar on every call, while the
		/// chunk skips a solar whose SolarId it already holds.
		/// </summary>
		public void AddSolarInfo(SolarInfo solarInfo, PlanetId chunkId)
		{
			if (Chunks[chunkId.X, chunkId.Y] == null)
			{
				Chunks[chunkId.X, chunkId.Y] = new MapChunk();
			}

			Solars.AddSolarInfo(solarInfo);
			Chunks[chunkId.X, chunkId.Y].AddSolar(solarInfo);
		}

		protected void SetGalaxyCenterAndRadius(SharedVec2 center, float radius)
		{
			Solars.SetGalaxyCenter(center, radius);
		}

		public SolarInfo GetSolarInfo(int solarSerial)
		{
			return Solars.GetSolarInfo(solarSerial);
		}

		public virtual SolarInfo GetSolarInfo(PlanetId id)
		{
			return Solars.GetSolarInfo(id);
		}

		/// <summary>
		/// Unlike AddSolarInfo, this does not create a missing chunk, so the chunk must already
		/// exist.
		/// </summary>
		protected void SetStaticPlanetInfo(PlanetInfoStatic staticInfo)
		{
			var arrayCoord = GalaxyUtils.PlanetIdToArrayCoord(staticInfo.PlanetId.X, staticInfo.PlanetId.Y);
			var chunkCoord = ServerCoordToChunkCoord(arrayCoord);

			Chunks[chunkCoord.X, chunkCoord.Y].SetStaticPlanetInfo(staticInfo);
		}

		/// <summary>
		/// Clamps each array coordinate into the range 0 to twice the basis before integer
		/// division. For example, with XBasis 200 and XChunkDimension 50, X = 130 gives chunk 2 and
		/// X = -10 gives chunk 0.
		/// </summary>
		private PlanetId ServerCoordToChunkCoord(PlanetId serverCoord)
		{
			PlanetId chunkCoord = new PlanetId
			{
				X = (short)(Math.Max(Math.Min(serverCoord.X, Settings.XBasis * 2), 0) / _xChunkDimension),
				Y = (short)(Math.Max(Math.Min(serverCoord.Y, Settings.YBasis * 2), 0) / _yChunkDimension)
			};

			return chunkCoord;
		}

		private void ChunkMultiplicityCheck()
		{
			bool xcc = XMapDimension%_xChunkDimension == 0;
			bool ycc = YMapDimension%_yChunkDimension == 0;

			if (!xcc || !ycc)
			{
				throw new Exception(string.Format(
					"Map dimension is not multiple to chunk dimention XMap = {0} YMap = {1} XChunk = {2} YChunk = {3}",
					XMapDimension, YMapDimension, _xChunkDimension, _yChunkDimension));
			}
		}

		public static void Reset()
		{
			Instance = null;
		    Settings = null;
		}
	}

	/// <summary>
	/// Stores static planet info for one chunk, keyed by PlanetId; the solar list stays null until
	/// the first AddSolar.
	/// </summary>
	[Serializable]
	public class MapChunk
	{
		private readonly Dictionary<PlanetId, PlanetInfoStatic> _planets = new Dictionary<PlanetId, PlanetInfoStatic>();
		public List<SolarInfo> Solars = null;

		public void AddSolar(SolarInfo solar)
		{
			if (Solars == null)
			{
				Solars = new List<SolarInfo>();
			}

			// Linear scan that drops a solar whose SolarId is already listed.
			if (Solars.All(s => s.SolarId != solar.SolarId))
			{
				Solars.Add(solar);
			}
		}

		public PlanetInfoStatic GetStaticPlanetInfo(PlanetId id)
		{
			PlanetInfoStatic info;
			_planets.TryGetValue(id, out info);

			return info;
		}

		/// <summary>
		/// A second info with the same PlanetId replaces the first.
		/// </summary>
		public void SetStaticPlanetInfo(PlanetInfoStatic staticInfo)
		{
			_planets[staticInfo.PlanetId] = staticInfo;
		}

		public override int GetHashCode()
		{
			// With a single planet of hash h, the result is 13 * 7 + h = 91 + h.
			var result = 13;
			foreach (var planetInfo in _planets.Values)
			{
				result *= 7; // Avoid swapping hash codes if elements are swapped
				result += planetInfo.GetHashCode();
			}
			return result;
		}

		public override bool Equals(object obj)
		{
			return obj != null && obj is MapChunk && Equals((MapChunk)obj);
		}

		private bool Equals(MapChunk other)
		{
			// Compares the key/value pairs one by one, in each dictionary's enumeration order.
			return _planets.SequenceEqual(other._planets);
		}
	}

	public static class MapParseUtils
	{
		/// <summary>
		/// Expects the form "x;y" parsed with the invariant culture, e.g. "12;-7" gives X 12 and Y
		/// -7. A missing ";" throws IndexOutOfRangeException, parts after the second are ignored,
		/// and values outside the short range throw OverflowException.
		/// </summary>
		public static PlanetId GetPlanetIdFromString(string positionStr)
		{
			if (positionStr == null)
				throw new ArgumentNullException(nameof(positionStr));

			var positionStrSplit = positionStr.Split(';');
			var position = new PlanetId
			{
				X = short.Parse(positionStrSplit[0], System.Globalization.CultureInfo.InvariantCulture),
				Y = short.Parse(positionStrSplit[1], System.Globalization.CultureInfo.InvariantCulture)
			};

			return position;
		}

		public static SharedVec2 GetPositionFromString(string positionStr)
		{
			if (positionStr == null)
				throw new ArgumentNullException(nameof(positionStr));

			var positionStrSplit = positionStr.Split(';');
			var position = new SharedVec2(
				float.Parse(positionStrSplit[0], System.Globalization.CultureInfo.InvariantCulture),
				float.Parse(positionStrSplit[1], System.Globalization.CultureInfo.InvariantCulture));

			return position;
		}
	}

	public class MapSolars
	{
		/// <summary>
		/// Maps a solar's own id and each of its planet ids to that solar; when ids repeat across
		/// solars, the last one added wins.
		/// </summary>
		private readonly Dictionary<PlanetId, SolarInfo> _solarInfos = new Dictionary<PlanetId, SolarInfo>();
		/// <summary>
		/// Insertion order here defines the serial numbers used by GetSolarInfo(int), and
		/// ToSerializable preserves that order.
		/// </summary>
		private readonly List<SolarInfo> _solarInfosList = new List<SolarInfo>();

		public MapSolars()
		{
		}

		public MapSolars(MapSolarsSerializable serializable)
		{
			GalaxyCenter = serializable.GalaxyCenter;
			GalaxyRadius = serializable.GalaxyRadius;
			foreach (var solarInfo in serializable.SolarInfos)
			{
				AddSolarInfo(solarInfo);
			}
		}

		public List<SolarInfo> SolarInfosList { get { return _solarInfosList; } }
		public SharedVec2 GalaxyCenter { get; set; }
		public float GalaxyRadius { get; set; }

		public void AddSolarInfo(SolarInfo solarInfo)
		{
			SetSolarInfo(solarInfo.SolarId, solarInfo);
			_solarInfosList.Add(solarInfo);
			foreach (var id in solarInfo.Planets)
			{
				SetSolarInfo(id, solarInfo);
			}
		}

		private void SetSolarInfo(PlanetId id, SolarInfo solarInfo)
		{
			_solarInfos[id] = solarInfo;
		}

		public MapSolarsSerializable ToSerializable()
		{
			var serializable = new MapSolarsSerializable
			{
				GalaxyCenter = GalaxyCenter,
				GalaxyRadius = GalaxyRadius,
				SolarInfos = SolarInfosList.ToArray()
			};

			return serializable;
		}

		public SolarInfo GetSolarInfo(int solarSerial)
		{
			// Serials outside the range 0 to Count - 1 return null instead of throwing.
			if (solarSerial < 0 || solarSerial > _solarInfosList.Count - 1)
			{
				return null;
			}

			return _solarInfosList[solarSerial];
		}

		public SolarInfo GetSolarInfo(PlanetId id)
		{
			SolarInfo solarInfo;
			_solarInfos.TryGetValue(id, out solarInfo);

			return solarInfo;
		}

		public override int GetHashCode()
		{
			return _solarInfosList.Aggregate(13, (current, solarInfo) => (current * 7) + solarInfo.GetHashCode());
		}

		public void SetGalaxyCenter(SharedVec2 center, float radius)
		{
			GalaxyCenter = center;
			GalaxyRadius = radius;
		}
	}
}
