/*
 * Records what an espionage flight found: resources, unit counts and powers, entity lists for
 * ships, defenses, buildings, technologies, boosts and backup fleets, and whether it succeeded.
 * The two participants are stored directly and returned unchanged by the participant getters.
 * FleetEspionageReport adds incoming and outgoing flight lists and its own summary text.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Reports.Flight.Espionage
{
    [MessagePackObject(false)]
    public class EspionageReport : FlightReport
    {
        [Key(6)]
        public Resources Resources;

        [Key(7)]
        public int ShipUnitsCount;

        [Key(8)]
        public int DefenseUnitsCount;

        [Key(9)]
        public List<EntityInfo> Ships;

        [Key(10)]
        public List<EntityInfo> DefenceUnits;

        [Key(11)]
        public List<EntityInfo> Buildings;

        [Key(12)]
        public List<EntityInfo> Technologies;

        [Key(13)]
        public List<EntityInfo> Boosts;

        [Key(14)]
        public List<EntityInfo> BackupFleets;

        [Key(15)]
        public int ShipsInBunkerCount;

        [Key(18)]
        public bool Success;

        public EspionageReport()
        {
            Type = ReportType.Espionage;

        }

        [Key(16)]
        public long ShipPower { get; set; }

        [Key(17)]
        public long DefensePower { get; set; }

        /// <summary>
        /// Typed as the base ParticipantInfo, while the initiator at key 4 is declared as
        /// UserParticipantInfo.
        /// </summary>
        [Key(5)]
        public ParticipantInfo OpponentParticipant
        {
            get; set;
        }

        [Key(4)]
        public UserParticipantInfo InitiatorParticipant
        {
            get; set;
        }

        /// <summary>
        /// Both participants must be set, because their Id values are read here.
        /// </summary>
        public override string ToStringEx()
        {
            return base.ToStringEx() +
                   $"[EspionageReport: From={InitiatorParticipant.Id}, To={OpponentParticipant.Id},Success={Success}, ";
        }

        public override ParticipantInfo GetInitiatorInfo()
        {
            return InitiatorParticipant;
        }

        public override ParticipantInfo GetDefenderInfo()
        {
            return OpponentParticipant;
        }
    }

    /// <summary>
    /// Has no MessagePackObject attribute, and its flight lists carry no Key. Its Type stays
    /// Espionage, as set by the base constructor.
    /// </summary>
    public class FleetEspionageReport : EspionageReport
    {
        public List<FlightReportInfo> IncomingFlights;

        public List<FlightReportInfo> OutgoingFlights;

        public FleetEspionageReport()
        {
        }

        /// <summary>
        /// A null list prints as 0, the same as an empty one.
        /// </summary>
        public override string ToStringEx()
        {
            return
                base.ToStringEx() +
                $"[FleetEspionageReport: FlightsToHome={((IncomingFlights != null) ? IncomingFlights.Count.ToString() : "0")}, FlightsFromHome={((OutgoingFlights != null) ? OutgoingFlights.Count.ToString() : "0")},";
        }
    }
}
