/*
 * Keeps a map from PlanetId keys to fleets. Its size is capped by the planet's Corporation
 * building level, and it supports add, remove, and lookup by the key's string form.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    /// <summary>
    /// Класс фактически контроллирующий флоты на чужой планете.
    /// </summary>
    public class AnsibleRingBuilding
    {
        public Dictionary<PlanetId, Fleet> Fleets = new Dictionary<PlanetId, Fleet>();

        private readonly UserPlanet _planet;

        public AnsibleRingBuilding(UserPlanet planet)
        {
            _planet = planet;
        }

        public bool AddFleet(PlanetId userId, Fleet fleet)
        {
            // The capacity equals the Corporation level. At level 2 a third fleet is refused, and
            // at level 0 every add fails.
            if (Fleets.Count >= _planet.BuildingsModule.GetBuildingLevel(BuildingParams.SpecializationType.Corporation))
            {
                return false;
            }

            // Only one fleet per key is allowed. A duplicate returns false here, so Dictionary.Add
            // is never reached with an existing key and never throws.
            if (Fleets.ContainsKey(userId))
            {
                return false;
            }

            Fleets.Add(userId, fleet);
            return true;
        }
        
        public void RemoveFleet(PlanetId userId)
        {
            if (Fleets.ContainsKey(userId))
            {
                Fleets.Remove(userId);
            }
        }

        public Fleet FindFleet(string planetId)
        {
            // Scans the pairs in order and compares each key's ToString with planetId. With no
            // match, FirstOrDefault yields a default pair whose Value is null.
            return Fleets.FirstOrDefault(f => f.Key.ToString() == planetId).Value;
        }
    }
}
