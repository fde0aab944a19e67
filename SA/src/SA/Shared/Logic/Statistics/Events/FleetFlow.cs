using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Changes to a fleet, grouped by FleetFlowReason; each Set method writes the reason together
    /// with only the fields that belong to it.
    /// </summary>
    public sealed class FleetFlow : GameEvent
    {
        internal FleetFlow() { }

        public override string type
        {
            get { return "fleet_flow"; }
        }

        /// <summary>
        ///     power of the twc A after an operation for example: A after a 800 B twc, Bread = 1122 (A1122).
        /// </summary>
        [JsonProperty("fleet_power_delta/i64")]
        public long FleetPowerDelta { get; set; }

        /// <summary>
        ///     the current colone number ( max alowed)
        /// </summary>
        [JsonProperty("current_colony_num/ui8")]
        public byte CurrentColonyNum { get; set; }

        /// <summary>
        ///     the units in the fleet
        /// </summary>
        public Units Units { get; set; }

        /// <summary>
        ///     the reason of the fleet_flow event, it's a fleetFlow reason enum.
        /// </summary>
        public FleetFlowReason FleetFlowReason { get; private set; }

        /// <summary>
        ///     the metal amount paid for the fleet battle power
        /// </summary>
        [JsonProperty("metal_fleet_price/ui64")]
        public ulong MetalFleetPrice { get; private set; }

        /// <summary>
        ///     the poly amount paid for the fleet battle power
        /// </summary>
        [JsonProperty("poly_fleet_price/ui64")]
        public ulong PolyFleetPrice { get; private set; }

        /// <summary>
        ///     the amount of dark matter paid for the fleet battle power
        /// </summary>
        [JsonProperty("am_fleet_price/ui64")]
        public ulong AmFleetPrice { get; private set; }

        /// <summary>
        ///     max( 0, time value for the revive timer in sec )
        /// </summary>
        [JsonProperty("revive_time_sec/i64")]
        public long ReviveTimeSec { get; private set; }

        /// <summary>
        ///     the delta of the metal resource amount
        /// </summary>
        [JsonProperty("metal_flow/i64")]
        public long MetalFlow { get; private set; }

        /// <summary>
        ///     the delta of the poly resource amount
        /// </summary>
        [JsonProperty("poly_flow/i64")]
        public long PolyFlow { get; private set; }

        /// <summary>
        ///     the delta of the dark matter product amount
        /// </summary>
        [JsonProperty("am_flow/i64")]
        public long AmFlow { get; private set; }

        /// <summary>
        ///     id of the scarcity quest
        /// </summary>
        public QuestId QuestId { get; private set; }

        /// <summary>
        ///     the difftime in day between the day that the user submited the quest and the day it got the reward
        /// </summary>
        [JsonProperty("quest_submit_date_delta/ui32")]
        public uint QuestSubmitDateDelta { get; private set; }

        /// <summary>
        ///     the time left on production
        /// </summary>
        [JsonProperty("production_time_sec/i64")]
        public long ProductionTimeSec { get; private set; }

        /// <summary>
        ///     the number of day left to unlock the unit ( enum of credits paid here )
        /// </summary>
        [JsonProperty("days_to_unlock/ui32")]
        public uint DaysToUnlock { get; private set; }

        /// <summary>
        /// Set directly or from a chest id string through SetChestOpen.
        /// </summary>
        public SourceType SourceType { get; set; }

        /// <summary>
        ///     the type of the unit
        /// </summary>
        public UnitType UnitType { get; private set; }

        /// <summary>
        ///     the npc group faction = factionPirate, factionSwarm or factionSynd
        /// </summary>
        public MissionEnvType MissionEnvType { get; set; }

        /// <summary>
        /// the combatantType the user is fighting
        /// </summary>
        public CombatantType CombatantType { get; private set; }

        /// <summary>
        /// The type of the mission
        /// </summary>
        public MissionType MissionType { get; private set; }
        /// <summary>
        /// The result of the action
        /// </summary>
        public FleetActionResult FleetActionResult { get; private set; }

        /// <summary>
        /// Signed flows allow negative deltas, such as a cost of -500 metal next to a gain of +200
        /// poly.
        /// </summary>
        public void SetProductionReason(long metal, long poly, long am, long time)
        {
            FleetFlowReason = FleetFlowReason.Production;
            MetalFlow = metal;
            PolyFlow = poly;
            AmFlow = am;
            ProductionTimeSec = time;
        }

        public void SetTwcEnterReason()
        {
            FleetFlowReason = FleetFlowReason.TwcEnter;
        }

        public void SetTwcMovedReason(ulong metal, ulong poly, ulong am)
        {
            FleetFlowReason = FleetFlowReason.TwcMoved;
            MetalFleetPrice = metal;
            PolyFleetPrice = poly;
            AmFleetPrice = am;
        }

        /// <summary>
        /// Does not touch FleetFlowReason, so a reason set earlier stays in place.
        /// </summary>
        public void SetChestOpen(string chestId)
        {
            SourceType = StringEnum.Create<SourceType>(chestId);
        }

        /// <summary>
        /// Revive reuses the flow fields and leaves ReviveTimeSec at its reset value.
        /// </summary>
        public void SetTwcReviveReason(long metal, long poly, long am)
        {
            FleetFlowReason = FleetFlowReason.TwcRevive;
            MetalFlow = metal;
            PolyFlow = poly;
            AmFlow = am;
        }

        public void SetTwcBonusSlotLockedReason()
        {
            FleetFlowReason = FleetFlowReason.TwcBonustSlotLocked;
        }

        public void SetTwcBonusSlotUnlockedReason()
        {
            FleetFlowReason = FleetFlowReason.TwcBonustSlotUnlocked;
        }

        /// <summary>
        /// DaysToUnlock is unsigned, so 0 is the lowest value it can hold.
        /// </summary>
        public void SetUnitUnlockReason(UnitType type, uint daysToUnlock)
        {
            FleetFlowReason = FleetFlowReason.UnitUnlock;
            UnitType = type;
            DaysToUnlock = daysToUnlock;
        }

        public void SetFleetPackageReason(QuestId questId, uint dateDelta)
        {
            FleetFlowReason = FleetFlowReason.FleetPackage;
            QuestSubmitDateDelta = dateDelta;
            QuestId = questId;
        }

        /// <summary>
        /// The environment, mission, combatant and result are written together under the Encounter
        /// reason.
        /// </summary>
        public void SetEncounter(
            MissionType missionType,
            CombatantType combatantType,
            MissionEnvType env,
            FleetActionResult result
            )
        {
            FleetFlowReason = FleetFlowReason.Encounter;
            MissionEnvType = env;
            MissionType = missionType;
            CombatantType = combatantType;
            FleetActionResult = result;
        }

        /// <summary>
        /// Clears every field, including SourceType, which SetChestOpen sets outside the reason
        /// setters.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();
            FleetPowerDelta = 0L;
            CurrentColonyNum = 0;
            Units = null;
            FleetFlowReason = FleetFlowReason.None;
            MetalFleetPrice = 0L;
            PolyFleetPrice = 0L;
            AmFleetPrice = 0L;
            ReviveTimeSec = 0L;
            MetalFlow = 0L;
            PolyFlow = 0L;
            AmFlow = 0L;
            QuestId = null;
            QuestSubmitDateDelta = 0;
            ProductionTimeSec = 0L;
            MissionEnvType = MissionEnvType.None;
            CombatantType = CombatantType.None;
            MissionType = MissionType.None;
            DaysToUnlock = 0;
            UnitType = default(UnitType);
            FleetActionResult = FleetActionResult.None;
            SourceType = null;
        }
    }
}
