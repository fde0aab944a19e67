/*
 * Caches the galaxy view for one identity in compressed archives: the last update time, planet ids
 * with their dynamic info, and NPC info. Each Cache method wraps its data in a small serializable
 * holder, compresses it with CompressCLZF2 and stores it under a fixed name through CacheArchive.
 * Each Read method reverses this through ReadArchive and DecompressCLZF2. When nothing is stored,
 * or decoding yields null, the readers return DateTime.MinValue or leave their outputs null.
 */
namespace Client.ParamsLoader
{
	using System;
	using SA.Common.IO;
	using SA.Shared.Client;
	using SA.Shared.Logic.Modules.World.GalaxyLogic;
	using SA.Shared.Logic.Transferable.GalaxyLogic;
// some of these names conflict with unity enities
#pragma warning disable 0436

	public class UserGalaxyCacheAccessor : BaseCacheAccessor, IGalaxyCacheAccessor
	{
		private const string LastUpdateTimeFileName = "updatetime";
		private const string PlanetsFileName = "galaxyplanets";
		private const string NpcsFileName = "galaxynpcs";

		/// <summary>
		/// The holder classes give each archive a single serializable root, so the planet ids and
		/// infos are stored and restored together.
		/// </summary>
		[Serializable]
		private class CachedDateTime
		{
			public DateTime DateTime;
		}

		[Serializable]
		private class CachedPlanetInfos
		{
			public PlanetId[] Ids;
			public PlanetInfoDynamic[] Infos;
		}

		[Serializable]
		private class CachedNpcInfos
		{
			public NpcInfo[] Infos;
		}

		public UserGalaxyCacheAccessor(string identityPostfix)
		{
			// Uses the same folder scheme as the params cache, but with a "GalaxyCache_" prefix,
			// an XML manifest name and a ".galaxydat" file format.
			CacheDataDir = CacheDataDir + "/GalaxyCache_" + identityPostfix + "/";
			CacheManifestFileName = "GalaxyCacheInfo.xml";
			CacheFileFormat = ".galaxydat";
			Init();
			// Called after Init, once this accessor's folder, manifest name and file format are
			// all set.
			ClearDirectoryIfManifestDiffers();
		}

		public void CacheLastUpdateTime(DateTime updateTime)
		{
			var cachedTime = new CachedDateTime
			{
				DateTime = updateTime
			};
			var compressedContents = (cachedTime).CompressCLZF2();
			CacheArchive(LastUpdateTimeFileName, compressedContents);
		}

		public DateTime ReadLastUpdateTime()
		{
			var compressedContents = ReadArchive(LastUpdateTimeFileName);
			if (compressedContents != null)
			{
				var cachedTime = compressedContents.DecompressCLZF2<CachedDateTime>();
				// DateTime.MinValue means no usable time was cached. It is returned here and also
				// when the archive is missing.
				return cachedTime != null ? cachedTime.DateTime : DateTime.MinValue;
			}

			return DateTime.MinValue;
		}

		public void CachePlanets(PlanetId[] ids, PlanetInfoDynamic[] infos)
		{
			var cachedPlanetInfos = new CachedPlanetInfos
			{
				Ids = ids,
				Infos = infos
			};
			var compressedContents = cachedPlanetInfos.CompressCLZF2();
			CacheArchive(PlanetsFileName, compressedContents);
		}

		public void ReadPlanets(out PlanetId[] outIds, out PlanetInfoDynamic[] outInfos)
		{
			// Both outputs start as null, so a missing or undecodable archive leaves both null.
			// When an archive is found, Ids and Infos come from the same holder and keep their
			// pairing.
			outIds = null;
			outInfos = null;
			var compressedContents = ReadArchive(PlanetsFileName);
			if (compressedContents != null)
			{
				var cachedPlanetInfos = compressedContents.DecompressCLZF2<CachedPlanetInfos>();
				if (cachedPlanetInfos != null)
				{
					outIds = cachedPlanetInfos.Ids;
					outInfos = cachedPlanetInfos.Infos;
				}
			}
		}

		public void CacheNPCs(NpcInfo[] infos)
		{
			var cached = new CachedNpcInfos
			{
				Infos = infos
			};
			var compressedContents = cached.CompressCLZF2();
			CacheArchive(NpcsFileName, compressedContents);
		}

		public void ReadNPCs(out NpcInfo[] outInfos)
		{
			outInfos = null;
			var compressedContents = ReadArchive(NpcsFileName);
			if (compressedContents != null)
			{
				var cached = compressedContents.DecompressCLZF2<CachedNpcInfos>();
				// Returns null when the archive decodes to nothing.
				outInfos = cached != null ? cached.Infos : null;
			}
		}
	}
}
