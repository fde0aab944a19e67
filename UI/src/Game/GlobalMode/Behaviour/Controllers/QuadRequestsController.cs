/*
 * Loads galaxy quad data for a view rectangle and raises OnLoaded when it is done. LoadRaw sends a
 * single zoom request. LoadMaxZoom and LoadMatchMaking first take the quad-tree addresses under
 * the rectangle and drop those in two-minute caches. LoadLimitAddresses then requests what remains
 * in batches of four, one after another through completion callbacks. The zoom cache is updated
 * after each full-detail batch, and the match-making cache once the whole match-making load
 * finishes.
 */
using System;
using System.Linq;
using UnityEngine;
using Client.Base;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Utilities;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class QuadRequestsController
    {
        /// <summary>
        /// OnLoaded is raised once per load call, with the requested rectangle, either at once when
        /// nothing is new or after the last batch.
        /// </summary>
        public event Action<Rect> OnLoaded;

        public enum RequestType
        {
            Zoom,
            MatchMaking,
            Flights
        }

        private readonly QuadAddressesCache _matchMakingQuadsCache;
        private readonly QuadAddressesCache _zoomQuadsCache;

        public QuadRequestsController()
        {
            _matchMakingQuadsCache = new QuadAddressesCache(TimeSpan.FromMinutes(2));
            _zoomQuadsCache = new QuadAddressesCache(TimeSpan.FromMinutes(2));
        }

        public void Reset()
        {
            _matchMakingQuadsCache.Clear();
            _zoomQuadsCache.Clear();
        }

        /// <summary>
        /// Unlike Reset, this also drops every OnLoaded subscriber.
        /// </summary>
        public void Uninit()
        {
            _matchMakingQuadsCache.Clear();
            _zoomQuadsCache.Clear();
            OnLoaded = null;
        }

        public void LoadRaw(Rect viewRect)
        {
            // Float edges are cast to short and the size to ushort, so fractions are truncated.
            var leftTop = new PlanetId { X = (short)viewRect.xMin, Y = (short)viewRect.yMin };

            var zoomCmd = new ZoomCmdInfo
            {
                LeftTop =  leftTop,
                Width = (ushort)viewRect.width,
                Height = (ushort)viewRect.height
            };

            var client = GameClient.Instance;
            client.GalaxyLoader.GetZoom(zoomCmd, () => OnInfoLoaded(viewRect));
        }

        public void LoadMaxZoom(Rect viewRect)
        {
            var client = GameClient.Instance;
            var addresses = client.Map.QuadTree.GetOverlappedQuadNodeAddresses(viewRect);

            var newAddresses = _zoomQuadsCache.FilterNew(addresses);

            // When every quad is cached, OnLoaded fires right away, inside this call.
            if (newAddresses.Length == 0)
            {
                OnInfoLoaded(viewRect);
                return;
            }

            LogAddresses(RequestType.Zoom, newAddresses, addresses);

            LoadLimitAddresses(newAddresses, null, false, viewRect);
        }

        public void LoadMatchMaking(Rect viewRect)
        {
            var client = GameClient.Instance;
            var addresses = client.Map.QuadTree.GetOverlappedQuadNodeAddresses(viewRect);

            // Addresses pass through both caches. Quads loaded at full detail within two minutes
            // are not requested again in the limited match-making form.
            var newAddressesMatchMaking = _matchMakingQuadsCache.FilterNew(addresses);
            var newAddresses = _zoomQuadsCache.FilterNew(newAddressesMatchMaking);

            if (newAddresses.Length == 0)
            {
                OnInfoLoaded(viewRect);
                return;
            }

            LogAddresses(RequestType.MatchMaking, newAddresses, addresses);

            // The list filtered only by the match-making cache is passed on, so quads skipped
            // because of the zoom cache are also recorded as match-making when the load ends.
            LoadLimitAddresses(newAddresses, newAddressesMatchMaking, true, viewRect);
        }

        private void LoadLimitAddresses(byte[][] newAddresses, byte[][] newMatchMakingAddresses, bool limitLoadedEntities, Rect viewRect)
        {
            // This empty-list call is the end of the recursion, reached after the last batch's
            // callback.
            if (newAddresses.Length == 0)
            {
                // Once every batch has loaded, the match-making addresses are recorded in the
                // match-making cache.
                if (_matchMakingQuadsCache != null && newMatchMakingAddresses != null)
                {
                    _matchMakingQuadsCache.Add(newMatchMakingAddresses);
                }
                OnInfoLoaded(viewRect);
                return;
            }

            // Requests go four addresses at a time. Ten new addresses become batches of 4, 4 and
            // 2, followed by a final empty call that raises OnLoaded.
            var toTake = Math.Min(newAddresses.Length, 4);
            var addressesToLoad = newAddresses.Take(toTake).ToArray();
            var nextAdresses = newAddresses.Skip(toTake).ToArray();
            var client = GameClient.Instance;
            // Each batch carries the nodes' stored timestamps for the loader.
            var timestamps = client.Map.QuadTree.GetNodesTimestamps(addressesToLoad);

            client.GalaxyLoader.LoadDataForQuads(
                new LoadQuadsCmdInfo
                {
                    NodesAddresses = addressesToLoad,
                    Timestamps = timestamps,
                    LimitLoadedEntities = limitLoadedEntities
                }, () =>
                {
                    // Only full-detail batches go into the zoom cache. Limited loads would
                    // otherwise hide quads from later full-detail requests.
                    if (_zoomQuadsCache != null && !limitLoadedEntities)
                    {
                        _zoomQuadsCache.Add(addressesToLoad);
                    }

                    // The next batch starts only from this callback, so batches never overlap. If
                    // a callback never comes, OnLoaded is not raised for that load.
                    LoadLimitAddresses(nextAdresses, newMatchMakingAddresses, limitLoadedEntities, viewRect);
                });
        }

        public static void LogAddresses(RequestType type, byte[][] addresses, byte[][] initialAddresses)
        {
            if (uLogger.CanSendLog(uLogLevel.Full))
            {
                var result = string.Empty;
                foreach (var address in addresses)
                {
                    result += QuadAddressAsString(address);
                    result += "\n";
                }
                // The cached count is initial minus new. For example, 7 overlapped addresses and 3
                // new ones log "3(4 from cache)".
                uLogger.Log($"{type} request for {addresses.Length}({initialAddresses.Length-addresses.Length} from cache) quads:\n{result}");
            }
        }

        /// <summary>
        /// Formats the address bytes separated by colons, followed by the length. For example, {2,
        /// 0, 3} gives "[2:0:3] Depth:3" and an empty address gives "[] Depth:0".
        /// </summary>
        public static string QuadAddressAsString(byte[] address)
        {
            var result = "[";
            for (var i = 0; i < address.Length; i++)
            {
                var addressPart = address[i];
                result += addressPart;
                if (i != address.Length - 1)
                {
                    result += ":";
                }
            }
            result += "] Depth:" + address.Length;
            return result;
        }

        private void OnInfoLoaded(Rect rect)
        {
            OnLoaded.NullCheckInvoke(rect);
        }
    }
}
