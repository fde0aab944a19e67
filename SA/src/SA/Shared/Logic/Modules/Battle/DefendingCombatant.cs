/*
 * Adds a gate level and an NPC flag for the defending side, fixed at construction with defaults of
 * 0 and false. All other arguments pass to the Combatant constructor, including its null check on
 * fleet.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.Battle
{
    public sealed class DefendingCombatant : Combatant
    {
        public DefendingCombatant(List<TechnologyInfo> technologies, List<EntityInfo> boosts, Fleet fleet,
            PlanetId planetId,
            double power = 0.0d, int gateLevel = 0, bool isNpc = false) : base(technologies, boosts, fleet, planetId,
            power)
        {
            GateLevel = gateLevel;
            IsNpc = isNpc;
        }

        public int GateLevel { get; private set; }
        public bool IsNpc { get; private set; }
    }
}
