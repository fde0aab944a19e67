/*
 * Serializes a target as a timeline id, a string id and an entity type. The integer Key attributes
 * fix each field's slot in the MessagePack data.
 */
using System;
using MessagePack;
using EntityParams = SA.Shared.Logic.Parameters.GameParameters.EntityParams;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
    [MessagePackObject]
    public sealed class ItemTarget
    {
        [Key(0)]
        public Int32 TimelineId;
        [Key(1)]
        public string Id;
        [Key(2)]
        public EntityParams.EntityType TargetType;
    }
}
