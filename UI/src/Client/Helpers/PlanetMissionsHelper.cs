/*
 * Builds the set of flight missions the current user may send to a galaxy entity. It reads the
 * user, the user's planet and the galaxy from the GameClient singleton. The id overload looks up
 * the entity and delegates to the entity overload. That overload decides from whether the target
 * is an NPC, what CanBeAttacked returns for a planet, whether the planet is an ally and the user's
 * shield technology level.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Client.Helpers
{
    public static class PlanetMissionsHelper
    {
        public static HashSet<FlightMissionType> GetAvailableMissions(GalaxyEntity targetEntity)
        {
            var missions = new HashSet<FlightMissionType>();
            var user = GameClient.Instance.User;
            var userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;
            // A null target or the user's own planet yields an empty set, and so does any non-NPC
            // entity that is not a GalaxyPlanet.
            if (targetEntity != null && !targetEntity.Id.Equals(userPlanet.Id))
            {
                if (targetEntity.IsNpc)
                {
                    // Shield level 0 gives only Attack, while level 1 or more adds ShieldAttack as
                    // well.
                    if (user.Technologies.GetTechnologyLevelBy(GameParameters.BoostTypes.Shield) > 0)
                        missions.Add(FlightMissionType.ShieldAttack);
                    missions.Add(FlightMissionType.Attack);
                    return missions;
                }
                
                if (targetEntity is GalaxyPlanet planet)
                {
                    switch (planet.CanBeAttacked(user))
                    {
                        case GalaxyEntity.Result.Owned:
                        case GalaxyEntity.Result.Failed:
                        case GalaxyEntity.Result.Unowned:
                        case GalaxyEntity.Result.Abandoned:
                            if (user.Technologies.GetTechnologyLevelBy(GameParameters.BoostTypes.Shield) > 0)
                                missions.Add(FlightMissionType.ShieldAttack);
                            missions.Add(FlightMissionType.Attack);
                            break;
                        // Any other CanBeAttacked result offers Transport only to an ally;
                        // otherwise the set stays empty.
                        default:
                            if (planet.IsAlly(user))
                                missions.Add(FlightMissionType.Transport);
                            break;
                    }
                }
            }

            return missions;
        }

        public static HashSet<FlightMissionType> GetAvailableMissions(PlanetId targetPlanetId)
        {
            var targetEntity = GameClient.Instance.UserGalaxy.GetEntity(targetPlanetId);
            return GetAvailableMissions(targetEntity);
        }
    }
}
