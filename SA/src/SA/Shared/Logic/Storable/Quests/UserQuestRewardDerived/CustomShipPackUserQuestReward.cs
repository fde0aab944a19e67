/*
 * A quest reward granting a pack of ships of one kind, identified by ShipId under key 1.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;

namespace SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived
{
    /// <summary>
    /// A pack of Quantity ships of one kind.
    /// </summary>
    [MessagePackObject]
    public sealed class CustomShipPackUserQuestReward : UserQuestRewardInfo
    {
        [IgnoreMember]
        public override UserQuestRewardType RewardType => UserQuestRewardType.CustomShipPack;

        [Key(1)]
        public string ShipId { get; set; }

        /// <summary>
        /// The reward's item id is the ship id, so code calling GetItemId gets the ship identifier
        /// without knowing the concrete class.
        /// </summary>
        public override string GetItemId()
        {
            return ShipId;
        }
    }
}
