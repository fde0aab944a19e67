using System;

namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// The main-thread queue that the net client uses for its response timeouts.
    /// </summary>
    public interface INetClientQueue
    {
        /// <summary>
        /// Calls timeoutCallback about timeoutS seconds from now unless the tag is cleared first.
        /// </summary>
        void EnqueueTimeout(string actionTag, Action timeoutCallback, float timeoutS);

        void ClearAllWithTag(string tag);

        void ClearAll();
    }
}
