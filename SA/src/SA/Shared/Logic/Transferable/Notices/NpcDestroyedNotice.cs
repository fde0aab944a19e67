/*
 * Notice carrying a list of NPC info entries in a public field at key 0; MessagePack serializes
 * keyed fields as it does properties.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.Notices.Abstract;

#pragma warning disable 1591

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class NpcDestroyedNotice : Notice
    {
        [Key(0)]
        public IList<NpcInfo> NpcsInfo;

        public NpcDestroyedNotice()
        {
        }
    }
}
