/*
 * Builds a FlightReportInfo snapshot from any IFlight. It copies the flight's id, mission, home
 * and target planets, start and end times and status, and adds the optional avatar URLs.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Utilities.Concurrent;
using SA.Shared.Protocol;

namespace SA.Shared.Logic.Common
{
    public static class LogicExtensions
    {
        public static FlightReportInfo CreateReport(
            this IFlight flight, 
            string homeAvatarUrl = null, 
            string targetAvatarUrl = null)
        {
            // Units are filled only for a FleetFlight. Any other flight kind leaves Units null,
            // and a FleetFlight whose Fleet is null gets an empty list. So null means "not a fleet
            // flight", while an empty list means a fleet flight without a Fleet.
            var flightLogic = flight as FleetFlight;
            List<EntityInfo> units = null;
            if (flightLogic != null)
            {
                if (flightLogic.Fleet != null)
                {
                    units = flightLogic.Fleet.ConvertUnitsToEntityInfo();
                }
                else
                {
                    units = new List<EntityInfo>();
                }
            }

            // A null flight makes the as-cast above yield null, and flight.Id then throws
            // NullReferenceException.
            var res = new FlightReportInfo()
            {
                Id = flight.Id,
                Mission = flight.Mission,
                PlanetFrom = flight.HomePlanetId,
                PlanetTo = flight.TargetPlanetId,
                TimeFlightStarted = flight.TimeFlightStarted,
                TimeFlightEnded = flight.TimeFlightEnded,
                Units = units,
                Status = flight.Status,
                HomeAvatarUrl = homeAvatarUrl,
                TargetAvatarUrl = targetAvatarUrl
            };

            return res;
        }
    }
}
