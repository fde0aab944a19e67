/*
 * Stores downloaded params files on disk in a folder for one identity, and keeps a manifest keyed
 * by class id so later requests can reuse them. SaveToCache writes a file and records it.
 * DeleteInvalidCache drops one entry. TryGetDifferentVersion returns cached contents only when
 * their timestamp differs from the requested one. Every change to the manifest is followed by
 * UpdateCacheManifest, so the stored manifest stays in step with the files on disk.
 */
namespace Client.ParamsLoader
{
	using SA.ParamsManager;
	using SA.Shared.Logic.Transferable.Params;

	public class ParamsCacheAccessor : BaseCacheAccessor
	{
		public ParamsCacheAccessor(string identityPostfix)
		{
			// The postfix is appended to the inherited folder, so postfix "a1" gives
			// "<base>/ParamsCache_a1/". The folder and the manifest name are both assigned before
			// Init runs.
			CacheDataDir = CacheDataDir + "/ParamsCache_" + identityPostfix + "/";
			CacheManifestFileName = "ParamsCacheInfo.json";
			Init();
		}

		public ParamsFile SaveToCache(DownloadableParamsTransferInfo fileInfo, string contents)
		{
			// The file name joins class id, tier and timestamp. For example, class "Ships", tier 2
			// and timestamp 1700 give "<dir>Ships.2.1700.dat".
			var fileName = $"{CacheDataDir}{fileInfo.ClassId}.{fileInfo.Tier}.{fileInfo.Timestamp}.dat";
			var cachedFile = new CacheManifest.CachedParamsFile
			{
				ClassID = fileInfo.ClassId,
				Timestamp = fileInfo.Timestamp,
				Tier = fileInfo.Tier,
				Path = fileName,
			};

			uLogger.Log("Save file to cache : " + fileName, uLogLevel.INFO, "CacheAccessor");
			// The file is written before its manifest entry is added, so a recorded entry always
			// points to data that has already been saved.
			Core.Storage.AppFilesAccessor.SaveString(cachedFile.Path, contents);
			Manifest.Add(cachedFile);
			UpdateCacheManifest();
			return cachedFile;
		}

		public void DeleteInvalidCache(string classId)
		{
			if (Manifest.TryGetValue(classId, out var entry))
			{
				Core.Storage.AppFilesAccessor.RemoveFile(entry.Path);
				Manifest.Remove(classId);
				UpdateCacheManifest();

				uLogger.Log($"Invalid or outdated cache file for {classId} with version {entry.Timestamp} deleted.", uLogLevel.INFO, "CacheAccessor");
			}
			else
			{
				uLogger.Log($"No file found to delete for {classId}", uLogLevel.INFO, "CacheAccessor");
			}
		}

		/// <summary>
		/// Returns the cached file if its version differs from the requested one, otherwise null
		/// </summary>
		public CacheManifest.CachedParamsFile TryGetDifferentVersion(string classId, long timestamp, out string contents)
		{
			contents = null;
			if (Manifest.TryGetValue(classId, out var entry))
			{
				uLogger.Log($"File {classId} has been found in cache.", uLogLevel.DEBUG, "CacheAccessor");
				// The entry is also removed from disk and from the manifest when the timestamps
				// are equal or when the file reads back empty. After either case, a later call for
				// the same class finds nothing.
				if (timestamp != entry.Timestamp)
				{
					contents = Core.Storage.AppFilesAccessor.ReadString(entry.Path);
					if (string.IsNullOrEmpty(contents))
					{
						uLogger.Log($"Error reading file from cache.", uLogLevel.WARNING, "CacheAccessor");
						Core.Storage.AppFilesAccessor.RemoveFile(entry.Path);
						Manifest.Remove(classId);
						UpdateCacheManifest();
						return null;
					}

					uLogger.Log("File gathered successfully from the cache. It's version " + entry.Timestamp +
					            " is different from current: " + timestamp, uLogLevel.INFO, "CacheAccessor");
					return entry;
				}
				else
				{
					uLogger.Log("It has the same version. In cache [" + entry.Timestamp +
					            "] and the requested is [" + timestamp + "]", uLogLevel.INFO, "CacheAccessor");
					Core.Storage.AppFilesAccessor.RemoveFile(entry.Path);
					Manifest.Remove(classId);
					UpdateCacheManifest();
				}
			}
			else
			{
				uLogger.Log($"File {classId} has not been found in cache.", uLogLevel.INFO, "CacheAccessor");
			}

			return null;
		}
	}
}
