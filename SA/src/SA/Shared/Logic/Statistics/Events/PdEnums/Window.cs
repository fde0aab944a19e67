 /*
  * Lists the client windows an analytics event can name, each paired through EnumMember with the
  * lowercase snake_case string written for it. The underlying type is UInt16, and members get
  * implicit numbers from zero in declaration order. The numeric form and the string form are
  * therefore two separate identities of each window.
  */
 using System;
 using SA.Shared.Logic.Utilities;
 using System.Runtime.Serialization;
 
 namespace SA.Shared.Logic.Statistics.Events.PdEnums {
      /// <summary>
      /// Member names and wire strings differ in places, for example HyperBunker is sent as
      /// "bunker". Search by the EnumMember value when matching analytics data. Values are
      /// positional, so reordering changes every following number.
      /// </summary>
      [DisplayEnumName ("window/pd16")]
      public enum Window : UInt16 {
           /// <summary>
           /// None is 0, which is also the default of any Window field that was never set, so an
           /// unset window reads as "none".
           /// </summary>
           [EnumMember (Value = @"none")]
           None,
           [EnumMember (Value = @"base")]
           Base,
           [EnumMember (Value = @"building")]
           Building,
           /// <summary>
           /// Technology and Technologies are distinct members with distinct strings, and the same
           /// singular/plural split exists for Quest/Quests and Report/Reports, so matches must be
           /// exact.
           /// </summary>
           [EnumMember (Value = @"technology")]
           Technology,
           [EnumMember (Value = @"technologies")]
           Technologies,
           [EnumMember (Value = @"messenger")]
           Messenger,
           [EnumMember (Value = @"fleet_construction")]
           FleetConstruction,
           [EnumMember (Value = @"shop")]
           Shop,
           [EnumMember (Value = @"boost_categories")]
           BoostCategories,
           [EnumMember (Value = @"boosts")]
           Boosts,
           [EnumMember (Value = @"bunker")]
           HyperBunker,
           [EnumMember (Value = @"quest")]
           Quest,
           [EnumMember (Value = @"quests")]
           Quests,
           [EnumMember (Value = @"fleet_send")]
           FleetSend,
           /// <summary>
           /// Twc is written as "twc", and the windows related to it further down
           /// (TwcCurrentRepair, TwcPartialWarp, TwcWarpLost) keep the "twc_" prefix in both name
           /// and string.
           /// </summary>
           [EnumMember (Value = @"twc")]
           Twc,
           [EnumMember (Value = @"global_map")]
           GlobalMap,
           [EnumMember (Value = @"planet_register")]
           PlanetRegister,
           [EnumMember (Value = @"report")]
           Report,
           /// <summary>
           /// StarGate is written as the single word "stargate", although its member name has two
           /// capitalized parts.
           /// </summary>
           [EnumMember (Value = @"stargate")]
           StarGate,
           [EnumMember (Value = @"mcc")]
           Mcc,
           /// <summary>
           /// The string splits "speed_up" where the member name writes Speedup as one word.
           /// </summary>
           [EnumMember (Value = @"speed_up_context")]
           SpeedupContext,
           [EnumMember (Value = @"resources_context")]
           ResourcesContext,
           [EnumMember (Value = @"events")]
           Events,
           /// <summary>
           /// The corporation windows use a "corporation_" prefix in their strings, but
           /// RecommendedCorporations, added later in the list, does not follow that pattern.
           /// </summary>
           [EnumMember (Value = @"corporation_main")]
           CorporationMain,
           [EnumMember (Value = @"login")]
           Login,
           [EnumMember (Value = @"cheats")]
           Cheats,
           [EnumMember (Value = @"promo_action")]
           PromoAction,
           [EnumMember (Value = @"corporation_lobby")]
           CorporationLobby,
           [EnumMember (Value = @"corporation_creation")]
           CorporationCreation,
           [EnumMember (Value = @"corporation_flag_selection")]
           CorporationFlagSelection,
           [EnumMember (Value = @"corporation_selection")]
           CorporationSelection,
           [EnumMember (Value = @"recommended_corporations")]
           RecommendedCorporations,
           [EnumMember (Value = @"corporation_members")]
           CorporationMembers,
           [EnumMember (Value = @"corporation_member_management")]
           CorporationMemberManagement,
           [EnumMember (Value = @"corporation_battles")]
           CorporationBattles,
           [EnumMember (Value = @"league")]
           League,
           [EnumMember (Value = @"subsequents")]
           Subsequents,
           [EnumMember (Value = @"unit_info")]
           UnitInfo,
           [EnumMember (Value = @"nickname_change")]
           NicknameChange,
           [EnumMember (Value = @"corporation_region_selection")]
           CorporationRegionSelection,
           [EnumMember (Value = @"corporation_power_selection")]
           CorporationPowerSelection,
           [EnumMember (Value = @"corporation_news_edit")]
           CorporationNewsEdit,
           [EnumMember (Value = @"player_settings")]
           PlayerSettings,
           [EnumMember (Value = @"chat_moderation")]
           ChatModeration,
           [EnumMember (Value = @"share_link")]
           ShareLink,
           [EnumMember (Value = @"twc_current_repair")]
           TwcCurrentRepair,
           [EnumMember (Value = @"twc_partial_warp")]
           TwcPartialWarp,
           [EnumMember (Value = @"twc_warp_lost")]
           TwcWarpLost,
           [EnumMember (Value = @"espionage_info")]
           EspionageInfo,
           [EnumMember (Value = @"league_reward")]
           LeagueReward,
           [EnumMember (Value = @"league_get_reward")]
           LeagueGetReward,
           [EnumMember (Value = @"event_rules")]
           EventRules,
           [EnumMember (Value = @"event_corp_ratings")]
           EventCorpRatings,
           [EnumMember (Value = @"reward_center")]
           RewardCenter,
           [EnumMember (Value = @"promo_reward")]
           PromoReward,
           [EnumMember (Value = @"rally")]
           Rally,
           [EnumMember (Value = @"rally_list")]
           RallyList,
           /// <summary>
           /// Reports is the last member, so appending new windows after it leaves every existing
           /// number unchanged.
           /// </summary>
           [EnumMember (Value = @"reports")]
           Reports
      }
 }
