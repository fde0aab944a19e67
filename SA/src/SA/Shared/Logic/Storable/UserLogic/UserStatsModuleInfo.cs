using System;
#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Stats counters all start at zero and flags start at false.
    /// </summary>
    [MessagePackObject]
    public sealed class UserStatsModuleInfo
    {
        #region Êîíñòðóêòîðû

        /// <summary>
        /// Empty constructor required for MessagePack to create the object.
        /// </summary>
        public UserStatsModuleInfo()
        {
        }

        #endregion

        #region Ïåðåìåííûå è ñâîéñòâà

        /// <summary>
        /// Êîëè÷åñòâî ïîáåä â ïëàíåòàðíîì ðåæèìå.
        /// </summary>
        [Key(0)]
        public int WinsCount { get; set; }

        /// <summary>
        /// Êîëè÷åñòâî ïîðàæåíèé â ïëàíåòàðíîì ðåæèìå.
        /// </summary>
        [Key(1)]
        public int DefeatsCount { get; set; }

        /// <summary>
        /// Some statistic info (like sum of destoyed structures for all time etc.)
        /// </summary>
        [Key(2)]
        public System.Collections.Generic.IDictionary<byte, uint> MissionCounters { get; set; }

        /// <summary>
        /// Charity flag
        /// </summary>
        [Key(3)]
        public bool Donated { get; set; }

        /// <summary>
        /// Cheat usage flag
        /// </summary>
        [Key(4)]
        public bool UsedCheat { get; set; }

        /// <summary>
        /// Defines whether player received reward for rate our game in app store (graphics)
        /// </summary>
        [Key(5)]
        public bool RateGraphicsRewardReceived { get; set; }

        /// <summary>
        /// Defines whether player received reward for rate our game in app store (gameplay)
        /// </summary>
        [Key(6)]
        public bool RateGameplayRewardReceived { get; set; }

        /// <summary>
        /// Return aggressive time
        /// </summary>
        [Key(7)]
        public DateTime LastAggressiveActionTime { get; set; }
        /// <summary>
        /// Defines whether player watched breaking news in merged world
        /// </summary>
        [Key(8)]
        public bool MergeBreakingNewsSeen { get; set; }

        /// <summary>
        /// Defines whether player watched news in merged world
        /// </summary>
        [Key(9)]
        public bool MergeNewsSeen { get; set; }

        /// <summary>
        /// Defines whether player visited Facebook group
        /// </summary>
        [Key(10)]
        public bool FaceBookGroupVisited { get; set; }

        /// <summary>
        /// Sum time that player played game (cumulative, not per session)
        /// </summary>
        [Key(11)]
        public TimeSpan SumPlayedTime { get; set; }

        /// <summary>
        /// Expected loyalty points
        /// </summary>
        [Key(12)]
        public int ExpectedLoyalty { get; set; }

        #endregion
    }
}
