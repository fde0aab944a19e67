#region

using System.Collections.Generic;
using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Flights module consists of flights djusted for the player and a counter of made flights
    /// </summary>
    [MessagePackObject]
    public class UserFlightsModuleInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserFlightsModuleInfo"/> class.
        /// </summary>
        public UserFlightsModuleInfo()
        {
        }

        /// <summary>
        /// Gets or sets the flights.
        /// </summary>
        /// <value>The flights.</value>
        [Key(0)]
        public List<FlightInfoBase> Flights { get; set; }

        /// <summary>
        /// Gets or sets the last flight identifier for generation new flight id.
        /// </summary>
        /// <value>The last flight identifier.</value>
        [Key(1)]
        public int LastFlightId { get; set; }
    }
}
