/*
 * Stores byte data by name and integer version. Entries can be read by name, or by name and
 * version, and the cache can be cleared for one entry or for all.
 */
namespace SA.Network.WebRequestBridge
{
    public interface ICacheProvider
    {
        void ClearCache();

        void ClearCache(string name);

        CacheData GetBytes(string name);

        CacheData GetBytes(string name, int version);

        int GetVersion(string name);

        void SetBytes(string name, int version, byte[] data);
    }
}
