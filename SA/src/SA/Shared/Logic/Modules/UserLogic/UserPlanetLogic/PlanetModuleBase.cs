/*
 * Base for planet modules that holds the owning planet and reads the user from it on each access.
 */
using SA.Shared.Logic.Commands.Results;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic
{
    public abstract class PlanetModuleBase
    {
        private readonly UserPlanet _planet;
        protected PlanetModuleBase(UserPlanet planet)
        {
            _planet = planet;
        }
        
        public UserPlanet Planet => _planet;
        public User User => _planet.User;
    }
}
