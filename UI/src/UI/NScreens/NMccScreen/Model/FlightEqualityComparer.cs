/*
 * Treats two flights as equal when their id, status and home planet all match, and hashes by id
 * alone, so equal flights always share a hash.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace UI.NScreens.NMccScreen.Model
{
    public class FlightEqualityComparer : IEqualityComparer<IFlight>
    {
        public bool Equals(IFlight x, IFlight y)
        {
            if (ReferenceEquals(x, y))
                return true;

            bool idEquals = x.Id == y.Id && x.Status == y.Status;
            bool homePlanetEquals = x.HomePlanetId.Equals(y.HomePlanetId);

            return idEquals && homePlanetEquals;
        }

        /// <summary>
        /// Flights that differ only in status share a hash but compare unequal.
        /// </summary>
        public int GetHashCode(IFlight obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
