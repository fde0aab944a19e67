/*
 * Watches a fixed set of boosts and fires BoostsChanged when any Active flag differs from the last
 * snapshot. Update must be polled by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.NScreens.NMccScreen.Model
{
    public class ForeignBoostMonitor
    {
        /// <summary>
        /// Starts with an empty handler, so invoking it never needs a null check.
        /// </summary>
        public event Action BoostsChanged = () => { };

        private Dictionary<IBoostInfo, bool> _boostStatus;

        public ForeignBoostMonitor(IEnumerable<IBoostInfo> boostInfos)
        {
            // The set of boosts is fixed here. Duplicate entries make ToDictionary throw.
            _boostStatus = boostInfos.ToDictionary(info => info, info => info.Active);
        }

        public void Update()
        {
            var modified = false;
            foreach (var kvp in _boostStatus)
            {
                if (kvp.Key.Active != kvp.Value)
                {
                    modified = true;
                }
            }

            // The event fires once per Update however many boosts flipped, and before the snapshot
            // is refreshed.
            if (modified)
            {
                BoostsChanged();
                _boostStatus = _boostStatus.ToDictionary(kvp => kvp.Key, kvp => kvp.Key.Active);
            }
        }
    }
}
