/*
 * Subscribes the game client to flight changes in the map quads around the view. TryListenToRect
 * stores an enlarged area around the last request and ignores views that stay inside it.
 * LoadFlights sends a subscription only when some overlapped quad is not yet in the address cache.
 * ReLoadFlights resubscribes to the whole stored area regardless of the cache.
 */
using System;
using Game.GlobalMode.Helpers;
using SA.Common.Misc;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class FlightsRequestsController {
        private SharedRect _lastSubscribed;
        private readonly QuadAddressesCache _flightsQuadsCache;

        public FlightsRequestsController() {
            _flightsQuadsCache = new QuadAddressesCache(TimeSpan.FromMinutes(3));
        }

        public void Reset() {
            _flightsQuadsCache.Clear();
        }

        public void Uninit() {
            _flightsQuadsCache.Clear();
            // Reset keeps the stored area, whereas this also clears it, so the next
            // TryListenToRect call is not skipped against the old area.
            _lastSubscribed = new SharedRect();
        }

        public void TryListenToRect(Rect tiledRect) {
            SharedRect sharedRect = tiledRect.ToSharedRect();
            // Because the stored area is widened by ExpandRectMul, small camera moves that stay
            // inside it send no request.
            if (_lastSubscribed.Contains(sharedRect)) return;
            _lastSubscribed = MapUtils.ExpandRectMul(sharedRect, 0.2f, 0.2f);
            LoadFlights(_lastSubscribed.ToRect());
        }

        public void ReLoadFlights() {
            var addresses = GameClient.Instance.Map.QuadTree.GetOverlappedQuadNodeAddresses(_lastSubscribed.ToRect());
            _flightsQuadsCache.Replace(addresses);
            GameClient.Instance.Commander.ListenToQuadChanges(new LoadQuadsCmdInfo {
                NodesAddresses = addresses
            });
            QuadRequestsController.LogAddresses(QuadRequestsController.RequestType.Flights, addresses, addresses);
        }

        public void LoadFlights(Rect viewRect) {
            var addresses = GameClient.Instance.Map.QuadTree.GetOverlappedQuadNodeAddresses(viewRect);
            var newAddresses = _flightsQuadsCache.FilterNew(addresses);
            // When any quad is new, the full address list is stored and sent, not only the new
            // addresses.
            if (newAddresses.Length == 0) return;

            _flightsQuadsCache.Replace(addresses);
            QuadRequestsController.LogAddresses(QuadRequestsController.RequestType.Flights, addresses, addresses);
            GameClient.Instance.Commander.ListenToQuadChanges(new LoadQuadsCmdInfo {
                NodesAddresses = addresses
            });
        }
    }
}
