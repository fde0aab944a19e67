/*
 * Notice carrying a new planet location at key 0; not sealed, since ForeignTeleportNotice extends
 * it with key 1.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public class BaseTeleportedNotice : Notice
    {
        public BaseTeleportedNotice()
        {
        }

        [Key(0)]
        public PlanetId NewLocation { get; set; }
    }
}
