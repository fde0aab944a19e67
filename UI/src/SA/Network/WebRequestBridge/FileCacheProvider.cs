/*
 * Implements ICacheProvider over the file system. Each name maps to a data file and a version file
 * in one folder. Every method takes the same per-instance lock, so reads and writes through one
 * provider do not interleave. Failures become "not cached" results (null or -1) or logged
 * warnings, so callers never get an exception from the cache. GetBytes relies on the version file
 * to decide whether the data file is current.
 */
using System;
using System.IO;

namespace SA.Network.WebRequestBridge
{
    /// <summary>
    /// Keeps cached downloads as files in one folder: NAME.bin with the bytes and NAME.ver with
    /// the version. A file that cannot be read counts as not cached.
    /// </summary>
    public class FileCacheProvider : ICacheProvider
    {
        private readonly string _folder;
        /// <summary>
        /// The lock belongs to this instance only; two providers on the same folder do not share
        /// it.
        /// </summary>
        private readonly object _sync = new object();

        public FileCacheProvider(string folder)
        {
            _folder = folder;
        }

        public void ClearCache()
        {
            lock (_sync)
            {
                try
                {
                    if (Directory.Exists(_folder))
                    {
                        // Deletes the whole folder recursively; SetBytes recreates it on the next
                        // write.
                        Directory.Delete(_folder, true);
                    }
                }
                catch (Exception e)
                {
                    uLogger.Log("Can't clear the download cache: " + e.Message, uLogLevel.Warning);
                }
            }
        }

        public void ClearCache(string name)
        {
            lock (_sync)
            {
                // The data file is deleted first, and a failure on either delete is ignored, so
                // both deletes are always attempted.
                TryDelete(DataPath(name));
                TryDelete(VersionPath(name));
            }
        }

        public CacheData GetBytes(string name)
        {
            // Asks for whatever version is stored. With no version file, this passes -1, which the
            // version check then matches, so a data file without a version file is still returned
            // with version -1.
            return GetBytes(name, GetVersion(name));
        }

        public CacheData GetBytes(string name, int version)
        {
            lock (_sync)
            {
                try
                {
                    // GetVersion takes _sync again on the same thread. C# lock is re-entrant, so
                    // this does not deadlock.
                    if (GetVersion(name) != version || !File.Exists(DataPath(name)))
                    {
                        return null;
                    }

                    return new CacheData(File.ReadAllBytes(DataPath(name)), version);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public int GetVersion(string name)
        {
            lock (_sync)
            {
                try
                {
                    int version;
                    var path = VersionPath(name);
                    // A missing or non-numeric version file gives -1.
                    return File.Exists(path) && int.TryParse(File.ReadAllText(path), out version) ? version : -1;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        public void SetBytes(string name, int version, byte[] data)
        {
            lock (_sync)
            {
                try
                {
                    // Creates the folder if needed, which also restores it after a full
                    // ClearCache.
                    Directory.CreateDirectory(_folder);
                    File.WriteAllBytes(DataPath(name), data);
                    // The version is written after the data; if writing the data throws, the
                    // version file is left as it was.
                    File.WriteAllText(VersionPath(name), version.ToString());
                }
                catch (Exception e)
                {
                    uLogger.Log("Can't cache " + name + ": " + e.Message, uLogLevel.Warning);
                }
            }
        }

        private string DataPath(string name)
        {
            // The name is used as given inside the file name, so it has to be valid in a file
            // path.
            return Path.Combine(_folder, name + ".bin");
        }

        private string VersionPath(string name)
        {
            return Path.Combine(_folder, name + ".ver");
        }

        /// <summary>
        /// Errors are ignored so that ClearCache(name) goes on to the second file.
        /// </summary>
        private static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
