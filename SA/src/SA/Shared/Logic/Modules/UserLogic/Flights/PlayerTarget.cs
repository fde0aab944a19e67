/*
 * Flight target that pairs a planet with a player's integer user id. ToString renders it as
 * "Player planet:id".
 */
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class PlayerTarget : FlightTarget
    {
        private readonly int _userId;

        public PlayerTarget(PlanetId planetId, int userId)
            : base(planetId)
        {
            _userId = userId;
        }

        public int UserId { get { return _userId; } }

        public override string ToString()
        {
            return string.Format("Player {0}:{1}", PlanetId, UserId);
        }
    }
}
