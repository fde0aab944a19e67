using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Item bought, claimed or used; fields beyond type and action apply only to the action types
    /// named on them.
    /// </summary>
    public sealed class ItemAction : GameEvent
    {
        internal ItemAction() { }

        public override string type
        {
            get { return "item_action"; }
        }

        /// <summary>
        /// the type of the item bought or claimed
        /// </summary>
        public ItemType ItemType { get; set; }

        /// <summary>
        /// the enum id of the item bought or claimed
        ///     string ( ressource )
        /// </summary>
        public ItemId ItemId { get; set; }

        /// <summary>
        /// the source of the bought item
        /// free / paid
        /// outcome: buy
        /// income: quest
        /// </summary>
        public ItemSource ItemSource { get; set; }

        /// <summary>
        /// the enum of the item action type (buy, quest, promotion, random_chest, exchange_activity_mats, switch_chest_upgrade,
        /// research, construction_queue, construction_queue_level, micro_facilities, repair, gate_reset,
        /// fleet_ffub, fleet_construction, istyo_chest, fleet_build, ...)
        /// </summary>
        public ItemActionType ItemActionType { get; set; }

        /// <summary>
        /// when itemActionType is quest, the name of the quest upgrade / building
        /// </summary>
        public QuestId QuestId { get; set; }

        /// <summary>
        ///  when item action is pack.initializePackData() this is the packId of the pack
        /// </summary>
        public PackId PackId { get; set; }

        /// <summary>
        ///  when item action is pack.initializePackData() this is the offerId of the offer
        /// </summary>
        public OfferId OfferId { get; set; }

        /// <summary>
        /// if ItemAction is exchange_activity_mats or remaining, the number of resource claimed
        /// </summary>
        [JsonProperty("item_count/ui32")]
        public uint ItemCount { get; set; }

        /// <summary>
        /// when ItemActionType is research, or construction or fleet_construction, the enum of the item concerned
        /// </summary>
        public ItemTargetId ItemTargetId { get; set; }

        /// <summary>
        /// when ItemActionType is research, or construction, or fleet_construction, or quest,
        /// the level of the research or construction or fleet_construction obtained
        /// </summary>
        [JsonProperty("item_target_level/ui16")]
        public ushort ItemTargetLevel { get; set; }

        /// <summary>
        /// when ItemActionType is exchange_activity_mats or remaining, the days of remaining before going into istyo
        /// </summary>
        [JsonProperty("time_delta_days/ui16")]
        public ushort TimeDeltaDays { get; set; }

        /// <summary>
        /// when ItemActionType is fleet_build or fleet_construction it is the remaining time of production of actual index
        /// </summary>
        [JsonProperty("items_remaining/ui32")]
        public uint ItemsRemaining { get; set; }

        /// <summary>
        /// when ItemActionType is fleet_build, the fleet order type the user just can't afford
        /// </summary>
        public ItemTargetType ItemTargetType { get; set; }

        /// <summary>
        /// when ItemAction is building or fleet_build, this is the index of the id beginning at 1.
        /// </summary>
        [JsonProperty("item_index/ui64")]
        public ulong ItemsUsed { get; set; }

        /// <summary>
        /// the outcome amount ( when applicable ) credits for buy quest
        /// </summary>
        [JsonProperty("credits_outcome/ui32")]
        public uint CreditsOutcome { get; set; }

        /// <summary>
        /// the chest id for chest open event, free chest, paid_chest
        /// </summary>
        public ChestId ChestId { get; set; }

        /// <summary>
        /// Resets all fields to their defaults; the id-like fields become null and the enums return
        /// to None.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();

            ItemType = ItemType.None;
            ItemId = null;
            ItemSource = ItemSource.None;
            QuestId = null;
            PackId = null;
            OfferId = null;
            ItemCount = 0;
            ItemTargetId = null;
            ItemTargetLevel = 0;
            TimeDeltaDays = 0;
            ItemsRemaining = 0;
            ItemsUsed = 0;
            ItemTargetType = null;
            ItemActionType = ItemActionType.None;
            CreditsOutcome = 0;
            ChestId = null;
        }
    }
}
