/*
 * Extension shortcuts on User that go through Planets.Planet to list the active unit production
 * and the buildings under construction, handing all the work to that planet's modules.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public static class UserExtensions
    {
        public static IEnumerable<UnitProduction> GetUnitsInProduction(this User user)
        {
            return user.Planets.Planet.UnitProductionBuildings.GetActiveProduction();
        }

        public static IEnumerable<Construction> GetConstructions(this User user)
        {
            return user.Planets.Planet.BuildingsModule.GetConstructionsInProgress();
        }
    }
}
