/*
 * Keeps cached byte archives as files in one directory, together with a JSON manifest that records
 * the path, timestamp, tier and format for each id. Init creates the directory and loads the
 * manifest, using an empty manifest when the file is absent, empty or fails to deserialize. A
 * subclass must set CacheManifestFileName and CacheFileFormat before calling Init, because every
 * path is built by plain concatenation of directory, name and format. CacheArchive and
 * RemoveArchive change the manifest only in memory, and UpdateCacheManifest writes it back to disk
 * with a new UTC tick stamp.
 */
using System;
using Core;
using Core.Storage;
using UnityEngine;

namespace Client.ParamsLoader
{
    public abstract class BaseCacheAccessor
    {
        protected string CacheDataDir;
        protected string CacheManifestFileName;

        protected CacheManifest Manifest;

        protected string CacheFileFormat;

        protected BaseCacheAccessor()
        {
            CacheDataDir = Application.persistentDataPath;
        }

		protected void Init()
        {
            // The concrete type's name serves as the log tag.
            var args = GetType().Name;
	        AppFilesAccessor.CreateDirectoryIfNotExist( this.CacheDataDir );
            // A missing manifest file reads as an empty string, which leads to the fresh-manifest
            // branch below.
            var manifestContents = AppFilesAccessor.CheckFileExists(this.CacheDataDir + this.CacheManifestFileName) ? AppFilesAccessor.ReadString(this.CacheDataDir + this.CacheManifestFileName) : string.Empty;

            if (string.IsNullOrEmpty(manifestContents))
            {
                Manifest = new CacheManifest();
                return;
            }
            
            try
            {
                // The manifest is read with SettingsLoader but written with JsonUtility in
                // UpdateCacheManifest, so the two serializers must agree on its field names.
                Manifest = GameSettings.SettingsLoader.DeserializeJson<CacheManifest>(manifestContents);
            }
            catch (Exception ex)
            {
                uLogger.Log("Error deserializing the cache manifest file with error " + ex, uLogLevel.ERROR, args);
                Manifest = new CacheManifest();
            }
        }

        protected void ClearDirectoryIfManifestDiffers()
        {
            // The directory is expected to hold exactly one file more than the manifest has
            // entries, that extra file being the manifest itself. With 3 entries, 4 files keeps
            // everything, while 5 files wipes the directory, including the manifest file, and
            // empties the manifest. Only the counts are compared, not the file names.
            if( AppFilesAccessor.FilesCountInDirectory( CacheDataDir ) != 1 + Manifest.CacheFileInfos.Length )
            {
                AppFilesAccessor.RemoveFilesInDirectory( CacheDataDir );
                Manifest.RemoveAll();
            }
        }

        // The galaxy cache keeps no params version, so its entries carry timestamp 0.
        protected void CacheArchive(string id, byte[] archive, long timestamp = 0, string realm = null)
        {
            // The bytes are written before the manifest entry is replaced, and Remove followed by
            // Add keeps one entry per id. The manifest is not saved here.
            var path = CacheDataDir + id + CacheFileFormat;
            AppFilesAccessor.SaveBytes(path, archive);
            Manifest.Remove(id);
            Manifest.Add(new CacheManifest.CachedParamsFile(){ClassID = id, Timestamp = timestamp, Tier = realm, Path = path, Format = CacheFileFormat});
        }

        protected byte[] ReadArchive(string id)
        {
	        var path = CacheDataDir + id + CacheFileFormat;
            // Returns null when the file is absent, and the manifest is not consulted.
            return !AppFilesAccessor.CheckFileExists( path ) ? null : AppFilesAccessor.ReadBytes( path );
        }

        protected void RemoveArchive(string id)
        {
            Manifest.Remove(id);
            var path = CacheDataDir + id + CacheFileFormat;
            AppFilesAccessor.RemoveFile(path);
        }

        public void UpdateCacheManifest()
        {
            try
            {
                // UpdateTime is stored in DateTime ticks, which are 100-nanosecond units.
                Manifest.UpdateTime = DateTime.UtcNow.Ticks;
				var json = UnityEngine.JsonUtility.ToJson(Manifest);
				uLogger.Log( "Cache manifest contents " + json);
                AppFilesAccessor.SaveString(CacheDataDir + CacheManifestFileName, json);
            }
            catch (Exception e)
            {
                // A failure to save is logged as a warning and not rethrown.
                uLogger.Log( "Error saving the cache manifest file with error " + e, uLogLevel.WARNING, GetType().Name);
            }
        }

        public virtual void ClearCache()
        {
            // Both the in-memory manifest and every file in the directory are cleared, including
            // the manifest file, which is not rewritten until UpdateCacheManifest runs.
            Manifest = new CacheManifest();
            AppFilesAccessor.RemoveFilesInDirectory(CacheDataDir);
        }
    }
}
