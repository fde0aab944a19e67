/*
 * Flight target that pairs a planet with an NPC's Guid. ToString renders it as "NPC planet:id" for
 * log and debug text.
 */
using System;
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class NpcTarget : FlightTarget
    {
        private readonly Guid _npcId;

        public NpcTarget(PlanetId planetId, Guid npcId)
            : base(planetId)
        {
            _npcId = npcId;
        }

        public Guid NpcId { get { return _npcId; } }

        public override string ToString()
        {
            return string.Format("NPC {0}:{1}", PlanetId, NpcId);
        }
    }
}
