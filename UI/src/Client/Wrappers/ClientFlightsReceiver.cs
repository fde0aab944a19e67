/*
 * Passes incoming flight reports to GameClient's FlightsStore and drops null input. Each entry
 * point tags its reports with one FlightsType: foreign flights are Common, the user's corporation
 * flights are Corporation, and foreign flights against the corporation are EnemyToCorporation.
 */
using SA.Shared.Logic.Modules.UserLogic.Flights;
using Client.Base;
using SA.Shared.Logic.Storable.Reports.Flight;
using System.Collections.Generic;

namespace Client.Wrappers
{
    public class ClientFlightsReceiver : ClientBase
    {
        public void OnForeignFlights(FlightReportInfo[] flights)
        {
            if (flights != null)
            {
                GameClient.Instance.FlightsStore.UpdateFlightsInfo(flights, ClientFlightsStore.FlightsType.Common);
            }
        }

        /// <summary>
        /// A single report is wrapped in a one-element list, so the same UpdateFlightsInfo call
        /// that handles arrays also handles it.
        /// </summary>
        public void OnForeignFlight(FlightReportInfo flight)
        {
            if (flight != null)
            {
                GameClient.Instance.FlightsStore.UpdateFlightsInfo(new List<IFlightBasicInfo> { flight }, ClientFlightsStore.FlightsType.Common);
            }
        }

        public void OnCorporationFlight(FlightReportInfo flight)
        {
            if (flight != null)
            {
                GameClient.Instance.FlightsStore.UpdateFlightsInfo(new List<IFlightBasicInfo> { flight }, ClientFlightsStore.FlightsType.Corporation);
            }
        }

        public void OnCorporationForeignFlight(FlightReportInfo flight)
        {
            if (flight != null)
            {
                GameClient.Instance.FlightsStore.UpdateFlightsInfo(new List<IFlightBasicInfo> { flight }, ClientFlightsStore.FlightsType.EnemyToCorporation);
            }
        }
    }
}
