/*
 * Records when each quad address was last requested, so callers can drop addresses requested
 * within a set time span. Add stamps addresses with the current shared time and Replace resets the
 * whole cache to a new set. FilterNew keeps only addresses that are unknown or older than the time
 * span. Array keys compare by reference, so the lookups scan entries with SequenceEqual to match
 * by content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.SharedProviders;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class QuadAddressesCache
    {
        private readonly TimeSpan _cacheInvalidation;
        /// <summary>
        /// Keys are byte arrays, so the dictionary's own lookup matches only the same array
        /// instance. Content matching needs the linear scans below.
        /// </summary>
        private readonly Dictionary<byte[], DateTime> _cache;

        public QuadAddressesCache(TimeSpan cacheInvalidation)
        {
            _cacheInvalidation = cacheInvalidation;
            _cache = new Dictionary<byte[], DateTime>();
        }
        public void Add(byte[][] addresses)
        {
            var time = SharedTime.Instance.Now;

            foreach (var t in addresses)
            {
                SetCacheTime(t, time);
            }

            if (uLogger.CanSendLog(uLogLevel.Full))
                uLogger.Log($"Added {addresses.Length} quads in cache. Total cache size: {_cache.Count}");
        }

        public void Replace(byte[][] addresses)
        {
            // Replace uses plain Dictionary.Add, so passing the same array instance twice throws.
            // Distinct arrays with equal content are both kept.
            _cache.Clear();

            var time = SharedTime.Instance.Now;

            foreach (var address in addresses)
            {
                _cache.Add(address, time);
            }

            if (uLogger.CanSendLog(uLogLevel.Full))
                uLogger.Log($"Replaced {addresses.Length} quads in cache");
        }

        /// <summary>
        /// An address is dropped only while its age is below _cacheInvalidation. With a 2-minute
        /// span, an entry stamped 90 s ago is filtered out, and one stamped 150 s ago is kept and
        /// counted as expired. Input order is preserved.
        /// </summary>
        public byte[][] FilterNew(byte[][] addresses)
        {
            var time = SharedTime.Instance.Now;
            List<byte[]> results = new List<byte[]>();
            var expiredCount = 0;
            for (var i = 0; i < addresses.Length; i++)
            {
                var address = addresses[i];

                var takeIntoAccount = true;

                var cacheTime = GetCacheTime(address);
                if (cacheTime != null)
                {
                    var notExpired = time - cacheTime.Value < _cacheInvalidation;
                    if (notExpired)
                        takeIntoAccount = false;
                    else expiredCount++;
                }

                if (takeIntoAccount)
                    results.Add(address);
            }
            if (expiredCount > 0 && uLogger.CanSendLog(uLogLevel.Full))
                uLogger.Log($"{expiredCount} of requested quads are expired in cache");
            return results.ToArray();
        }

        /// <summary>
        /// Matches by content at O(n) per call, so FilterNew is O(n·m).
        /// </summary>
        private DateTime? GetCacheTime(byte[] address)
        {
            foreach (var kvp in _cache)
            {
                if (kvp.Key.SequenceEqual(address))
                {
                    return kvp.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Any content-equal key is removed first, so each address keeps a single entry with the
        /// newest time.
        /// </summary>
        private void SetCacheTime(byte[] address, DateTime time)
        {

            foreach (var key in _cache.Keys)
            {
                if (key.SequenceEqual(address))
                {
                    _cache.Remove(key);
                    break;
                }
            }
            _cache.Add(address, time);
        }

        public void Clear()
        {
            _cache.Clear();
        }
    }
}
