/*
 * Notice naming a received reward by string id, kept in a public field at key 0.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class TriggerableRewardReceivedNotice : Notice
    {
        [Key(0)]
        public string RewardId;

        public TriggerableRewardReceivedNotice()
        {
        }
    }
}
