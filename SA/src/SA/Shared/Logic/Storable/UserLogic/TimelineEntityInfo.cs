#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Has no MessagePackObject attribute itself; derived types serialize its keys 0 and 1, so they
    /// must start their own keys at 2.
    /// </summary>
    public abstract class TimelineEntityInfo
    {
        /// <summary>
        /// Protected, so only derived entity types can be built.
        /// </summary>
        protected TimelineEntityInfo()
        {
        }

        /// <summary>
        /// Gets or sets detailed information about process of entity advancing it's state by elapsing time
        /// </summary>
        [Key(0)]
        public TimelineProcessInfo TimelineProcess { get; set; }

        /// <summary>
        /// Determines whether entity is complete i.e. has no more stages to progress through
        /// </summary>
        [Key(1)]
        public bool IsComplete { get; set; }
    }
}
