/*
 * Holds one resource_flow statistics event: signed deltas and current amounts for metal, poly and
 * am, plus the details of the single reason behind the change. Only the six delta and current
 * amounts have public setters. Every other property has a private setter and is filled by one of
 * the ten SetReason methods, each of which stores its ResourceFlowReason tag and just the fields
 * of that reason. A setter does not clear the fields of other reasons, so Sanitize is what keeps a
 * reused instance from mixing reasons: after the base reset it returns every declared property to
 * zero, null or None.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;


namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class ResourceFlow : GameEvent
    {
        /// <summary>
        /// The internal constructor keeps creation inside this assembly; a new instance has
        /// ResourceFlowReason at its default value until a SetReason method runs.
        /// </summary>
        internal ResourceFlow(){}

        /// <summary>
        /// The type string is the same constant for every reason; the reason itself is held
        /// separately in ResourceFlowReason.
        /// </summary>
        public override sealed string type
        {
            get { return "resource_flow"; }
        }

        /// <summary>
        /// The three deltas are long with i64 keys, so they can be negative; a change of minus 300
        /// metal fits as -300.
        /// </summary>
        [JsonProperty("metal_delta/i64")]
        public long MetalDelta { get; set; }

        [JsonProperty("poly_delta/i64")]
        public long PolyDelta { get; set; }

        [JsonProperty("am_delta/i64")]
        public long AmDelta { get; set; }

        /// <summary>
        /// Current amounts are stored as given; nothing here checks them against the deltas.
        /// </summary>
        [JsonProperty("metal_current/i64")]
        public long MetalCurrent { get; set; }

        [JsonProperty("poly_current/i64")]
        public long PolyCurrent { get; set; }

        [JsonProperty("am_current/i64")]
        public long AmCurrent { get; set; }

        /// <summary>
        /// Each SetReason call overwrites this tag. After two calls only the later reason is
        /// reported, even though both sets of detail fields remain.
        /// </summary>
        public ResourceFlowReason ResourceFlowReason { get; private set; }

        /// <summary>
        /// Resource package keys have no JsonProperty here, and Sanitize resets both to null.
        /// </summary>
        public PackId PackId { get; private set; }

        public QuestId QuestId { get; private set; }

        /// <summary>
        /// Written only by SetReasonPveReward.
        /// </summary>
        [JsonProperty("npc_level/ui16")]
        public ushort NpcLevel { get; private set; }

        [JsonProperty("npc_fleet_power/i64")]
        public long NpcFleetPower { get; private set; }

        /// <summary>
        /// This field and the five after it are written by SetReasonPveReward, SetReasonPvpReward
        /// and SetReasonPvpLost alike.
        /// </summary>
        [JsonProperty("player_current_fleet_power/i64")]
        public long PlayerCurrentFleetPower { get; private set; }

        [JsonProperty("metal_debris_overall/i64")]
        public long MetalDebrisOverall { get; private set; }

        [JsonProperty("poly_debris_overall/i64")]
        public long PolyDebrisOverall { get; private set; }

        [JsonProperty("player_current_fleet_cargo/i64")]
        public long PlayerCurrentFleetCargo { get; private set; }

        [JsonProperty("metal_debris_reward/i64")]
        public long MetalDebrisReward { get; private set; }

        [JsonProperty("poly_debris_reward/i64")]
        public long PolyDebrisReward { get; private set; }

        /// <summary>
        /// Among the setters, only the two PvP ones write the enemy values; the PvE setter leaves
        /// them alone.
        /// </summary>
        [JsonProperty("enemy_level/ui16")]
        public ushort EnemyLevel { get; private set; }

        [JsonProperty("enemy_power/i64")]
        public long EnemyPower { get; private set; }

        [JsonProperty("enemy_current_fleet_power/i64")]
        public long EnemyCurrentFleetPower { get; private set; }

        /// <summary>
        /// The two production setters build this from UnitParams.Id; it is not passed in directly.
        /// </summary>
        public UnitId UnitId { get; private set; }

        [JsonProperty("unit_count/ui32")]
        public uint UnitCount { get; private set; }

        /// <summary>
        /// Written only by SetReasonProduction; the cancel setter fills the current and overall
        /// pair below instead.
        /// </summary>
        [JsonProperty("production_time_sec/i64")]
        public long ProdcutionTimeSec { get; private set; }

        /// <summary>
        /// A byte, so the stored percent is limited to 0 through 255; the ui8 key suffix matches
        /// that width.
        /// </summary>
        [JsonProperty("production_slider_delta_percent/ui8")]
        public byte ProductionSilderDeltaPercent { get; private set; }

        [JsonProperty("production_time_current_sec/i64")]
        public long ProductionTimeCurrentSec { get; private set; }

        [JsonProperty("production_time_overall_sec/i64")]
        public long ProductionTimeOverallSec { get; private set; }

        /// <summary>
        /// SetReasonBuild and SetReasonBuildCancel both write id, level and index; only the cancel
        /// setter writes the two time values.
        /// </summary>
        public BuildingId BuildingId { get; private set; }

        [JsonProperty("building_level/ui32")]
        public ushort BuildingLevel { get; private set; }

        [JsonProperty("building_index/ui16")]
        public ushort BuildingIndex { get; private set; }

        [JsonProperty("building_time_current_sec/i64")]
        public long BuildingTimeCurrentSec { get; private set; }

        [JsonProperty("building_time_overall_sec/i64")]
        public long BuildingTimeOverallSec { get; private set; }

        /// <summary>
        /// Same split as the building group: SetReasonResearch writes id, level and index, and
        /// SetReasonResearchCancel adds the two time values.
        /// </summary>
        public ResearchId ResearchId { get; private set; }

        [JsonProperty("research_level/ui16")]
        public ushort ResearchLevel { get; private set; }

        [JsonProperty("research_index/ui16")]
        public ushort ResearchIndex { get; private set; }

        [JsonProperty("research_time_current_sec/i64")]
        public long ResearchTimeCurrentSec { get; private set; }

        [JsonProperty("research_time_overall_sec/i64")]
        public long ResearchTimeOverallSec { get; private set; }

        /// <summary>
        /// Lost amounts come only from SetReasonPvpLost and reward amounts only from
        /// SetReasonPvpReward. One event holds both groups only if both setters ran without a
        /// Sanitize between them.
        /// </summary>
        [JsonProperty("metal_lost/i64")]
        public long MetalLost { get; private set; }

        [JsonProperty("poly_lost/i64")]
        public long PolyLost { get; private set; }

        [JsonProperty("am_lost/i64")]
        public long AmLost { get; private set; }

        [JsonProperty("metal_reward/i64")]
        public long MetalReward { get; private set; }

        [JsonProperty("poly_reward/i64")]
        public long PolyReward { get; private set; }

        [JsonProperty("am_reward/i64")]
        public long AmReward { get; private set; }

        /// <summary>
        /// Filled only from the daysDelta argument of SetReasonResourcePackage.
        /// </summary>
        [JsonProperty("date_delta_days/i64")]
        public long DateDeltaDays { get; private set; }

        /// <summary>
        /// The production setters write this from the unit's Category; Sanitize resets it to null.
        /// </summary>
        public UnitType UnitType { get; private set; }

        
        /// <summary>
        /// Reason resource package 
        /// </summary>
        public void SetReasonResourcePackage(PackId packId,QuestId questId,long daysDelta)
        {
            // Only the package fields are written; values left by any other setter stay in place.
            ResourceFlowReason = ResourceFlowReason.ResourcePackage;
            PackId = packId;
            QuestId = questId;
            DateDeltaDays = daysDelta;
        }

        /// <summary>
        /// Reason pve reward
        /// </summary>
        public void SetReasonPveReward(ushort npcLevel,
                                       long npcFleetPower,
                                       long playerCurrentFleetPower,
                                       long metalDebrisOverall,
                                       long polyDebrisOverall,
                                       long playerCurrentFleetCargo,
                                       long metalDebrisReward,
                                       long polyDebrisReward)
        {
            // The enemy, lost and reward fields are left untouched, so they keep any earlier
            // values.
            ResourceFlowReason = ResourceFlowReason.PveReward;
            NpcLevel = npcLevel;
            NpcFleetPower = npcFleetPower;
            PlayerCurrentFleetPower = playerCurrentFleetPower;
            MetalDebrisOverall = metalDebrisOverall;
            PolyDebrisOverall = polyDebrisOverall;
            PlayerCurrentFleetCargo = playerCurrentFleetCargo;
            MetalDebrisReward = metalDebrisReward;
            PolyDebrisReward = polyDebrisReward;
        }

        /// <summary>
        /// Reason pvp reward
        /// </summary>
        public void SetReasonPvpReward(long playerCurrentFleetPower,
                                       long metalDebrisOverall,
                                       long polyDebrisOverall,
                                       long playerCurrentFleetCargo,
                                       long metalDebrisReward,
                                       long polyDebrisReward,
                                       ushort enemyLevel,
                                       long enemyPower,
                                       long enemyCurrentFleetPower,
                                       long metalReward,
                                       long polyReward,
                                       long amReward)
        {
            // The argument list differs from SetReasonPvpLost only in the last three values, which
            // here go to the reward amounts.
            ResourceFlowReason = ResourceFlowReason.PvpReward;
            PlayerCurrentFleetPower = playerCurrentFleetPower;
            MetalDebrisOverall = metalDebrisOverall;
            PolyDebrisOverall = polyDebrisOverall;
            PlayerCurrentFleetCargo = playerCurrentFleetCargo;
            MetalDebrisReward = metalDebrisReward;
            PolyDebrisReward = polyDebrisReward;
            EnemyLevel = enemyLevel;
            EnemyPower = enemyPower;
            EnemyCurrentFleetPower = enemyCurrentFleetPower;
            MetalReward = metalReward;
            PolyReward = polyReward;
            AmReward = amReward;
        }

        /// <summary>
        /// Reason pvp loose
        /// </summary>
        public void SetReasonPvpLost(long playerCurrentFleetPower,
                                    long metalDebrisOverall,
                                    long polyDebrisOverall,
                                    long playerCurrentFleetCargo,
                                    long metalDebrisReward,
                                    long polyDebrisReward,
                                    ushort enemyLevel,
                                    long enemyPower,
                                    long enemyCurrentFleetPower,
                                    long metalLost,
                                    long polyLost,
                                    long amLost)
        {
            // Shared and enemy fields are set exactly as in SetReasonPvpReward. The final three
            // arguments go to the lost amounts, and the reward amounts keep whatever they held.
            ResourceFlowReason = ResourceFlowReason.PvpLoose;
            PlayerCurrentFleetPower = playerCurrentFleetPower;
            MetalDebrisOverall = metalDebrisOverall;
            PolyDebrisOverall = polyDebrisOverall;
            PlayerCurrentFleetCargo = playerCurrentFleetCargo;
            MetalDebrisReward = metalDebrisReward;
            PolyDebrisReward = polyDebrisReward;
            EnemyLevel = enemyLevel;
            EnemyPower = enemyPower;
            EnemyCurrentFleetPower = enemyCurrentFleetPower;
            MetalLost = metalLost;
            PolyLost = polyLost;
            AmLost = amLost;
        }

        /// <summary>
        /// Reason production
        /// </summary>
        public void SetReasonProduction(UnitParams unit,
                                        uint unitCount,
                                        long prodcutionTimeSec,
                                        byte productionSilderDeltaPercent)
        {
            // unit must not be null, since its Id and Category are read below.
            ResourceFlowReason = ResourceFlowReason.Production;
            UnitId = StringEnum.Create<UnitId>(unit.Id);
            // UnitType is made from the text that Category.ToString returns, so it follows that
            // text rather than a separate id.
            UnitType = StringEnum.Create<UnitType>(unit.Category.ToString());
            UnitCount = unitCount;
            ProdcutionTimeSec = prodcutionTimeSec;
            ProductionSilderDeltaPercent = productionSilderDeltaPercent;
        }

        /// <summary>
        /// Reason production cancel
        /// </summary>
        public void SetReasonProductionCancel(UnitParams unit,
                                              uint unitCount,
                                              long productionTimeCurrentSec,
                                              long productionTimeOverallSec)
        {
            // Shares the unit fields and count with SetReasonProduction but stores the current and
            // overall times; ProdcutionTimeSec and the slider percent are not written.
            ResourceFlowReason = ResourceFlowReason.ProductionCancel;
            UnitId = StringEnum.Create<UnitId>(unit.Id);
            UnitType = StringEnum.Create<UnitType>(unit.Category.ToString());
            UnitCount = unitCount;
            ProductionTimeCurrentSec = productionTimeCurrentSec;
            ProductionTimeOverallSec = productionTimeOverallSec;
        }

        /// <summary>
        /// Reason build
        /// </summary>
        public void SetReasonBuild(BuildingId buildingId,
                                   ushort buildingLevel,
                                   ushort buildingIndex)
        {
            // The building time fields are not written here, so they keep values from any earlier
            // cancel call.
            ResourceFlowReason = ResourceFlowReason.Build;
            BuildingId = buildingId;
            BuildingLevel = buildingLevel;
            BuildingIndex = buildingIndex;
        }

        /// <summary>
        /// Reason build cancel
        /// </summary>
        public void SetReasonBuildCancel(BuildingId buildingId,
                                         ushort buildingLevel,
                                         ushort buildingIndex,
                                         long buildingTimeCurrentSec,
                                         long buildingTimeOverallSec)
        {
            // Writes the same three building fields as SetReasonBuild plus both time values.
            ResourceFlowReason = ResourceFlowReason.BuildCancel;
            BuildingId = buildingId;
            BuildingLevel = buildingLevel;
            BuildingIndex = buildingIndex;
            BuildingTimeCurrentSec = buildingTimeCurrentSec;
            BuildingTimeOverallSec = buildingTimeOverallSec;
        }

        /// <summary>
        /// Reason research
        /// </summary>
        public void SetReasonResearch(ResearchId researchId,
                                      ushort researchLevel,
                                      ushort researchIndex)
        {
            // The research time fields are left as they were.
            ResourceFlowReason = ResourceFlowReason.Research;
            ResearchId = researchId;
            ResearchLevel = researchLevel;
            ResearchIndex = researchIndex;
        }

        /// <summary>
        /// Reason research cancel
        /// </summary>
        public void SetReasonResearchCancel(ResearchId researchId,
                                            ushort researchLevel,
                                            ushort researchIndex,
                                            long researchTimeCurrentSec,
                                            long researchTimeOverallSec)
        {
            // Writes the same three research fields as SetReasonResearch plus both time values.
            ResourceFlowReason = ResourceFlowReason.ResearchCancel;
            ResearchId = researchId;
            ResearchLevel = researchLevel;
            ResearchIndex = researchIndex;
            ResearchTimeCurrentSec = researchTimeCurrentSec;
            ResearchTimeOverallSec = researchTimeOverallSec;
        }

        public override void Sanitize()
        {
            // The base reset runs first. Then all 44 settable properties of this class are
            // cleared, including the six public amounts that no SetReason method touches.
            base.Sanitize();
            
            MetalDelta = 0;
            PolyDelta = 0;
            AmDelta = 0;
            MetalCurrent = 0;
            PolyCurrent = 0;
            AmCurrent = 0;
            // With the tag at None, a sanitized event reports no reason until a SetReason method
            // is called again.
            ResourceFlowReason = ResourceFlowReason.None;
            PackId = null;
            QuestId = null;
            NpcLevel = 0;
            NpcFleetPower = 0;
            PlayerCurrentFleetPower = 0;
            MetalDebrisOverall = 0;
            PolyDebrisOverall = 0;
            PlayerCurrentFleetCargo = 0;
            MetalDebrisReward = 0;
            PolyDebrisReward = 0;
            EnemyLevel = 0;
            EnemyPower = 0;
            EnemyCurrentFleetPower = 0;
            UnitId = null;
            UnitCount = 0;
            ProdcutionTimeSec = 0;
            ProductionSilderDeltaPercent = 0;
            ProductionTimeCurrentSec = 0;
            ProductionTimeOverallSec = 0;
            BuildingId = null;
            BuildingLevel = 0;
            BuildingIndex = 0;
            BuildingTimeCurrentSec = 0;
            BuildingTimeOverallSec = 0;
            ResearchId = null;
            ResearchLevel = 0;
            ResearchIndex = 0;
            ResearchTimeCurrentSec = 0;
            ResearchTimeOverallSec = 0;
            MetalLost = 0;
            PolyLost = 0;
            PolyReward = 0;
            MetalReward = 0;
            AmLost = 0;
            AmReward = 0;
            DateDeltaDays = 0;
            UnitType = null;
        }
    }
}
