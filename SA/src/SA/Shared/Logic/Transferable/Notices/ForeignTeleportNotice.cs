/*
 * Teleport notice adding a previous location at key 1, after the inherited new location at key 0.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class ForeignTeleportNotice : BaseTeleportedNotice
    {
        public ForeignTeleportNotice()
        {
        }

        [Key(1)]
        public PlanetId PreviousLocation { get; set; }
    }
}
