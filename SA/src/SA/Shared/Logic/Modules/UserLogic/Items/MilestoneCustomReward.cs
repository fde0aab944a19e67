/*
 * Extends a custom reward with a milestone number and an event id. It can be built from a stored
 * milestone info record or from explicit values, and ToInfo turns it back into such a record.
 */
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
    /// <summary>
    /// Custom reward that also records a milestone number and the event it belongs to.
    /// </summary>
    public class MilestoneCustomReward : CustomReward
    {
        public ushort Milestone;
        public int EventId;

        public MilestoneCustomReward(MilestoneCustomRewardInfo info) : base(info)
        {
            Milestone = info.Milestone;
            EventId = info.EventId;
        }

        public MilestoneCustomReward(int id, string description, ItemInfo[] items, System.DateTime receiveDate,
            ushort milestone, int eventId) : base(id, description, items, receiveDate)
        {
            Milestone = milestone;
            EventId = eventId;
        }

        public override CustomRewardInfo ToInfo()
        {
            // Returning the milestone info subtype keeps Milestone and EventId, so passing the
            // result to the info constructor restores both values.
            return new MilestoneCustomRewardInfo
            {
                Id = Id,
                Items = Items.ToArray(),
                Description = Description,
                ReceiveDate = ReceiveDate,
                Milestone = Milestone,
                EventId = EventId
            };
        }
    }
}
