/*
 * Records a transport flight: resources sent and received, units, success, and both players.
 * Unlike the other flight reports here, its members carry no MessagePack attributes.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Reports.Flight.Transport
{
    public class TransportReport : FlightReport
    {
        public bool Success;

        public FlightMissionType Mission;

        public Resources Resources;

        public Resources ResourcesReceived;

        public List<UnitInfo> Units;

        /// <summary>
        /// Starts with an empty unit list and default Resources; ResourcesReceived and both
        /// participants are not initialized.
        /// </summary>
        public TransportReport()
        {
            Type = ReportType.Transport;
            Resources = default(Resources);
            Units = new List<UnitInfo>();
        }

        public UserParticipantInfo InitiatorParticipant { get; set; }

        public UserParticipantInfo OpponentParticipant { get; set; }

        /// <summary>
        /// Adds the sent and received amounts with the Resources + operator.
        /// </summary>
        public Resources ResourcesTotalSent => Resources + ResourcesReceived;

        /// <summary>
        /// Compares user ids, so both participants must be set; user id 42 on both sides gives
        /// true.
        /// </summary>
        public bool IsSelfTransport => InitiatorParticipant.UserId == OpponentParticipant.UserId;

        public override ParticipantInfo GetInitiatorInfo()
        {
            return InitiatorParticipant;
        }

        public override ParticipantInfo GetDefenderInfo()
        {
            return OpponentParticipant;
        }
    }
}
