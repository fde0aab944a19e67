/*
 * Serializable timeline process record whose Id is a Guid; it adds no members to the base.
 */
#region

using System;
using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class GlobalTimelineProcessInfo : TimelineProcessInfo<Guid>
    {
        public GlobalTimelineProcessInfo()
        {
        }
    }
}
