namespace SA.Network.WebRequestBridge
{
    /// <summary>
    /// Bytes kept in the cache with the version they were stored under.
    /// </summary>
    public class CacheData
    {
        public CacheData(byte[] bytes, int version)
        {
            Bytes = bytes;
            Version = version;
        }

        public byte[] Bytes { get; private set; }

        public int Version { get; private set; }
    }
}
