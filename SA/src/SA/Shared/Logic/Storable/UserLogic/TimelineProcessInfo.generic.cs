/*
 * Adds a serialized Id of caller-chosen type at key 4, after the base class's keys 0–3.
 */
#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public abstract class TimelineProcessInfo<T> : TimelineProcessInfoBase
    {
        protected TimelineProcessInfo()
        {
        }

        [Key(4)]
        public T Id { get; set; }
    }
}
