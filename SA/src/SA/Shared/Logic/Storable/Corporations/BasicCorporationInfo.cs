/*
 * A corporation summary serialized by MessagePack, where the integer keys 0 to 5 fix each field's
 * position in the stored form.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Id, name, tag and flag of a corporation with its messenger group and leader.
    /// </summary>
    [MessagePackObject]
    public class BasicCorporationInfo : IBasicCorporationInfo
    {
        public BasicCorporationInfo()
        {
        }

        /// <summary>
        /// Copies the six fields from any IBasicCorporationInfo. Flag is a struct and is copied by
        /// value, while the strings are shared immutable references.
        /// </summary>
        public BasicCorporationInfo(IBasicCorporationInfo info)
        {
            CorporationId = info.CorporationId;
            Name = info.Name;
            Tag = info.Tag;
            Flag = info.Flag;
            MessengerGroupId = info.MessengerGroupId;
            LeaderId = info.LeaderId;
        }

        /// <summary>
        /// CorporationInfo continues from key 6, so keys must stay unique across the whole
        /// hierarchy.
        /// </summary>
        [Key(0)]
        public int CorporationId { get; set; }

        [Key(1)]
        public string Name { get; set; }

        [Key(2)]
        public string Tag { get; set; }

        [Key(3)]
        public CorporationFlag Flag { get; set; }

        [Key(4)]
        public long MessengerGroupId { get; set; }

        [Key(5)]
        public int LeaderId { get; set; }
    }
}
