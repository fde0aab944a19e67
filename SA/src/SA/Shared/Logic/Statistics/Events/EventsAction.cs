/*
 * Builds one "events_action" analytics record that covers several kinds of game action. A caller
 * picks the kind by calling one Set method, which writes EventType and that kind's fields. Most
 * fields have private setters, so only the Set methods or Sanitize can change them. Challenge,
 * league, points and milestone fields have public setters and are assigned directly. Sanitize puts
 * every field back to None, null or zero so the object can be reused. Each JSON name ends in a
 * suffix that matches its C# type, as ushort is written with ui16 and ulong with ui64.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using Newtonsoft.Json;
using GalaxyNpcFaction = SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Multi-purpose event. Call one Set method per use; each sets EventType and only the fields
    /// for that kind.
    /// </summary>
    public class EventsAction : GameEvent
    {
        public EventsAction()
        { }

        /// <summary>
        /// Fixed event name returned for every instance, whichever Set method ran last.
        /// </summary>
        public override string type => "events_action";

        /// <summary>
        /// Its setter is private, so it holds the kind chosen by the last Set method called, or
        /// None after Sanitize.
        /// </summary>
        public EventType EventType { get; private set; }

        /// <summary>
        /// No Set method writes this, so callers assign it directly, and Sanitize resets it to
        /// None.
        /// </summary>
        public ChallengeType ChallengeType { get; set; }

        public NpcFaction NpcType { get; private set; }

        public UnitId UnitId { get; private set; }

        public UpgradeTargetType UpgradeTargetType { get; private set; }

        /// <summary>
        /// League id, both point totals and milestone have no Set method, so callers fill them
        /// directly for league or challenge events.
        /// </summary>
        [JsonProperty("league_id/ui16")]
        public ushort LeagueId { get; set; }

        [JsonProperty("points_acquired/ui64")]
        public ulong PointsAcquired { get; set; }

        [JsonProperty("points_current/ui64")]
        public ulong PointsCurrent { get; set; }

        [JsonProperty("milestone/ui16")]
        public ushort Milestone { get; set; }

        /// <summary>
        /// Written by SetPve and SetPvp only, so other kinds report it as zero after a Sanitize.
        /// </summary>
        [JsonProperty("target_power/ui64")]
        public ulong TargetPower { get; private set; }

        [JsonProperty("target_level/ui16")]
        public ushort TargetLevel { get; private set; }

        [JsonProperty("production_time_sec/ui32")]
        public uint ProductionTimeSec { get; private set; }

        [JsonProperty("repair_time_sec/ui32")]
        public uint RepairTimeSec { get; private set; }

        /// <summary>
        /// Written by the upgrade, repair and construction methods alike, so its meaning depends on
        /// EventType.
        /// </summary>
        [JsonProperty("metal_flow/ui64")]
        public ulong MetalFlow { get; private set; }

        [JsonProperty("poly_flow/ui64")]
        public ulong PolyFlow { get; private set; }

        [JsonProperty("am_flow/ui64")]
        public ulong AmFlow { get; private set; }

        [JsonProperty("unit_count/ui32")]
        public uint UnitCount { get; private set; }

        [JsonProperty("unit_power/ui64")]
        public ulong UnitPower { get; private set; }

        [JsonProperty("ship_power/ui64")]
        public ulong ShipPower { get; private set; }

        [JsonProperty("upgrade_time_sec/ui32")]
        public uint UpgradeTimeSec { get; private set; }

        [JsonProperty("repair_time_skipped/ui32")]
        public uint RepairTimeSkipped { get; private set; }

        [JsonProperty("upgrade_time_skipped/ui32")]
        public uint UpgradeTimeSkipped { get; private set; }

        [JsonProperty("production_time_skipped/ui32")]
        public uint ProductionTimeSkipped { get; private set; }

        /// <summary>
        /// An empty or null upgradeEntity leaves UpgradeTargetType null.
        /// </summary>
        public void SetBaseUpgrade(string upgradeEntity, uint upgradeTime, uint timeSkipped, ulong metal, ulong poly, ulong am)
        {
            EventType = EventType.BaseUpgrade;

            UpgradeTimeSec = upgradeTime;
            MetalFlow = metal;
            PolyFlow = poly;
            AmFlow = am;

            UpgradeTargetType = StringEnum.Create<UpgradeTargetType>(upgradeEntity);

            UpgradeTimeSkipped = timeSkipped;
        }

        /// <summary>
        /// Repairs use metal only; the poly and antimatter flows stay as they were.
        /// </summary>
        public void SetUnitRepair(uint repairTime, uint timeSkipped, ulong metal, ulong shipPower)
        {
            EventType = EventType.UnitRepair;

            RepairTimeSec = repairTime;
            MetalFlow = metal;
            RepairTimeSkipped = timeSkipped;
            ShipPower = shipPower;
        }

        /// <summary>
        /// An empty or null unitId leaves UnitId null.
        /// </summary>
        public void SetUnitConstruction(string unitId, uint productionTime, uint timeSkipped, ulong metal, ulong poly, ulong am, ulong unitPower, uint unitCount)
        {
            EventType = EventType.UnitConstruction;

            ProductionTimeSec = productionTime;
            MetalFlow = metal;
            PolyFlow = poly;
            AmFlow = am;
            ProductionTimeSkipped = timeSkipped;
            UnitPower = unitPower;
            UnitCount = unitCount;

            // Other fields are written before this conversion, so EventType and the numbers are
            // already set even when UnitId ends up null.
            UnitId = StringEnum.Create<UnitId>(unitId);
        }

        /// <summary>
        /// Maps the world faction onto the analytics enum; unlisted factions leave NpcType
        /// unchanged.
        /// </summary>
        public void SetPve(ulong targetPower, GalaxyNpcFaction npcType, ushort npcLevel)
        {
            EventType = EventType.Pve;
            TargetPower = targetPower;
            TargetLevel = npcLevel;
            // For example, a faction other than Metal, Polymer or Antimatter reports None after
            // Sanitize, or an older faction if Sanitize was skipped.
            switch (npcType)
            {
                case GalaxyNpcFaction.Metal:
                    NpcType = PdEnums.NpcFaction.Metal;
                    break;
                case GalaxyNpcFaction.Polymer:
                    NpcType = PdEnums.NpcFaction.Polymer;
                    break;
                case GalaxyNpcFaction.Antimatter:
                    NpcType = PdEnums.NpcFaction.Antimatter;
                    break;
            }
        }

        /// <summary>
        /// PvP records only target power, and TargetLevel and NpcType are left untouched.
        /// </summary>
        public void SetPvp(ulong targetPower)
        {
            EventType = EventType.Pvp;
            TargetPower = targetPower;
        }

        /// <summary>
        /// Only the kind is marked here, so any field from an earlier event survives unless
        /// Sanitize ran first.
        /// </summary>
        public void SetMccUpgrade()
        {
            EventType = EventType.MccUpgrade;
        }

        /// <summary>
        /// Like SetMccUpgrade, only EventType changes and every other field keeps its current
        /// value.
        /// </summary>
        public void SetPowerIncrease()
        {
            EventType = EventType.PowerIncrease;
        }

        /// <summary>
        /// Each Set method fills only some fields, so a full reset is needed before reuse to keep
        /// old values out of the next event.
        /// </summary>
        public override void Sanitize()
        {
            // The base reset runs first, so the shared event fields are cleared along with this
            // class's own.
            base.Sanitize();
            EventType = EventType.None;
            ChallengeType = ChallengeType.None;
            NpcType = NpcFaction.None;
            // The two string-enum fields go back to null, which is also what StringEnum.Create
            // yields for an empty or null id.
            UnitId = null;
            UpgradeTargetType = null;
            LeagueId = 0;
            PointsAcquired = 0;
            PointsCurrent = 0;
            Milestone = 0;
            TargetPower = 0;
            TargetLevel = 0;
            ProductionTimeSec = 0;
            RepairTimeSec = 0;
            MetalFlow = 0;
            PolyFlow = 0;
            AmFlow = 0;
            UnitCount = 0;
            UnitPower = 0;
            ShipPower = 0;
            UpgradeTimeSec = 0;
            RepairTimeSkipped = 0;
            UpgradeTimeSkipped = 0;
            ProductionTimeSkipped = 0;
        }
    }
}
