using Newtonsoft.Json;
using System.Collections.Generic;
using SA.Shared.Logic.Storable.UserLogic;
using System.Linq;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Расходование премиума
    /// </summary>
    public sealed class PremFlow : Abstract.GameEvent
    {
        /// <summary>
        /// The constructor is internal, so instances are created only inside this assembly, and
        /// reuse relies on Sanitize clearing the event between sends.
        /// </summary>
        internal PremFlow()
        {
        }

        /// <inheritdoc />
        public override string type => "prem_flow";

        /// <summary>
        /// Кол-во кредитов общее бесплатные
        /// </summary>
        [JsonProperty("credits_overall_free/ui32")]
        public uint CreditsOverallFree { get; set; }

        /// <summary>
        /// Кол-во кредитов общее купленные
        /// </summary>
        [JsonProperty("credits_overall_spent/ui32")]
        public uint CreditsOverallSpent { get; set; }

        /// <summary>
        /// Кол-во кредитов общее всего
        /// </summary>
        [JsonProperty("credits_overall/ui32")]
        public uint CreditsOverall { get; set; }

        /// <summary>
        /// Кол-во кредитов доход
        /// </summary>
        [JsonProperty("credits_income/ui32")]
        public uint CreditsIncome { get; set; }

        /// <summary>
        /// Кол-во кредитов расход
        /// </summary>
        [JsonProperty("credits_outcome/ui32")]
        public uint CreditsOutcome { get; set; }

        /// <summary>
        /// За что 
        /// </summary>
        public TdEnums.PremFlowReason PremFlowReason { get; private set; }

        //
        // Зависят от PremFlowReason
        // 

        /// <summary>
        /// ID оффера, только если PremFlowReason = RealBuy
        /// </summary>
        public PdEnums.OfferId OfferId { get; private set; }

        /// <summary>
        /// Если PremFlowReason = StoreBuy или ContextBuy
        /// </summary>
        public PdEnums.PackId PackId { get; private set; }

        /// <summary>
        /// Если PremFlowReason = StoreBuy и отсутствует packId
        /// </summary>
        [JsonProperty("item_count/ui32")]
        public uint ItemCount { get; private set; }

        /// <summary>
        /// Если PremFlowReason = StoreBuy и отсутствует packId
        /// </summary>
        public PdEnums.BoosterId BoosterId { get; private set; }

        /// <summary>
        /// Если PremFlowReason = StoreBuy и отсутствует packId
        /// </summary>
        public PdEnums.SkipTimeId SkipTimeId { get; private set; }

        /// <summary>
        /// Если PremFlowReason = QuestReward
        /// </summary>
        public PdEnums.QuestId QuestId { get; private set; }

        /// <summary>
        /// Если PremFlowReason = ContextBuy
        /// </summary>
        public PdEnums.SourceType SourceType { get; private set; }

        /// <summary>
        /// Если PremFlowReason = PveReward
        /// </summary>
        [JsonProperty("npc_level/ui16")]
        public ushort NpcLevel { get; private set; }

        /// <summary>
        /// Если PremFlowReason = PveReward
        /// </summary>
        [JsonProperty("npc_fleet_power/i64")]
        public long NpcFleetPower { get; private set; }

        /// <summary>
        /// Если PremFlowReason = PveReward
        /// </summary>
        [JsonProperty("attacker_fleet_power/i64")]
        public long AttackerFleetPower { get; private set; }

        /// <summary>
        /// Если PremFlowReason = InstantUpgrade
        /// </summary>
        [JsonProperty("planet_x/i16")]
        public short PlanetX { get; private set; }

        /// <summary>
        /// This has the same condition as PlanetX: it is set only by SetInstantUpgrade, and it
        /// stays 0 for every other reason.
        /// </summary>
        [JsonProperty("planet_y/i16")]
        public short PlanetY { get; private set; }

        /// <summary>
        /// Если PremFlowReason = InstantUpgrade
        /// </summary>
        public PdEnums.BuildingId BuildingId { get; private set; }

        /// <summary>
        /// Если PremFlowReason = InstantUpgrade
        /// </summary>
        [JsonProperty("building_level/ui16")]
        public ushort BuildingLevel { get; private set; }

        /// <summary>
        /// Если PremFlowReason = InstantResearch
        /// </summary>
        public PdEnums.ResearchId ResearchId { get; private set; }

        /// <summary>
        /// Если PremFlowReason = InstantResearch
        /// </summary>
        [JsonProperty("research_level/ui16")]
        public ushort ResearchLevel { get; private set; }

        /// <summary>
        /// Только для скипов, не для моментального завершения
        /// </summary>
        [JsonProperty("full_time_sec/ui64")]
        public ulong FullTimeSec { get; private set; }

        /// <summary>
        /// Только для скипов, не для моментального завершения
        /// </summary>
        [JsonProperty("remaining_time_sec/ui64")]
        public ulong RemainingTimeSec { get; private set; }
        
        /// <summary>
        /// Если PremFlowReason = TwcInstant
        /// </summary>
        public Units Units { get; private set; }

        /// <summary>
        /// Если PremFlowReason = TwcInstant
        /// </summary>
        [JsonProperty("repaired_fleet_power/i64")]
        public long RepairedFleetPower { get; private set; }
        /// <summary>
        /// ItemId is the only reason-dependent value with a public setter, and Sanitize does not
        /// clear it, so a reused instance keeps the last value that was assigned.
        /// </summary>
        public PdEnums.ItemId ItemId { get; set; }

        /// <summary>
        /// Each SetReason or Set method writes the reason together with its own fields only, so
        /// call at most one of them after Sanitize; otherwise fields from an earlier reason are
        /// still sent.
        /// </summary>
        public void SetReasonRealBuy(PdEnums.OfferId offerId)
        {
            PremFlowReason = TdEnums.PremFlowReason.RealBuy;
            OfferId = offerId;
        }

        /// <summary>
        /// itemCount is always stored, but the pack, booster and skip ids are all optional; leaving
        /// one out stores null rather than keeping the previous value.
        /// </summary>
        public void SetReasonStoreBuy(uint itemCount, PdEnums.PackId packId = null, PdEnums.BoosterId boosterId = null, PdEnums.SkipTimeId skipTimeId = null)
        {
            PremFlowReason = TdEnums.PremFlowReason.StoreBuy;
            PackId = packId;
            ItemCount = itemCount;
            BoosterId = boosterId;
            SkipTimeId = skipTimeId;
        }

        public void SetReasonContextBuy(PdEnums.PackId packId, PdEnums.SourceType sourceType)
        {
            PremFlowReason = TdEnums.PremFlowReason.ContextBuy;
            PackId = packId;
            SourceType = sourceType;
        }

        public void SetReasonQuestReward(PdEnums.QuestId questId)
        {
            PremFlowReason = TdEnums.PremFlowReason.QuestReward;
            QuestId = questId;
        }

        public void SetReasonPveReward(ushort npcLevel, long npcFleetPower, long attackerFleetPower)
        {
            PremFlowReason = TdEnums.PremFlowReason.PveReward;
            NpcLevel = npcLevel;
            NpcFleetPower = npcFleetPower;
            AttackerFleetPower = attackerFleetPower;
        }

        /// <summary>
        /// Coordinates are shorts labelled i16, so values outside −32768..32767 must be narrowed by
        /// the caller before this call.
        /// </summary>
        public void SetInstantUpgrade(short planetX, short planetY, PdEnums.BuildingId buildingId,
            ushort buildingLevel)
        {
            PremFlowReason = TdEnums.PremFlowReason.InstantUpgrade;
            PlanetX = planetX;
            PlanetY = planetY;
            BuildingId = buildingId;
            BuildingLevel = buildingLevel;
        }

        public void SetInstantResearch(PdEnums.ResearchId researchId, ushort researchLevel)
        {
            PremFlowReason = TdEnums.PremFlowReason.InstantResearch;
            ResearchId = researchId;
            ResearchLevel = researchLevel;
        }

        /// <summary>
        /// ToDictionary throws on a null list or on a repeated unit Id, so units must list each Id
        /// once; an empty list gives an empty Units.
        /// </summary>
        public void SetInstantTwc(List<UnitInfo> units, long power)
        {
            PremFlowReason = TdEnums.PremFlowReason.TwcInstant;
            Units = new Units(units.ToDictionary(u => u.Id, u => u.Count));
            RepairedFleetPower = power;
        }

        public void SetChestOpen(PdEnums.SourceType sourceType)
        {
            PremFlowReason = TdEnums.PremFlowReason.Chest;
            SourceType = sourceType;
        }

        /// <summary>
        /// Both times are stored as given, with no check that remaining time is at most the full
        /// time; for example, full 3600 and remaining 1200 means 2400 seconds were skipped.
        /// </summary>
        public void SetTimingSkip(PdEnums.SourceType sourceType,
            ulong fullTimeSec, ulong remainingTimeSec)
        {
            PremFlowReason = TdEnums.PremFlowReason.TimingSkip;
            SourceType = sourceType;
            FullTimeSec = fullTimeSec;
            RemainingTimeSec = remainingTimeSec;
        }

        /// <summary>
        /// The unchecked cast turns a negative income into a large uint, so for example −1 becomes
        /// 4294967295; only non-negative values map one to one.
        /// </summary>
        public void SetCorporationSalary(int income)
        {
            PremFlowReason = TdEnums.PremFlowReason.CorporationSalary;
            CreditsIncome = (uint)income;
        }

        /// <inheritdoc />
        public override void Sanitize()
        {
            // The reset returns the reason to None, so an event sent without any reason call is
            // reported as None.
            base.Sanitize();

            CreditsOverallFree = 0;
            CreditsOverallSpent = 0;
            CreditsOverall = 0;
            CreditsOutcome = 0;
            CreditsIncome = 0;

            // Units is cleared here too, so a unit dictionary from a TwcInstant use does not stay
            // on the instance.
            PremFlowReason = TdEnums.PremFlowReason.None;
            Units = default;
            OfferId = default;
            PackId = default;
            ItemCount = 0;
            BoosterId = default;
            SkipTimeId = default;
            QuestId = default;
            SourceType = default;
            NpcLevel = 0;
            NpcFleetPower = 0;
            AttackerFleetPower = 0;
            PlanetX = 0;
            PlanetY = 0;
            BuildingId = default;
            BuildingLevel = 0;
            ResearchId = default;
            ResearchLevel = 0;
            FullTimeSec = 0;
            RemainingTimeSec = 0;
            RepairedFleetPower = 0;
        }
    }
}
