/*
 * Decides whether a galaxy entity belongs to the current user. Only planets can, and a planet does
 * when its id is in the running client's user planet list.
 */
using Client.Base;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace Client.Extensions
{
    public static class GalaxyEntityExtensions
    {
        public static bool BelongsToCurrentUser(this GalaxyEntity entity)
        {
            if (entity is GalaxyPlanet galaxyPlanet)
            {
                return galaxyPlanet.BelongsToCurrentUser();
            }

            // Any entity that is not a planet counts as not owned.
            return false;
        }

        public static bool BelongsToCurrentUser(this GalaxyPlanet planet)
        {
            GameClientController controller = GameClient.Instance;
            return controller.User.Planets.Contains(planet.Id);
        }
    }
}
