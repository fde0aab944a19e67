using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored state of an active buff. Keys 0 and 1 come from TimelineEntityInfo.
    /// </summary>
    [Union(0, typeof(NormalBuffInfo))]
    [Union(1, typeof(CustomBuffInfo))]
    [MessagePackObject]
    public abstract class BuffInfo : TimelineEntityInfo
    {
        /// <summary>
        /// Item params id of the buff.
        /// </summary>
        [Key(2)]
        public string Id { get; set; }

        /// <summary>
        /// Timeline of the "almost done" notification, if one was started.
        /// </summary>
        [Key(3)]
        public int? NotificationTimelineId { get; set; }
    }
}
