/*
 * Bundles session start data: user info, server time, radar, the user's planets, quests,
 * corporation data, promos, foreign flights, a last report number and a statistics session id,
 * serialized by keys 0 to 9 in that order. UserTopListInfo below is a separate plain holder for a
 * name, corporation, score and score rank, with no MessagePack attributes.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;

#pragma warning disable

namespace SA.Shared.Logic.Transferable
{
    [MessagePackObject()]
    public class StartSessionData
    {
        /// <summary>
        /// The empty constructor leaves every member at its default and serves deserialization.
        /// </summary>
        public StartSessionData()
        {
        }

        /// <summary>
        /// Copies each argument straight into its property; arrays and lists are stored by
        /// reference, so later changes the caller makes to them show through in this object.
        /// </summary>
        public StartSessionData(
            UserInfo userInfo,
            DateTime serverUtc,
            RadarInfo radarInfo,
            GalaxyEntityLoadInfo[] userPlanets,
            UserQuestsModuleInfo questsModule,
            CorporationData corporationData,
            IList<UserPromoFullInfo> promos,
            FlightPublicInfo[] foreignFlights,
            int lastReportNumber,
            string statisticsSessionId)
        {
            UserInfo = userInfo;
            ServerUtc = serverUtc;
            RadarInfo = radarInfo;
            UserPlanets = userPlanets;
            QuestsModule = questsModule;
            CorporationData = corporationData;
            UserPromos = promos;
            ForeignFlights = foreignFlights;
            LastReportNumber = lastReportNumber;
            StatisticsSessionId = statisticsSessionId;
        }

        [Key(0)]
        public UserInfo UserInfo { get; set; }

        [Key(1)]
        public DateTime ServerUtc { get; set; }

        [Key(2)]
        public RadarInfo RadarInfo { get; set; }

        /// <summary>
        /// Arrays and lists keep their element order when serialized, and a null array is written
        /// as nil rather than empty.
        /// </summary>
        [Key(3)]
        public GalaxyEntityLoadInfo[] UserPlanets { get; set; }

        [Key(4)]
        public UserQuestsModuleInfo QuestsModule { get; set; }

        [Key(5)]
        public CorporationData CorporationData { get; set; }

        [Key(6)]
        public IList<UserPromoFullInfo> UserPromos { get; set; }

        [Key(7)]
        public FlightPublicInfo[] ForeignFlights { get; set; }

        /// <summary>
        /// An int, so it reads 0 when the full constructor is not used.
        /// </summary>
        [Key(8)]
        public int LastReportNumber { get; set; }

        [Key(9)]
        public string StatisticsSessionId { get; set; }
    }

    /// <summary>
    /// Public fields without Key attributes; unlike the keyed types above it is not marked for
    /// MessagePack.
    /// </summary>
    public class UserTopListInfo
    {
        public string Name;
        public string Corporation;

        public long Score;
        public int ScoreRank;
    }
}
