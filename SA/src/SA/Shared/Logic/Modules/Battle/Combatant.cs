/*
 * Bundles one battle side's inputs: technologies, boosts, fleet, the planet id it fights for, and
 * a power figure that defaults to 0. Only fleet is checked, and a null fleet throws
 * ArgumentNullException. Efficiency and UserPowerDif stay publicly settable after construction,
 * unlike the other properties.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.Battle
{
    public class Combatant
    {
        public Combatant(IList<TechnologyInfo> technologies, List<EntityInfo> boosts, Fleet fleet, PlanetId planetId,
            double power = 0.0d)
        {
            if (fleet == null)
                throw new ArgumentNullException(nameof(fleet));

            Technologies = technologies;
            Boosts = boosts;
            Fleet = fleet;
            PlanetId = planetId;
            CombatantPower = power;
        }

        public double CombatantPower { get; private set; }
        public double Efficiency { get; set; }
        public long UserPowerDif { get; set; }
        public IList<TechnologyInfo> Technologies { get; private set; }
        public List<EntityInfo> Boosts { get; private set; }
        public PlanetId PlanetId { get; private set; }
        public Fleet Fleet { get; private set; }
    }
}
