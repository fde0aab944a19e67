/*
 * Holds at most one planet for the user, restoring it from saved info and writing it back. The
 * first planet is created from default info and starting resources. A planet can also be rebuilt
 * on a different planet id from existing planet state.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Planets
{
    public class PlanetsModule : BaseUserModule
    {
        public PlanetsModule(User user, UserInfo info) : base(user, info)
        {
            if (info.PlanetsModule.Planet != null)
            {
                Planet = new UserPlanet(_user, info.PlanetsModule.Planet);
            }
        }

        public UserPlanet Planet { get; private set; }

        public bool Contains(PlanetId planetId)
        {
            return Planet != null && Planet.Id.Equals(planetId);
        }
        
        public override void ToInfo(UserInfo info)
        {
            // When the user has no planet, the info's planet field is left as it was.
            if (Planet != null)
            {
                info.PlanetsModule.Planet = Planet.ToInfo();
            }
        }

        public UserPlanet CreateUserPlanet(PlanetId id, Resources startResources)
        {
            if (Planet != null)
            {
                // This overload refuses to replace an existing planet.
                throw new Exception("An attempt to create a planet when the user already has one");
            }

            return Planet = new UserPlanet(_user, UserPlanet.CreateDefaultPlanetInfo(id, startResources));
        }

        public UserPlanet CreateUserPlanet(PlanetId id, UserPlanetInfo oldPlanet)
        {
            // Unlike the overload above, this one replaces any current planet without checking.
            return Planet = new UserPlanet(_user, UserPlanet.MoveStateToDifferentPlanet(id, oldPlanet));
        }
        
        public Resources GetTotalResources()
        {
            // This requires a planet, because Planet is dereferenced directly.
            return Planet.Resources;
        }
    }
}
