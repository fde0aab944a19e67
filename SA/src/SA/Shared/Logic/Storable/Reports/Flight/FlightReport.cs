/*
 * Defines the abstract base for flight reports and two concrete types. The base adds the flight id
 * at key 3 and requires each subclass to supply initiator and defender participant info.
 * FlightReportInfo is a serializable copy of a flight's visible details; it satisfies the flight
 * interfaces through derived members that are not serialized. MissionImpossibleReport holds only a
 * flight id and an error code, and has no participants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using Newtonsoft.Json;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Reports.Flight
{
    [MessagePackObject(false)]
    public sealed class FlightReportInfo : IFlight, IFlightBasicInfo
    {
        public FlightReportInfo() { }

        /// <summary>
        /// Home and target are aliases for PlanetFrom and PlanetTo; JsonIgnore and IgnoreMember
        /// keep these aliases out of both JSON and MessagePack output.
        /// </summary>
        [JsonIgnore]
        [IgnoreMember]
        public PlanetId HomePlanetId => PlanetFrom;

        [JsonIgnore]
        [IgnoreMember]
        public PlanetId TargetPlanetId => PlanetTo;

        [Key(0)]
        public FlightStatusType Status { get; set; }

        /// <summary>
        /// Always true, flagging every instance as a copy.
        /// </summary>
        [JsonIgnore]
        [IgnoreMember]
        public bool Fake => true;

        /// <summary>
        /// A copy shown to others has no stored form; only a player's own flights are saved.
        /// </summary>
        public FlightInfoBase ToInfo()
        {
            throw new NotSupportedException("A flight copy cannot be stored");
        }

        /// <summary>
        /// Sums the Value of each Units entry, so entries of 3 and 5 give 8. Enumerable.Sum throws
        /// ArgumentNullException when Units is null.
        /// </summary>
        [JsonIgnore]
        [IgnoreMember]
        public int UnitsCount => Units.Sum(x => x.Value);

        [Key(1)]
        public FlightMissionType Mission { get; set; }

        [Key(2)]
        public int Id { get; set; }

        [Key(3)]
        public DateTime TimeFlightStarted { get; set; }

        [Key(4)]
        public DateTime TimeFlightEnded { get; set; }

        [Key(5)]
        public PlanetId PlanetFrom { get; set; }

        [Key(6)]
        public PlanetId PlanetTo { get; set; }

        [Key(7)]
        public List<EntityInfo> Units { get; set; }

        [Key(8)]
        public String HomeAvatarUrl { get; set; }

        [Key(9)]
        public String TargetAvatarUrl { get; set; }
    }

    [MessagePackObject(false)]
    public sealed class MissionImpossibleReport : FlightReport
    {
        public MissionImpossibleReport()
        {
            Type = ReportType.Impossible;
        }

        /// <summary>
        /// The object initializer runs the parameterless constructor, so Type is still set to
        /// Impossible.
        /// </summary>
        public static MissionImpossibleReport Create(int flightId, MissionImpossibleCode code)
        {
            return new MissionImpossibleReport
            {
                FlightId = flightId,
                ErrorCode = code
            };
        }

        [Key(4)]
        public MissionImpossibleCode ErrorCode { get; set; }

        /// <summary>
        /// Both participant getters return null, so callers must handle a report without
        /// participants.
        /// </summary>
        public override ParticipantInfo GetInitiatorInfo()
        {
            return null;
        }

        public override ParticipantInfo GetDefenderInfo()
        {
            return null;
        }
    }

    /// <summary>
    /// Subclasses place their own members from key 4 up.
    /// </summary>
    public abstract class FlightReport : Report
    {
        protected FlightReport() { }

        [Key(3)]
        public int FlightId { get; set; }

        public abstract ParticipantInfo GetInitiatorInfo();

        public abstract ParticipantInfo GetDefenderInfo();

        /// <summary>
        /// Adds type, creation time, id and read flag to the base text and ends with a newline, so
        /// subclass text starts on the next line.
        /// </summary>
        public override string ToStringEx()
        {
            return base.ToStringEx() +
                   $"[Report: Type={Type}, UTC={TimeCreatedUTC}, Number={Id}, IsUnread={IsUnread}" +
                   Environment.NewLine;
        }
    }
}
