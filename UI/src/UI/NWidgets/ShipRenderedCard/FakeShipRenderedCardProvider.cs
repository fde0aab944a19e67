/*
 * Supplies ship-card render setup from two fixed tables keyed by ship id: a prefab base name and a
 * relative size. OnSetup derives the animated and static render prefab names and records the new
 * size together with its ratio to the previous one.
 */
using System.Collections.Generic;

namespace UI.NWidgets.ShipRenderedCard
{
    public class FakeShipRenderedCardProvider : ShipRenderedCardProvider
    {
        private readonly Dictionary<string, float> _sizeByShipId = new Dictionary<string, float>()
        {
            {"LightFighter", 1f},
            {"HeavyFighter", 1.4f},
            {"Cruiser", 3.5f},
            {"Battleship", 6.6f},
            {"Dreadnought", 7.2f},
            {"Bomber", 8f},
            {"Destroyer", 11.2f},
            {"DeathStar", 90},
            {"LightTransport", 3.8f},
            {"HeavyTransport", 9.7f},
            {"RocketTower", 0.7f},
            {"LaserTower", 1.2f},
            {"GaussTower", 3.5f},
            {"IonTower", 5.8f},
            {"PlasmaTower", 12.2f},
        };

        /// <summary>
        /// Tower ids map to prefabs with other names, e.g. RocketTower uses RocketTurret.
        /// </summary>
        private readonly Dictionary<string, string> _prefabByShipId = new Dictionary<string, string>()
        {
            {"LightFighter", "LightFighter"},
            {"HeavyFighter", "HeavyFighter"},
            {"Cruiser", "Cruiser"},
            {"Battleship", "Battleship"},
            {"Dreadnought", "Dreadnought"},
            {"Bomber", "Bomber"},
            {"Destroyer", "Destroyer"},
            {"DeathStar", "DeathStar"},
            {"LightTransport", "LightTransport"},
            {"HeavyTransport", "HeavyTransport"},
            {"RocketTower", "RocketTurret"},
            {"LaserTower", "LaserTurret"},
            {"GaussTower", "LaserTurretHeavy"},
            {"IonTower", "OrbitalSystem"},
            {"PlasmaTower", "PowerShield"},
        };


        protected override void OnSetup(string shipId)
        {
            // An id missing from either table makes the Dictionary indexer throw
            // KeyNotFoundException.
            var prefabName = _prefabByShipId[shipId];
            // "Cruiser" gives "Cruiser_rt" and "Cruiser_static_rt".
            RtPrefabName = $"{prefabName}_rt";
            StaticRtPrefabName = $"{prefabName}_static_rt";

            var size = _sizeByShipId[shipId];
            // Switching from Cruiser (3.5) to Battleship (6.6) gives 6.6 / 3.5 ≈ 1.89; before the
            // first setup the ratio is 1.
            RelativeSizeDiff = IsInitialized ? size / Size : 1;
            Size = size;
        }
    }
}
