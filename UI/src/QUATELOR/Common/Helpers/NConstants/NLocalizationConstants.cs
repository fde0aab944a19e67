/*
 * Collects string constants, grouped by screen area, whose values are keys for localized text, so
 * callers pass a constant instead of repeating the literal key. Each value is const, so it is
 * copied into the calling code at compile time, and a change only takes effect in code rebuilt
 * against it. Most keys start with N_, but a few reuse keys outside that scheme, such as Common_,
 * Results_ and BTN_ ones.
 */
namespace QUATELOR.Common.Helpers.NConstants
{
    public static class NLocalizationConstants
    {
        /// <summary>
        /// Unlike the constants below, these two are fragments rather than whole keys. Joined with
        /// other text, UNIT_NAME_PREFIX plus X gives Unit_Name_X, and X plus SHORTHAND_POSTFIX
        /// gives X_shorthand.
        /// </summary>
        public const string SHORTHAND_POSTFIX = "_shorthand";

        public const string UNIT_NAME_PREFIX = "Unit_Name_";

        /// <summary>
        /// Keys for back, gifts and quest lists. All of them use the N_ scheme except CANCEL, which
        /// reuses a Common_ key.
        /// </summary>
        public const string BACK             = "N_Back";
        public const string CANCEL           = "Common_Cancel";
        public const string GIFTS            = "N_Gifts";
        public const string TAKE_GIFTS       = "N_TakeGifts";
        public const string GO_GOAL          = "N_GoGoal";
        public const string TASKS            = "N_Quests_Tasks";
        public const string TASK             = "N_Quests_Task";
        public const string RECOMENDED_TASK  = "N_Quests_Recomended_Task";
        public const string COMPLETED_TASKS  = "N_Quests_Completed_Tasks";
        public const string COMBAT_QUESTS    = "N_Quests_Combat";
        public const string BUILDING_QUESTS  = "N_Quests_Building";
        public const string SCIENCE_QUESTS   = "N_Quests_Science";
        public const string CHEAT_QUESTS     = "N_Quests_Cheat";
        public const string PREMIUM_LIMIT    = "N_PremiumLimit";

        /// <summary>
        /// Fleet construction keys. Every constant ending in _MESSAGE or _WARNING except
        /// FLEET_LOCKED_MESSAGE points at an N_Fleet_MSG_ key rather than a plain N_Fleet_ one.
        /// </summary>
        public const string FLEET_CONSTRUCTION           = "N_Fleet_Construction";
        public const string COMBAT_FLEET                 = "N_Fleet_Combat";
        public const string CIVIL_FLEET                  = "N_Fleet_Civil";
        public const string DEFENSE_FLEET                = "N_Fleet_Defense";
        public const string FLEET_BUILD                  = "N_Fleet_Build";
        public const string FLEET_MAX                    = "N_Fleet_Max";
        public const string FLEET_RAPID_FIRE             = "N_Fleet_RapidFire";
        public const string FLEET_INFO                   = "N_Fleet_Info";
        public const string FLEET_LOCKED_MESSAGE         = "N_Fleet_LockedMessage";
        public const string FLEET_CANCEL_CONSTRUCTION_MESSAGE = "N_Fleet_MSG_CancelConstruction";
        public const string FLEET_SPEEDUP_MESSAGE        = "N_Fleet_MSG_SpeedUp";
        public const string FLEET_QUEUE_LIMIT_MESSAGE    = "N_Fleet_MSG_QueueLimit";
        public const string FLEET_RESOURCES_LIMIT_MESSAGE= "N_Fleet_MSG_ResourcesLimit";
        public const string FLEET_ZERO_SHIPS_WARNING     = "N_Fleet_MSG_ZeroShipsWarning";
        public const string FLEET_PREMIUM_LIMIT_MESSAGE  = "N_Fleet_MSG_PremiumLimit";

        /// <summary>
        /// TWC message keys, all under N_TWC_MSG_.
        /// </summary>
        public const string TWC_CANCEL_RCOVERY           = "N_TWC_MSG_CancelRecovery";
        public const string TWC_ZERO_SHIP_WARNING        = "N_TWC_MSG_ZeroShipsWarning";
        public const string TWC_SPEEDUP                  = "N_TWC_MSG_SpeedUp";
        public const string TWC_INSTANTLY                = "N_TWC_MSG_Instantly";

        /// <summary>
        /// Keys for the send-fleet flow. NEXT reuses Common_NextBtn rather than an N_ key.
        /// </summary>
        public const string SEND_FLEET      = "N_Send_Fleet";
        public const string SELECT_ALL      = "N_Select_All";
        public const string YOUR_FLEET_TITLE= "N_Your_Fleet_Title";
        public const string NEXT            = "Common_NextBtn";
        public const string TARGET          = "N_Target";
        public const string NO_PLANET_INFO  = "N_No_Planet_Info";

        /// <summary>
        /// Keys for spy reports, losses, fleet speed, holds, buffs and sending.
        /// </summary>
        public const string SEND_SPY       = "N_Send_Spy";
        public const string SPY_REPORT     = "N_Spy_Report";
        public const string OLD_SPY_REPORT = "N_Old_Spy_Report";
        public const string YOUR_LOSS      = "N_Your_Loss";
        public const string YOUR_FLEET     = "N_Your_Fleet";
        public const string SPEED          = "N_Speed";
        public const string FEEL_HOLDS     = "N_Feel_Holds";
        public const string BUFFS          = "N_Buffs";
        public const string SEND           = "N_Send";

        public const string NO_FLEET_FOR_MISSION = "N_No_Fleet_For_Mission";
        public const string NO_ENAUGH_AM = "N_NO_ENAUGH_AM";



        /// <summary>
        /// Star gate keys use mixed-case constant names, unlike the upper-case groups above, so
        /// both styles appear when searching for a key.
        /// </summary>
        public const string StarGateCapacity     = "N_StarGateCapacity";
        public const string StarGateSpeedUp      = "N_StarGateSpeedUp";
        public const string StarGateCooldownProcess = "N_StarGateSpeedUp";
        public const string BuildStarGate        = "N_BuildStarGate";
        public const string StarGateFrom         = "N_StarGateFrom";
        public const string StarGateTo           = "N_StarGateTo";
        public const string StarGateHint         = "N_StarGateHint";
        public const string StarGateChange       = "N_StarGateChange";
        public const string StarGateOutput       = "N_StarGateOutput";
        public const string StarGateHeader       = "N_StarGate_Header";
        public const string MCCHeader            = "N_MCC_Header";

        /// <summary>
        /// These reuse keys from other areas, such as SendFleet_Caption, Results_Battle_LeftTotal,
        /// BTN_Map and Common_ProfileBtn, so any screen using the same key shows the same text.
        /// </summary>
        public const string Fleet             = "SendFleet_Caption";
        public const string FleetsInFlight    = "FleetFlight_Caption";
        public const string Bunker            = "N_BFunction_MCC_Bunker";
        public const string OnPlanet          = "N_OnPlanet";
        public const string Ally              = "N_Ally";
        public const string Support           = "N_Support";
        public const string Total             = "Results_Battle_LeftTotal";
        public const string You               = "N_You";
        public const string OnMap             = "BTN_Map";
        public const string Profile           = "Common_ProfileBtn";
    }
}
