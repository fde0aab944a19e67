/*
 * Holds the list of cached files as an array that is resized on every change. Entries are keyed by
 * ClassID, and Add removes any entry with the same id before appending, so each id appears at most
 * once. Lookups return the first entry whose ClassID equals the given id.
 */
using System.Collections.Generic;
using System.Linq;
using SA.ParamsManager;

namespace Client.ParamsLoader
{
    public class CacheManifest
    {
        /// <summary>
        /// Starts as an empty array rather than null, so Length and the lookups work from
        /// construction onwards.
        /// </summary>
        public CachedParamsFile[] CacheFileInfos;

        public long UpdateTime;

        public CacheManifest()
        {
            CacheFileInfos = new CachedParamsFile[0];
        }

        public void Add(CachedParamsFile file)
        {
            Remove(file.ClassID);
            // For example, with 2 entries, adding a new id gives length 3 with the new entry at
            // index 2. Adding an existing id first drops to 1 entry, then grows back to 2 with the
            // new entry last.
            System.Array.Resize(ref CacheFileInfos, CacheFileInfos.Length + 1);
            CacheFileInfos[CacheFileInfos.Length - 1] = file;
        }

        public void Remove(string id)
        {
            var file = GetById(id);
            if (file == null) return;
            var list = CacheFileInfos.ToList();
            if(list.Remove(file))
            {
                CacheFileInfos = list.ToArray();
            }
        }

        public void RemoveAll()
        {
            CacheFileInfos = new CachedParamsFile[0];
        }

        public bool TryGetValue(string id, out CachedParamsFile file)
        {
            file = GetById(id);
            return file != null;
        }

        public CachedParamsFile GetById(string id)
        {
            // Returns null when nothing matches, which Remove and TryGetValue treat as "not
            // present".
            return CacheFileInfos.FirstOrDefault(file => file.ClassID == id);
        }

        public class CachedParamsFile : SA.ParamsManager.ParamsFile
        {
            public long Timestamp { get; set; }
            public string Tier { get; set; }
        }
    }
}
