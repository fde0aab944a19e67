#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Top-level profile record; module keys 0 to 13 define the wire layout, so new modules must
    /// take new keys.
    /// </summary>
    [MessagePackObject]
    public sealed class UserInfo
    {
        #region Êîíñòðóêòîðû

        /// <summary>
        /// Êîíñòðóêòîð ïî óìîë÷àíèþ.
        /// </summary>
        public UserInfo()
        {
            // Every module is created up front so a new profile never holds a null module
            // reference.
            GameStatsModule = new UserGameStatsModuleInfo();
            // Deserialization may overwrite these with null if the stored data holds null at that
            // key.
            SystemModule = new UserSystemModuleInfo();
            MessengerModule = new UserMessengerModuleInfo();
            StatsModule = new UserStatsModuleInfo();
            PremiumModule = new UserPremiumModuleInfo();
            PlanetsModule = new UserPlanetsModuleInfo();
            TutorialModule = new UserTutorialModuleInfo();
            TechnologiesModule = new UserTechnologiesModuleInfo();
            FlightsModule = new UserFlightsModuleInfo();
            InventoryModule = new UserInventoryModuleInfo();
            // The TWC module type is named UserTwcInfo, unlike the other module types.
            TwcModule = new UserTwcInfo();
            VisualEventsModule = new UserVisualEventsModuleInfo();
            CorporationModule = new UserCorporationModuleInfo();
            // Promo module is created last, matching its highest key, 13.
            PromoModule = new UserPromoModuleInfo();
        }

        #endregion

        #region Ïåðåìåííûå è ñâîéñòâà

        /// <summary>
        /// Êîíòåéíåð äëÿ ìîäóëÿ "Èãðà".
        /// </summary>
        [Key(0)]
        public UserGameStatsModuleInfo GameStatsModule { get; set; }

        /// <summary>
        /// Êîíòåéíåð äëÿ ìîäóëÿ "Ñèñòåìà".
        /// </summary>
        [Key(1)]
        public UserSystemModuleInfo SystemModule { get; set; }

        /// <summary>
        /// Êîíòåéíåð äëÿ ìîäóëÿ "Ìåññåíäæåð".
        /// </summary>
        [Key(2)]
        public UserMessengerModuleInfo MessengerModule { get; set; }

        /// <summary>
        /// Êîíòåéíåð äëÿ ìîäóëÿ "Ñòàòèñòèêà".
        /// </summary>
        [Key(3)]
        public UserStatsModuleInfo StatsModule { get; set; }

        /// <summary>
        /// Êîíòåéíåð äëÿ ìîäóëÿ "Ïðåìèóì".
        /// </summary>
        [Key(4)]
        public UserPremiumModuleInfo PremiumModule { get; set; }

        /// <summary>
        /// Êîíòåéíåð äëÿ ìîäóëÿ "Ïëàíåòû".
        /// </summary>
        [Key(5)]
        public UserPlanetsModuleInfo PlanetsModule { get; set; }

        /// <summary>
        /// Tutorial module container
        /// </summary>
        [Key(6)]
        public UserTutorialModuleInfo TutorialModule { get; set; }

        /// <summary>
        /// Technologies module container
        /// </summary>
        [Key(7)]
        public UserTechnologiesModuleInfo TechnologiesModule { get; set; }

        /// <summary>
        /// Flights module container
        /// </summary>
        [Key(8)]
        public UserFlightsModuleInfo FlightsModule { get; set; }

        /// <summary>
        /// Inventory module container
        /// </summary>
        [Key(9)]
        public UserInventoryModuleInfo InventoryModule { get; set; }

        /// <summary>
        /// TWC module container
        /// </summary>
        [Key(10)]
        public UserTwcInfo TwcModule { get; set; }

        /// <summary>
        /// Visual events module container
        /// </summary>
        [Key(11)]
        public UserVisualEventsModuleInfo VisualEventsModule { get; set; }

        /// <summary>
        /// Gets or sets corporation module container
        /// </summary>
        [Key(12)]
        public UserCorporationModuleInfo CorporationModule { get; set; }

        /// <summary>
        /// Gets or sets promo module container
        /// </summary>
        [Key(13)]
        public UserPromoModuleInfo PromoModule { get; set; }

        #endregion
    }
}
